/*
 * Destroys its GameObject lifeCycle seconds after its Start runs; enabling a disabled instance
 * starts that countdown.
 */
using UnityEngine;
using System.Collections;

public class AutoDestruct : MonoBehaviour {
	
	public float lifeCycle=3;
	
	void Start ()
	{
		StartCoroutine("SelfDestroy");	
	}
	
	IEnumerator SelfDestroy(){
		yield return new WaitForSeconds(lifeCycle);
		
		Destroy(this.gameObject);
		
	}
	
	
}
