/*
 * Drives an enemy vehicle. While the player tank is in range, it turns its turret and tilts its
 * cannon toward the tank at capped rates and fires a shell every 5 seconds. HealthFunc takes hits,
 * and at zero Update breaks the vehicle apart once.
 */
using UnityEngine;

public class ModernArmycarBehaviour : MonoBehaviour {

	GameObject mytank;
	public Transform carronSP;
	public Transform Carron;
	public Transform Turret;
	public Transform gyroBase;
	public Transform gyro;
	float shotTime;
	/// <summary>
	/// Health. Each HealthFunc call subtracts 35, so health goes 100 → 65 → 30 → 0 (clamped). Smoke
	/// shows from the second hit, and the third hit destroys the vehicle. At zero, all aiming and
	/// firing stop.
	/// </summary>
	public float pd =100;
	Vector3 realAimPos;
	public GameObject AiTankShootFlame,AiTankShell;
	bool expflag;
	public GameObject[] wheel;
	public GameObject armycarbody;
	public GameObject smoke;
	public GameObject myHealthbar;

	bool Isarmycarshell;
	Vector3 offset=Vector3.zero;
	void Start () {
		// Random aim offset, chosen once per vehicle and added to the player position that each
		// shell looks at.
		offset = new Vector3(Random.Range(-1.0f, 1.0f),Random.Range(0.5f, 1.0f),Random.Range(-1.0f, 1.0f ));
		mytank = GameObject.FindGameObjectWithTag("mytank");
	}
	
	// Update is called once per frame
	void Update () {
		float angle=0;
		float tmpvalue=0;
		if(pd!=0)
		{



			// Engagement range is 150 once the player has fired; otherwise it is 50 at full health
			// and 70 after taking damage.
			if(GlobalScripts.GlobalInfo.isStartlauch)
			{
				if(Vector3.Distance(transform.position,mytank.transform.position) <150)
				{
						Isarmycarshell = true;
				}
				else
				{
						Isarmycarshell = false;
				}
			}
			else
			{
				if(pd == 100)
				{
					if(Vector3.Distance(transform.position,mytank.transform.position) <50)
					{
							Isarmycarshell = true;
					}
					else
					{
							Isarmycarshell = false;
					}
				}
				else
				{
	 				if(Vector3.Distance(transform.position,mytank.transform.position) <70)
					{
							Isarmycarshell = true;
					}
					else
					{
							Isarmycarshell = false;
					}
				}
			}
			if(Isarmycarshell)
			{
					shotTime+=Time.deltaTime;
	
	
					realAimPos = mytank.transform.position;
					Vector3 TargetDirection = realAimPos - Turret.position;
					angle = Vector3.Angle(Turret.up, TargetDirection);
					tmpvalue = Vector3.Angle(Turret.up, carronSP.forward);
	 
					// Cannon pitch is kept within 80–100° of the turret's up axis and moves at
					// most 0.6 rad per second.
					angle = Mathf.Clamp(angle, 80.0f, 100.0f);
					tmpvalue = (angle - tmpvalue) * Mathf.PI / 180;
					float maxPitchStep = 0.6f * Time.deltaTime;
	
					if (Mathf.Abs(tmpvalue) > maxPitchStep)
					{
						tmpvalue = Mathf.Sign(tmpvalue) * maxPitchStep;
					}
	
					Carron.RotateAroundLocal(new Vector3(1.0f, 0f, 0.0f), tmpvalue);
					// The gyro is placed on the turret's up axis at the target's height along that
					// axis, so its LookAt gives the target's heading in the turret plane. Yaw
					// toward that heading is capped at 1.2 rad per second.
					TargetDirection = realAimPos - gyroBase.position;
					angle = Vector3.Angle(Turret.up, TargetDirection);
					angle = TargetDirection.magnitude * Mathf.Cos(angle * Mathf.PI / 180);
					TargetDirection = Turret.up * angle;
					gyro.position = gyroBase.position + TargetDirection;
					gyro.LookAt(realAimPos, Turret.up);
	
					angle = Vector3.Angle(Turret.forward, gyro.forward);
					angle = angle * Mathf.PI / 180;
					tmpvalue = 1.2f * Time.deltaTime;
	
					if (angle > tmpvalue)
					{
						angle = tmpvalue;
					}
	
					// An angle over 90° to Turret.right means the target is on the left, so the
					// turn is negated. An angle of exactly 90° means no turn.
					tmpvalue = Vector3.Angle(Turret.right, gyro.forward);
	
					if (tmpvalue != 90.0f)
					{
						if (tmpvalue > 90.0f)
						{
							angle = -angle;
						}
	
						Turret.RotateAroundLocal(new Vector3(0.0f, 1f, 0.0f), angle);
					}
	
					// shotTime grows only while the vehicle is engaging and is not reset when the
					// player leaves range.
					if(shotTime > 5)
					{
						shotTime=0;
	
						Instantiate(AiTankShootFlame,carronSP.position,carronSP.rotation);
						GameObject  gt = (GameObject)Instantiate(AiTankShell,carronSP.position,carronSP.rotation);
						gt.transform.LookAt(mytank.transform.position+offset);
					}
	 			}
		}

		// Set by HealthFunc and handled once on the next frame. The wheels and body become
		// physics-driven, each wheel is pushed upward with a random sideways spread scaled by 400,
		// and the box collider is turned off.
		if(expflag)
		{
			for(int i=0; i < wheel.Length;i++)
			{
				wheel[i].transform.rigidbody.isKinematic = false;
				wheel[i].transform.rigidbody.AddForceAtPosition(new Vector3( Random.Range(-1.0f, 1.0f), 1, Random.Range(-1.0f, 1.0f )) *400,transform.position);
			}
			gameObject.GetComponent<BoxCollider>().enabled = false;
			armycarbody.transform.rigidbody.isKinematic=false;
			expflag = false;
		}
	}

	public void HealthFunc()
	{
		// A destroyed vehicle ignores later hits, so it breaks apart once.
		if(pd==0)
		{
			return;
		}

		pd -=35;
		if(pd <=0)
		{
			pd=0;
			expflag = true;
			transform.GetComponent<AutoDestruct>().enabled = true;
		}
		if(pd > 0 && pd <50)
		{
			smoke.SetActive(true);

	 	}
	}

}
