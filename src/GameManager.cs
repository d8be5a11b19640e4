/*
 * Runs one battle mission. Start reads GlobalInfo.levelnumber, turns on that mission's objects,
 * places the player tank, and sets the target count and shell supply. A briefing camera then plays
 * until ActionCamera or Skip hands over control. Each frame, Update drains the reload gauge, maps
 * the zoom slider to field of view, and checks outcomes in a fixed order: all targets done, tank
 * health empty, out of shells, GlobalInfo.isEnd, then a civilian shot. Button handlers flip the
 * shared static flags in GlobalInfo. The loss paths and Pause freeze Time.timeScale, and the scene
 * loaders restore it.
 */
using UnityEngine;
using System.Collections;
using GlobalScripts;

public class GameManager : MonoBehaviour
{

	public GameObject Lisenter;
	public GameObject rain;
	public UISprite firebutton;
	public UISprite jo;
	/// <summary>
	/// Reload-ready flag, false while the fire button's fill drains. It starts false, so the gauge
	/// drains once before the first shot is allowed. TankShoot clears it and refills the gauge to
	/// 1, and Update sets it again after about 31 frames (1 / 0.033 ≈ 30.3).
	/// </summary>
	bool isshell;
	public UISprite myHealth;
	public GameObject mytank;
	/// <summary>
	/// Targets still left in this mission. It is static, so code outside this class can read or
	/// change it. Start sets it from MissionNumber, and the win branch in Update runs once it reads
	/// zero.
	/// </summary>
	public static int childcount;
	Transform tankpos;
	public Transform[] mytankpos;
	public GameObject[] Mission;
	public GameObject ingame;
	public GameObject missionCom;
	public GameObject complete;
	public GameObject missionFail;
	public GameObject pauseMenu;
	GameObject Tcontroller;
	int levelnumber;
	public UILabel timelabel;
	public Material damageTankMat;
	public GameObject mytankdestroy;
	public GameObject mytankdestroypar;
	float secTime;
	/// <summary>
	/// Static shell supply, reset per level in Start because static fields keep their values across
	/// scene reloads. TankShoot refuses to fire at zero, and Update treats zero as a failure while
	/// targets remain.
	/// </summary>
	public static int shellCount = 5;
	/// <summary>
	/// Seconds of delay after the last target before the win panel appears; level 10 shortens it to
	/// 1.
	/// </summary>
	float completeTime = 3;
	public GameObject slight;
	public Camera NGUIcamera;
	public bool isslider = false;
	public UISlider slider;
	public GameObject mainNGUIcamera;
	public GameObject briefingcamera;
	public int[] MissionNumber;
	public UISprite sightTexture;
	public UISprite tankshelltexture;
	public UISprite gunshelltexture;
	/// <summary>
	/// Set in Start to this scene's manager so other code can reach it statically.
	/// </summary>
	public static GameManager instance;
	public bool isstart;
	bool isnextlevel;
	/// <summary>
	/// Makes sure the destruction effects are spawned only once, even though the health-failure
	/// branch repeats every frame.
	/// </summary>
	bool istankdes = true;
	public GameObject[] briefingLabel;
	public Material night;
	public Light light;
	public GameObject Second;
	public GameObject myhealtbar;
	public GameObject[] failedlabel;

	/// <summary>
	/// Limits the outcome ad and the win bookkeeping to a single pass per scene; each win or loss
	/// branch clears it after its first run.
	/// </summary>
	bool admobflag =true;

	bool admobflag1 = true;
	
