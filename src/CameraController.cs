/*
 * Turns the player's turret and barrel from TouchController axes while the global camera flag is
 * set and no slider is active. One branch limits the turret and carron by local quaternion
 * components. The other branch, for presentation, limits gunTurret and gunCarron by signed angles.
 * When the flag is off, the main camera's field of view goes back to 60.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{	
	private const float MAX_DISTANCE=250.0f;

	private float zoomTime;

	
	public float zoomSpeed=300f;
	public float camLen=0.1f;
	private float camMinDistance;

	
	private TouchController sightcontroller;
	
	public GameObject touch;
	
	public Transform turret;//砲塔
	public Transform carron;//大砲

    public Transform gunTurret;
    public Transform gunCarron;

	private float rotationX=0f;
	private float rotationY=0f;
	
	private Quaternion originalRotation;
	
	void Start ()
	{


		//マルチタッチの処理
		if(touch==null){
			touch=GameObject.Find("Controller");
		}
		
		sightcontroller=touch.GetComponent<TouchController>();		
		originalRotation=turret.localRotation;
	}
	
	void Update ()
	{

		//MouseTouch マウス操作の処理
		if(GlobalScripts.GlobalInfo.cameraFlag && !GameManager.instance.isslider){

			if (!GlobalScripts.GlobalInfo.cameraTrans)
			{	
				if(sightcontroller.GetAxis("Mouse X")>0){
					// Compares raw quaternion components, not degrees: y = ±0.3 is about ±35
					// degrees of yaw. The check runs before rotating, so one frame's step can
					// overshoot it.
					if(turret.localRotation.y<=0.3f)
					{
						turret.RotateAround(turret.position,turret.up,sightcontroller.GetAxis("Mouse X")*Time.deltaTime*20);
					}
				}
				else if(sightcontroller.GetAxis("Mouse X")<0){
					if(turret.localRotation.y>=-0.3f)
					{
						turret.RotateAround(turret.position,turret.up,sightcontroller.GetAxis("Mouse X")*Time.deltaTime*20);
					}
					
				}
				
				
				if(sightcontroller.GetAxis("Mouse Y")>0){
					// x from -0.1 to 0.06 is roughly -11.5 to 6.9 degrees of pitch.
					if(carron.localRotation.x>=-0.1f)
					{
						carron.RotateAround(carron.position,-carron.right,sightcontroller.GetAxis("Mouse Y")*Time.deltaTime*20);
					}				
					
				}
				else if(sightcontroller.GetAxis("Mouse Y")<0){
					if(carron.localRotation.x<=0.06f)
					{		
						carron.RotateAround(carron.position,-carron.right,sightcontroller.GetAxis("Mouse Y")*Time.deltaTime*20);
					}
					
				}
				}
			//プレゼンテーション用にカメラ切り替え（経路固定なのでスクリプト側で動く）
			else
			{
                float h=sightcontroller.GetAxis("Mouse X")*20*Time.deltaTime;
                float v=sightcontroller.GetAxis("Mouse Y")*20*Time.deltaTime;

                float ang = Vector3.Angle(transform.forward, gunTurret.forward);
                // The angle is signed by which side of the camera gunTurret faces.
                if (Vector3.Angle(transform.right, gunTurret.forward) > 90) ang = -ang;
                
                // h is trimmed so the yaw ends inside ±90. For example, ang 85 with h 10 gives 95,
                // so h becomes 5.
                if (ang + h < -90) h += (-90 - (ang + h));
                if (ang + h >  90)  h += ( 90 - (ang + h));
                
                gunTurret.Rotate(Vector3.up,h);
                
                ang = Vector3.Angle(gunTurret.forward, gunCarron.forward);
                if (Vector3.Angle(gunTurret.up, gunCarron.forward) > 90) ang = -ang;
                
                // Pitch relative to gunTurret is kept between -10 and 30 degrees.
                if (ang + v < -10) v += (-10 - (ang + v));
                if (ang + v >  30) v += ( 30 - (ang + v));
                
                gunCarron.Rotate(Vector3.right,-v);       

			}
//マルチタッチの処理-----終了
		}


		//照準機を使わないで攻撃するときはメインカメラの視野を戻す
		
		if(!GlobalScripts.GlobalInfo.cameraFlag){
			Camera.main.fieldOfView=60;
		}
		

	}
	
	
	
	/// <summary>
	/// Wraps the angle by 360 only once before clamping, so -370 becomes -10 but -800 stays below
	/// -360 until clamped.
	/// </summary>
	public static float ClampAngle(float angle,float min,float max)
	{
		if(angle<-360)
		{
			angle+=360;
		}
		
		if(angle>360){
			angle-=360;
		}
		return Mathf.Clamp(angle,min,max);
	}
	
	void OnGUI(){
		if(!GlobalScripts.GlobalInfo.cameraFlag)
		{
			return;
		}
		
	}
	

}
