/*
 * Runs an enemy army car that aims a turret and barrel at the object tagged "mytank", fires shells
 * at it while it is in range, and breaks apart when its health reaches zero. HealthFunc lowers pd
 * from outside and sets expflag. The next Update reads that flag to release the wheels and body
 * once. The firing range depends on a global launch flag and on whether the car has been damaged.
 */
using System;
using UnityEngine;


public class ArmycarBehaviour : MonoBehaviour
{
	/// <summary>
	/// Found by tag in Start; Update dereferences it every frame once the game has started.
	/// </summary>
	private GameObject mytank;


	public Transform carronSP;
	public Transform Carron;
	public Transform Turret;
	public Transform gyroBase;
	public Transform gyro;
	/// <summary>
	/// Accumulates only while the target is in range, so the fire cadence pauses out of range.
	/// </summary>
	private float shotTime;

	private Vector3 realAimPos;
	public GameObject AiTankShootFlame;
	public GameObject AiTankShell;

	public float pd = 100;//敵の体力
	private bool expflag;//機体の爆発フラグ

	public GameObject[] wheel;//車体の車輪
	public GameObject armycarbody;//車体本体
	public GameObject smoke;//機体の煙
	public GameObject myHealthbar;

	/// <summary>
	/// Scatter for the next shell. It is re-rolled each firing frame after the shot, so the first
	/// shell flies with zero offset.
	/// </summary>
	private Vector3 offset=Vector3.zero;
	private bool Isarmycarshell;

	void Start ()
	{
		mytank=GameObject.FindGameObjectWithTag("mytank");

	}

	void Update ()
	{
	

		//距離に応じた弾丸調整処理
		float angle=0f;
		float tmpvalue=0f;
		if(!GameManager.instance.isstart){
			return;
		}

		//.体力が0じゃあなかったら
		if(pd!=0){



		// Range rule: 150 units once launching has started, otherwise 50 while undamaged and 70
		// after any hit. For example, a tank 60 units away is ignored at pd 100 but fired on at pd
		// 80.
		if(GlobalScripts.GlobalInfo.isStartlauch){
					if(Vector3.Distance(transform.position,mytank.transform.position)<150){
						Isarmycarshell=true;
					}
					else
					{
						Isarmycarshell=false;
					}
				}
		else if(pd==100){
			if(Vector3.Distance(transform.position,mytank.transform.position)<50){
						Isarmycarshell=true;
					}
					else
					{
						Isarmycarshell=false;
					}
		}
				else
				{
					if(Vector3.Distance(transform.position,mytank.transform.position)<70){
						Isarmycarshell=true;
					}
					else
					{
						Isarmycarshell=false;
					}
				}


			if(Isarmycarshell)
			{
	
				shotTime+=Time.deltaTime;

				realAimPos=mytank.transform.position;

				Vector3 aimPoint=realAimPos-Turret.position;

				angle=Vector3.Angle(Turret.up,aimPoint);

				tmpvalue=Vector3.Angle(Turret.up,carronSP.forward);
	

				// The barrel elevation, measured from Turret.up, is held between 80 and 100
				// degrees. The difference from the current barrel angle is converted to radians,
				// because RotateAroundLocal takes radians.
				angle=Mathf.Clamp(angle,80,100);
				tmpvalue=(angle-tmpvalue)*Mathf.PI/180;
				// Pitch is rate limited to 0.6 rad/s. For example, at 60 fps the step is capped at
				// 0.01 rad.
				float maxPitchStep=0.6f*Time.deltaTime;
				
				if(Mathf.Abs(tmpvalue)>maxPitchStep)
				{
					tmpvalue=Mathf.Sign(tmpvalue)*maxPitchStep;
				}

				Carron.RotateAroundLocal(new Vector3(1,0,0),tmpvalue);

				aimPoint=realAimPos-gyroBase.position;
				angle=Vector3.Angle(Turret.up,aimPoint);
				
				// This is the component of the aim vector along Turret.up. Moving gyro by it puts
				// gyro level with the target in the turret frame, so gyro.forward gives the pure
				// yaw direction.
				angle=aimPoint.magnitude*Mathf.Cos(angle*Mathf.PI/180);
				aimPoint=Turret.up*angle;
				
				gyro.position=gyroBase.position+aimPoint;
				gyro.LookAt(realAimPos,Turret.up);
				
				angle=Vector3.Angle(Turret.forward,gyro.forward);
				angle=angle*Mathf.PI/180;
				
				// Yaw is capped at 1.2 rad/s. The angle against Turret.right then picks the turn
				// direction.
				tmpvalue=1.2f*Time.deltaTime;
				
				if(angle>tmpvalue)
				{
					angle=tmpvalue;
				}
				
				tmpvalue=Vector3.Angle(Turret.right,gyro.forward);
				
				// At exactly 90 degrees the target is straight ahead or behind, so no yaw is
				// applied.
				if(tmpvalue!=90)
				{
					if(tmpvalue>90)
					{
						angle=-angle;
					}
					
					Turret.RotateAroundLocal(new Vector3(0,1,0),angle);
				}
				


				// This gives a shot roughly every 0.15 s. The counter resets to 0, so any leftover
				// time is dropped.
				if(shotTime>0.15f)
				{
					shotTime=0;
					Instantiate(AiTankShootFlame,carronSP.position,carronSP.rotation);
					GameObject shot=(GameObject)Instantiate(AiTankShell,carronSP.position,carronSP.rotation);
					shot.transform.LookAt(mytank.transform.position+offset);
				}
				offset=new Vector3(UnityEngine.Random.Range(-0.5f,0.5f),UnityEngine.Random.Range(0.0f,1.0f),UnityEngine.Random.Range(-0.5f,0.5f));

			}
		}

		//.体力が0だったら
		if(expflag)
		{
			// expflag is cleared at the end, so the wheels are flung and the body released only
			// once. The collider is disabled so further shots pass through.
			for(int i=0;i<wheel.Length;i++)
			{
				
				
				wheel[i].transform.rigidbody.isKinematic=false;
				wheel[i].transform.rigidbody.AddForceAtPosition(new Vector3(UnityEngine.Random.Range(-1.0f,1.0f),1,UnityEngine.Random.Range(-1.0f,1.0f))*400,this.transform.position);
			}

					
			this.gameObject.GetComponent<BoxCollider>().enabled=false;

			armycarbody.transform.rigidbody.isKinematic=false;
			
			expflag=false;
			
		}


	}
	
	public void HealthFunc(float blood)
	{
		// A destroyed vehicle ignores later hits, so childcount drops and it breaks apart once.
		if(pd==0)
		{
			return;
		}
		pd-=blood;
		
		// pd is clamped to 0 so the pd!=0 check in Update stops aiming and firing.
		if(pd<=0f)
		{			
			pd=0;
			expflag=true;
			//エネミー用の自壊コンポーネントを付ける
			this.transform.GetComponent<AutoDestruct>().enabled=true;

			GameManager.childcount--;


		}

	    // Smoke appears only for health in (0, 50). A killing hit skips it.
	    if (pd > 0f && pd < 50)
	    {
	        smoke.SetActive(true);
	    }
	}

	
	void OnGUI()
	{
				if(Carron.renderer.isVisible){
						Vector3 boardPos=Camera.main.WorldToScreenPoint(Carron.position);
						float barLen=0;
						if(boardPos.z*3f<50){
								barLen=boardPos.z*3f;
						}
						else
						{
								barLen=50;
						}

						if (pd> 50)
						{
								GUI.color = Color.green;
						}


						else
						{
								GUI.color=Color.red;
						}

						

				}
	}

	

	
	
}