	// Use this for initialization
	void Start () {	
		instance = this;
		ConsoliAds.Instance.ShowAd(1);

		// With sound enabled, the Lisenter object is moved to the main camera during play and to
		// the UI camera whenever a menu or result panel is shown.
		if(GlobalInfo.isSound)
		{
			Lisenter.transform.position = Camera.main.transform.position;
		}


		// GlobalInfo fields are static and survive scene loads, so each mission start clears the
		// state left by the previous one.
		GlobalInfo.bbbb = false;
		GlobalInfo.isStartlauch = false;
		GlobalInfo.targetposdefault=true;
		GlobalInfo.istankaim = true;
		GlobalInfo.cameraTrans = false;
		GlobalInfo.cameraFlag=false;
		GlobalInfo.isPause=false;
		GlobalInfo.isEnd = false;
		GlobalInfo.isCivilianshoot = false;
		levelnumber = GlobalInfo.levelnumber;
		// levelnumber must be 1 to 10, because it indexes briefingLabel here and the per-level
		// arrays below at levelnumber - 1.
		briefingLabel[levelnumber-1].SetActive(true);
		ConsoliAds.Instance.LogScreen("Level_"+GlobalScripts.GlobalInfo.levelnumber);
		Tcontroller = GameObject.Find("Controller");
		// Each level branch uses index levelnumber - 1 into Mission, mytankpos and MissionNumber,
		// sets that level's shell count, hides the Controller object and starts ActionCamera. Only
		// level 1 also hides the health bar.
		if(levelnumber == 1)
		{
			myhealtbar.SetActive(false);
			Mission[0].SetActive(true);
			Tcontroller.SetActive(false);
			StartCoroutine(ActionCamera());
			tankpos = mytankpos[0];
			childcount = MissionNumber[0];
			shellCount =10;
		}
		else if(levelnumber == 2)
		{
			Mission[1].SetActive(true);
			tankpos = mytankpos[1];
			childcount = MissionNumber[1];
			shellCount =5;
			Tcontroller.SetActive(false);
			StartCoroutine(ActionCamera());
		}
		else if(levelnumber == 3)
		{
			Mission[2].SetActive(true);
			Tcontroller.SetActive(false);
			StartCoroutine(ActionCamera());
			tankpos = mytankpos[2];
			childcount = MissionNumber[2];
			shellCount    =8;
		}
		else if(levelnumber == 4)
		{
			Mission[3].SetActive(true);
			Tcontroller.SetActive(false);
			StartCoroutine(ActionCamera());
			tankpos = mytankpos[3];
			childcount = MissionNumber[3];
			shellCount    =12;
		}
		else if(levelnumber == 5)
		{
			Mission[4].SetActive(true);
			Tcontroller.SetActive(false);
			StartCoroutine(ActionCamera());
			tankpos = mytankpos[4];
			childcount = MissionNumber[4];
			shellCount =3;
		}
		else if(levelnumber == 6)
		{
			Mission[5].SetActive(true);
			tankpos = mytankpos[5];
			childcount = MissionNumber[5];
			shellCount =5;
			Tcontroller.SetActive(false);
			StartCoroutine(ActionCamera());
		}
		else if(levelnumber == 7)
		{
			Mission[6].SetActive(true);
			Tcontroller.SetActive(false);
			StartCoroutine(ActionCamera());
			// Level 7 switches to a night setup: a different jo sprite, a dim light, the night
			// skybox, and dark grey ambient and fog colours (30/255 and 40/255).
			jo.transform.GetComponent<UISprite>().spriteName = "Jo_2";
			tankpos = mytankpos[6];
			childcount = MissionNumber[6];
			shellCount =10;
			light.intensity = 0.06f;
			RenderSettings.skybox = night;
			RenderSettings.ambientLight = new Color(30.0f/255.0f,30.0f/255.0f,30.0f/255.0f,255.0f/255.0f);
			RenderSettings.fogColor = new Color(40.0f/255.0f,40.0f/255.0f,40.0f/255.0f,255.0f/255.0f);
		}
		else if(levelnumber == 8)
		{
			Mission[7].SetActive(true);
			Tcontroller.SetActive(false);
			StartCoroutine(ActionCamera());
			tankpos = mytankpos[7];
			childcount = MissionNumber[7];
			shellCount =12;
		}	
		else if(levelnumber == 9)
		{
			Mission[8].SetActive(true);
			Tcontroller.SetActive(false);
			// Only level 9 enables the rain object.
			rain.SetActive(true);
			StartCoroutine(ActionCamera());
			tankpos = mytankpos[8];
			childcount = MissionNumber[8];
			shellCount =5;
		}
		else if(levelnumber == 10)
		{
			Mission[9].SetActive(true);
			Tcontroller.SetActive(false);
			StartCoroutine(ActionCamera());
			tankpos = mytankpos[9];
			childcount = MissionNumber[9];
			shellCount =16;
			completeTime = 1;
		}

		// The tank and the main camera take the spawn point's pose, so the view starts facing
		// along the tank.
		mytank.transform.position = tankpos.position;
		mytank.transform.rotation = tankpos.rotation;

		Camera.main.transform.rotation = mytank.transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		// Drains the fire button fill by 0.033 per frame rather than per second. When the fill is
		// empty, the gun is marked reloaded.
		if(!isshell)
		{
			firebutton.fillAmount -= 0.033f;
			if(firebutton.fillAmount <= 0)
			{
				firebutton.fillAmount = 0;
				isshell = true;
			}
		}

		// Maps the zoom slider to field of view: a value of 1 gives 60°, 0.5 gives 35°, and 0
		// gives 10°.
		Camera.main.fieldOfView = 60-(50)*(1-slider.value);

		// cameraTrans selects the weapon. True shows the gun as active (sprites B_2/M_2); false
		// shows the tank shell as active.
		if(GlobalInfo.cameraTrans)
		{
			gunshelltexture.transform.GetComponent<UIButton>().normalSprite = "B_2";
			tankshelltexture.transform.GetComponent<UIButton>().normalSprite = "M_2";
		}
		else
		{
			gunshelltexture.transform.GetComponent<UIButton>().normalSprite = "B_1";
			tankshelltexture.transform.GetComponent<UIButton>().normalSprite = "M_1";
		}
		RaycastHit Hit;
		// isslider is true whenever a ray from the UI camera through the pointer hits any
		// collider. When nothing is hit, Hit is left with a null collider.
		Ray Ray = NGUIcamera.ScreenPointToRay(Input.mousePosition);
		Physics.Raycast(Ray,out Hit); 
		
		if(Hit.collider == null){
			isslider = false;
		}
		else{
			isslider = true;
		} 

		// On level 8, the Second object appears when exactly 4 targets remain.
		if(GlobalInfo.levelnumber == 8 && childcount ==4)
		{
			Second.SetActive(true);
		} 

		// Outcome checks run in priority order, so clearing the last target counts as a win even
		// if health or shells ran out on the same frame.
		if(childcount == 0)
		{

			ingame.SetActive(false);
			Tcontroller.SetActive(false);
			mytank.transform.GetComponent<RadarSystem>().enabled = false;	
			GlobalInfo.cameraFlag = false;
			GlobalInfo.istankaim = false;
			GlobalInfo.istankshell = false;
			GlobalInfo.isgunshell = false;
			// The win panel waits for completeTime to count down; until then each frame only
			// disables controls. Example: a completeTime of 3 runs out after about 3 seconds of
			// game time.
			if(completeTime < 0)
			{
				if(admobflag){
				if(GlobalInfo.isSound)
				{
					Lisenter.transform.position = mainNGUIcamera.transform.position;
				}
				// levelnumber is advanced here so that NextLevel loads the following mission. Past
				// 10, it is clamped back and the final complete panel is shown instead of the
				// mission-complete panel.
				GlobalInfo.levelnumber++;
					if(GlobalInfo.levelnumber <= 10)
					{
						missionCom.SetActive(true);
					}
					else
					{
						GlobalInfo.levelnumber = 10;
						complete.SetActive(true);
					}
					// Saves progress as the mission just finished. Example: finishing level 3
					// makes levelnumber 4, and if the stored value is below 4 it is set to 3.
					if(GlobalInfo.levelnumber > PlayerPrefs.GetInt("LongShotTank"))
					{
						PlayerPrefs.SetInt("LongShotTank",GlobalInfo.levelnumber-1);
					}
					ConsoliAds.Instance.LogScreen("Level_"+GlobalScripts.GlobalInfo.levelnumber);

				isnextlevel = true;
				ConsoliAds.Instance.ShowAd(1);
				admobflag = false;
				}
				// After the countdown, every later frame returns here, skipping the health and
				// shell label updates below.
				return;
			}
			else
			{
				completeTime -= Time.deltaTime;
			}
		}
		else if(myHealth.fillAmount == 0)
		{
			ingame.SetActive(false);
			Tcontroller.SetActive(false);
			GlobalInfo.istankaim = false;
			GlobalInfo.istankshell = false;
			GlobalInfo.isgunshell = false;
			GlobalInfo.cameraFlag = false;
			GlobalInfo.isPause=true;
			mytank.transform.GetComponent<RadarSystem>().enabled = false;
			Camera.main.transform.parent = null;
			Camera.main.transform.GetComponent<SmoothFollow>().enabled = true;
			mytank.SetActive(false);
			if(istankdes)
			{
				Instantiate(mytankdestroypar,mytank.transform.position,mytank.transform.rotation);
				Instantiate(mytankdestroy,mytank.transform.position,mytank.transform.rotation);

				istankdes=false;
			}
			// Slow-motion fade: timeScale drops by deltaTime each frame until it is under 0.1,
			// then freezes at 0. Because deltaTime is itself scaled by timeScale, each step gets
			// smaller as the game slows.
			if(Time.timeScale < 0.1f)
			{
				if(admobflag){
					ConsoliAds.Instance.ShowAd(3);
					admobflag = false;
				}
				Time.timeScale = 0;
				missionFail.SetActive(true);
				failedlabel[0].SetActive(true); 
				if(GlobalInfo.isSound)
				{
					Lisenter.transform.position = mainNGUIcamera.transform.position;
				}
			}
			else
			{
				Time.timeScale-=Time.deltaTime;
			}
		}
		else if(shellCount == 0 && childcount!=0)
		{
			ingame.SetActive(false);
			Tcontroller.SetActive(false);
		 
			GlobalInfo.istankaim = false;
			GlobalInfo.istankshell = false;
			GlobalInfo.isgunshell = false;
			GlobalInfo.cameraFlag = false;
			GlobalInfo.isPause=true;
			mytank.transform.GetComponent<RadarSystem>().enabled = false;
			Camera.main.transform.parent = null;
			Camera.main.transform.GetComponent<SmoothFollow>().enabled = true;
			if(Time.timeScale < 0.1f)
			{
				if(admobflag){
				 
				ConsoliAds.Instance.ShowAd(1);
				admobflag = false;
				}
				Time.timeScale = 0;	 
				missionFail.SetActive(true);
				failedlabel[2].SetActive(true);
				if(GlobalInfo.isSound)
				{
					Lisenter.transform.position = mainNGUIcamera.transform.position;
				}
			}	 
			else
			{
				Time.timeScale-=Time.deltaTime;
			}
		}
		else if(GlobalInfo.isEnd)
		{
			ingame.SetActive(false);
			Tcontroller.SetActive(false);
		 
			GlobalInfo.istankaim = false;
			GlobalInfo.istankshell = false;
			GlobalInfo.isgunshell = false;
			GlobalInfo.cameraFlag = false;
			GlobalInfo.isPause=true;
			mytank.transform.GetComponent<RadarSystem>().enabled = false;
			Camera.main.transform.parent = null;
			Camera.main.transform.GetComponent<SmoothFollow>().enabled = true;			
			if(Time.timeScale < 0.1f)
			{
				if(admobflag){
				ConsoliAds.Instance.ShowAd(1);
				admobflag = false;
				}
				Time.timeScale = 0;	 
				missionFail.SetActive(true);
				failedlabel[3].SetActive(true);
				if(GlobalInfo.isSound)
				{
					Lisenter.transform.position = mainNGUIcamera.transform.position;
				}
			}	 
			else
			{
				Time.timeScale-=Time.deltaTime;
			}
		}
		else if(GlobalInfo.isCivilianshoot)
		{
			ingame.SetActive(false);
			Tcontroller.SetActive(false);
		 
			GlobalInfo.istankaim = false;
			GlobalInfo.istankshell = false;
			GlobalInfo.isgunshell = false;
			GlobalInfo.cameraFlag = false;
			GlobalInfo.isPause=true;
			mytank.transform.GetComponent<RadarSystem>().enabled = false;
			Camera.main.transform.parent = null;
			Camera.main.transform.GetComponent<SmoothFollow>().enabled = true;			
			if(Time.timeScale < 0.1f)
			{
				if(admobflag){
				ConsoliAds.Instance.ShowAd(1);
				admobflag = false;
				}
				Time.timeScale = 0;	 
				missionFail.SetActive(true);
				failedlabel[1].SetActive(true);
				if(GlobalInfo.isSound)
				{
					Lisenter.transform.position = mainNGUIcamera.transform.position;
				}
			}	 
			else
			{
				Time.timeScale-=Time.deltaTime;
			}
		}
		// The health bar mirrors MyTankController.mytankHealth each frame. The health-failure
		// branch above therefore reads the value set on the previous frame.
		myHealth.fillAmount = mytank.transform.GetComponent<MyTankController>().mytankHealth;
		// The top gradient of the shell counter turns red when one shell is left.
		if(shellCount ==1)
		{
			timelabel.gradientTop = new Color(1,0,0);
			timelabel.text = shellCount.ToString();
		}
		else{
			timelabel.text = shellCount.ToString();
		}
	}

