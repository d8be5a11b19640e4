/*
 * Drives a civilian car along wayPoints in order and stops after the last one. When HealthFunc
 * drops pd to zero, it stops the car, sets a global flag, releases the body to physics and enables
 * self-destruction.
 */
using System;
using UnityEngine;


public class CivilianCarBehaviour : MonoBehaviour
{
	private bool expflag;//機体の爆発フラグ

	public GameObject armycarbody;//車体本体

	public float pd=100;//敵の体力
	public float speed=1;//移動スピード

	public Transform[] wayPoints;//移動用の経路
	private Vector3 currentWaypoint;
	private int currentIndex=0;

	private bool Isarmycarway=true;


	private bool Isarmycarshell;

	void Start ()
	{
		// wayPoints needs at least one entry, because index 0 is read here.
		currentWaypoint=wayPoints[currentIndex].position;
	}
		
	
	void Update ()
	{
		if(!GameManager.instance.isstart){
			return;
		}

		//移動開始フラグがonだったら
		if(Isarmycarway)
		{
			transform.Translate(Vector3.forward*Time.deltaTime*speed);
			
			// The waypoint is flattened to the car's height, so steering ignores height
			// differences.
			Vector3 targetPos=new Vector3(currentWaypoint.x,transform.position.y,currentWaypoint.z);

			float ang=Vector3.Angle(transform.forward,(targetPos-transform.position).normalized);

			// The car turns at 50 degrees/s toward the side the target lies on and stops turning
			// once the step would exceed the remaining angle.
			if(ang>Time.deltaTime*50){
				if(Vector3.Angle(transform.right,(targetPos-transform.position).normalized)<90f){
					transform.RotateAround(transform.position,transform.up,Time.deltaTime*50);
				}
				else
				{
					transform.RotateAround(transform.position,transform.up,-Time.deltaTime*50);
				}
			}

			// This distance uses the unflattened waypoint, so a waypoint far above or below the
			// car is never reached.
			if(Vector3.Distance(transform.position,currentWaypoint)<5f){
				currentIndex++;
				if(currentIndex>=wayPoints.Length){
					currentIndex=0;
					Isarmycarway=false;
				}
				else{
					currentWaypoint=wayPoints[currentIndex].position;
				}
			}
		}
		

		
		//体力が０になったら
		if(expflag)
		{				
			GlobalScripts.GlobalInfo.isCivilianshoot=true;			
			
			//車体本体を重力に委ねる
			armycarbody.transform.rigidbody.isKinematic=false;
			armycarbody.transform.rigidbody.AddForceAtPosition(new Vector3(UnityEngine.Random.Range(-1f,1f) ,1,UnityEngine.Random.Range(-1f,1f))*3f,transform.position+new Vector3(UnityEngine.Random.Range(0f,4f) ,0,UnityEngine.Random.Range(0f,3f)));

			expflag=true;			
		}
		
	}
	
	public void HealthFunc(float blood)
	{
		pd-=blood;
		
		if(pd<=0f)
		{			
			pd=0;//体力
			expflag=true;//機体の爆発フラグ
			Isarmycarway=false;//機体の移動フラグ
			transform.GetComponent<AutoDestruct>().enabled=true;

		}
	}
	
}
