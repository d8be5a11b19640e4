using UnityEngine;

/// <summary>
/// The player's tank; mytankHealth is its health as a fraction, full at 1, which GameManager copies
/// into the health bar.
/// </summary>
public class MyTankController : MonoBehaviour
{
	public float mytankHealth = 1;
}