	public void NextLevel()
	{
		GlobalInfo.istankaim = false;
		GlobalInfo.istankshell = false;
		GlobalInfo.isgunshell = false;
		// Time.timeScale carries across scene loads, so it is restored to 1 before BattleField is
		// reloaded with the mission now in GlobalInfo.levelnumber.
		Time.timeScale = 1;
		Application.LoadLevel("BattleField");
	}

	/// <summary>
	/// After a win levelnumber was already advanced (and clamped at 10), so it is set back to the
	/// mission just played.
	/// </summary>
	public void Replay()
	{
		// isnextlevel is set only by the win branch. After a failure, levelnumber was never
		// advanced, so the same mission reloads as it is.
		if(isnextlevel)
		{
			GlobalInfo.levelnumber = levelnumber;
		}
		GlobalInfo.istankaim = false;
		GlobalInfo.istankshell = false;
		GlobalInfo.isgunshell = false;
		Time.timeScale = 1;
		Application.LoadLevel("BattleField");
	}

	/// <summary>
	/// Undoes Pause: time runs again, aiming and radar return, and the in-game UI and Controller
	/// reappear. The shot flags that Pause cleared stay off.
	/// </summary>
	public void Resume()
	{
		GlobalInfo.isPause=false;

		if(GlobalInfo.isSound)
		{
			Lisenter.transform.position = Camera.main.transform.position;
		}
		Time.timeScale = 1;
		GlobalInfo.istankaim = true;
		mytank.transform.GetComponent<RadarSystem>().enabled = true;
		pauseMenu.SetActive(false);
		ingame.SetActive(true);
		Tcontroller.SetActive(true);
	}

