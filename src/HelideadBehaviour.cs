/*
 * Spawns helipar at its position on any collision, then destroys itself.
 */
using UnityEngine;

public class HelideadBehaviour : MonoBehaviour {

	public GameObject helipar;
	void Start () {
	
	}
	
	void Update () {
	
	}
	void OnCollisionEnter(Collision col)
	{
		Instantiate(helipar,transform.position,Quaternion.identity);
		Destroy(gameObject);
	}
}
