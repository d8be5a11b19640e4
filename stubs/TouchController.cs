// Stand-in for the touch-input kit's TouchController, which can't be had here: its axes are the
// stand-in engine's pointer axes.
using UnityEngine;

public class TouchController : MonoBehaviour
{
	public float GetAxis(string axisName)
	{
		return Input.GetAxis(axisName);
	}
}