	/// <summary>
	/// Freezes time, clears the aim and shot flags, disables radar and controls, and shows the
	/// pause menu. Ad type 2 is requested on every call.
	/// </summary>
	public void Pause()
	{
		GlobalInfo.isPause=true;
		if(GlobalInfo.isSound)
		{
			Lisenter.transform.position = mainNGUIcamera.transform.position;
		}
		admobflag1 = true;
		if(admobflag1)
		{
		ConsoliAds.Instance.ShowAd(2);
		admobflag1 = false;
		}
		Time.timeScale = 0;
		GlobalInfo.istankaim = false;
		GlobalInfo.istankshell = false;
		GlobalInfo.isgunshell = false;
		mytank.transform.GetComponent<RadarSystem>().enabled = false;
		ingame.SetActive(false);
		Tcontroller.SetActive(false);
		pauseMenu.SetActive(true);
	}

	public void returnHome()
	{
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}

	/// <summary>
	/// Toggles the zoom sight. Closing it resets the slider to 1, which Update turns into the full
	/// 60° view.
	/// </summary>
	public void sight()
	{
		GlobalInfo.cameraFlag = !GlobalInfo.cameraFlag;
		if(GlobalInfo.cameraFlag)
		{
			sightTexture.transform.GetComponent<UIButton>().normalSprite = "Zoom_2";
			slight.SetActive(true);
		}
		else
		{
			sightTexture.transform.GetComponent<UIButton>().normalSprite = "Zoom_1";
			slight.SetActive(false);
			slider.value=1;
		}
	}

