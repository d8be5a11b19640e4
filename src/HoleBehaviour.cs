using UnityEngine;

public class HoleBehaviour : MonoBehaviour {

	GameObject mainplayer;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	 // Keeps the hole facing the main camera every frame.
	 transform.LookAt(Camera.main.transform,Vector3.up);

	}
}