	/// <summary>
	/// ClickTankShell and ClickGunShell only set cameraTrans. Update swaps the button sprites based
	/// on it, and GunShootPress reads it.
	/// </summary>
	public void ClickTankShell()
	{	
		GlobalInfo.cameraTrans = false;
	}

	public void ClickGunShell()
	{	
		GlobalInfo.cameraTrans=true;	
	}

	/// <summary>
	/// Fires only when shells are left and the reload is done. It raises the shot and launch flags
	/// and restarts the drain from full. isStartlauch also widens the enemy vehicles' engagement
	/// range to 150.
	/// </summary>
	public void TankShoot()
	{
			if(shellCount>0 && isshell)
			{
				GlobalInfo.istankshell=true;
				GlobalInfo.isStartlauch = true;
				isshell = false;
				firebutton.fillAmount = 1;
		}
	}

	/// <summary>
	/// Gun fire works while the button is held: press sets isgunshell only when the gun is
	/// selected, and release clears it in any case.
	/// </summary>
	public void GunShootPress()
	{
		if(GlobalInfo.cameraTrans)
		{
			GlobalInfo.isgunshell=true;	
		}
	} 

	public void GunShootRelease()
	{
		GlobalInfo.isgunshell=false;	
	}

	/// <summary>
	/// Ends the briefing at once, with the same steps ActionCamera runs after its wait.
	/// </summary>
	public void Skip()
	{
		isstart = true;
		briefingcamera.SetActive(false);
		mainNGUIcamera.SetActive(true);
		Tcontroller.SetActive(true);
		mytank.transform.GetComponent<RadarSystem>().enabled = true;
	}

	/// <summary>
	/// Briefing timer started by Start. After 10 seconds of scaled time, it switches to the
	/// gameplay camera and enables controls and radar.
	/// </summary>
	IEnumerator ActionCamera()
	{
		yield return new WaitForSeconds(10);
		isstart = true;
		briefingcamera.SetActive(false);
		mainNGUIcamera.SetActive(true);
		Tcontroller.SetActive(true);
		mytank.transform.GetComponent<RadarSystem>().enabled = true;
	}
}
