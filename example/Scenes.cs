/*
 * Builds each scene in code with new GameObject and AddComponent, setting the scripts' public
 * fields to the objects made. Register maps each scene name to a builder, and
 * Application.LoadLevel clears the old objects and runs it. Make places a child at a world offset
 * from its parent. Hidden deactivates an object and, with it, its whole subtree. Prefab makes
 * inactive root templates that Instantiate copies. The armycars counter gives cars unique names
 * across all missions of a build.
 */
using UnityEngine;

/// <summary>
/// The host's scenes, built in code as Unity's scene files would hold them: objects, names, tags,
/// components and wired public fields. "Loading" is the game's loading screen, which is not part of
/// this project: it goes straight on to "BattleField".
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Running number for car names; reset at each BattleField build.
	/// </summary>
	static int armycars;

	public static void Register()
	{
		Engine.Register("MainMenu", MainMenu);
		Engine.Register("BattleField", BattleField);
		// "Loading" loads "BattleField" from inside its own load: the inner load clears the scene,
		// builds the battle and wakes it, and the outer load's final Wake finds nothing left to
		// wake.
		Engine.Register("Loading", () => Application.LoadLevel("BattleField"));
	}

	static void MainMenu()
	{
		// Named "GUI" so Program.Show takes it as the menu's root.
		GUIController menu = new GameObject("GUI").AddComponent<GUIController>();
		menu.MainMenu = Make("MainMenu", menu.transform);
		menu.soundt = Make("SoundOn", menu.MainMenu.transform);
		menu.soundf = Make("SoundOff", menu.MainMenu.transform);
		menu.musict = Make("MusicOn", menu.MainMenu.transform);
		menu.musicf = Make("MusicOff", menu.MainMenu.transform);
		// Only the main menu starts visible; exit and level select are hidden under the same root.
		menu.ExitMenu = Hidden(Make("ExitMenu", menu.transform));
		menu.LevelSelect = Hidden(Make("LevelSelect", menu.transform));
		menu.lockImage = new GameObject[10];
		// Buttons named "1" to "10" carry a UIButton, so "ClickLevel 3" can find button 3, but
		// only while LevelSelect is active; lock images go in zero-based, so lock 1 is
		// lockImage[0].
		for (int i = 1; i <= 10; i++)
		{
			Make(i.ToString(), menu.LevelSelect.transform).AddComponent<UIButton>();
			menu.lockImage[i - 1] = Make("Lock" + i, menu.LevelSelect.transform);
		}
		LeadBoltManager leadBolt = new GameObject("LeadBoltManager").AddComponent<LeadBoltManager>();
		leadBolt.AppAudio = "audio-section";
		leadBolt.AppAD = "display-section";
		leadBolt.AppFireWorks = "fireworks-section";
	}

	static void BattleField()
	{
		// Without this reset a second battle would name its cars from Armycar25 on.
		armycars = 0;
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		// UICamera starts inactive, so everything built under it (the in-game panel and the pause,
		// complete and failure screens) stays hidden until it is activated.
		game.mainNGUIcamera = Hidden(Make("UICamera", game.transform));
		game.NGUIcamera = game.mainNGUIcamera.AddComponent<Camera>();
		game.briefingcamera = Make("BriefingCamera", game.transform);
		game.briefingcamera.AddComponent<Camera>();
		Transform ui = game.mainNGUIcamera.transform;
		// Listener, rain and sun are root objects, outside the GameManager tree.
		game.Lisenter = new GameObject("Listener");
		game.rain = Hidden(new GameObject("Rain"));
		game.light = new GameObject("Sun").AddComponent<Light>();
		game.night = new Material { name = "Night" };
		game.ingame = Make("ingame", ui);
		Transform panel = game.ingame.transform;
		game.myhealtbar = Make("HealthBar", panel);
		game.myHealth = game.myhealtbar.AddComponent<UISprite>();
		game.firebutton = Make("ReloadBar", panel).AddComponent<UISprite>();
		game.jo = Make("Jo", panel).AddComponent<UISprite>();
		game.sightTexture = Button("SightButton", panel);
		game.tankshelltexture = Button("TankShellButton", panel);
		game.gunshelltexture = Button("GunShellButton", panel);
		game.timelabel = Make("Shells", panel).AddComponent<UILabel>();
		game.slight = Hidden(Make("Slider", panel));
		game.slider = game.slight.AddComponent<UISlider>();
		game.pauseMenu = Hidden(Make("pauseMenu", ui));
		game.missionCom = Hidden(Make("missionCom", ui));
		game.complete = Hidden(Make("complete", ui));
		game.missionFail = Hidden(Make("missionFail", ui));
		// Texts by index 0 to 3, one per failedlabel.
		string[] fails = { "Your tank was destroyed", "You shot a civilian", "Out of shells", "Mission failed" };
		game.failedlabel = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			game.failedlabel[i] = Hidden(Make("Failed" + i, game.missionFail.transform));
			game.failedlabel[i].AddComponent<UILabel>().text = fails[i];
		}
		game.briefingLabel = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			game.briefingLabel[i] = Hidden(Make("Briefing" + (i + 1), game.briefingcamera.transform));
			game.briefingLabel[i].AddComponent<UILabel>().text = "Mission " + (i + 1) + ": destroy every armoured car";
		}
		GameObject controller = new GameObject("Controller");
		controller.AddComponent<TouchController>();

		// Tagged "mytank" so FindGameObjectWithTag, as used by Show, can find it.
		game.mytank = new GameObject("MyTank");
		game.mytank.tag = "mytank";
		game.mytank.AddComponent<MyTankController>();
		game.mytank.AddComponent<RadarSystem>().enabled = false;
		// Offsets are in world axes from the parent's position: with the tank at the origin,
		// Turret is at (0, 1.5, 0) and MainCamera at (0, 2.5, -4).
		Transform turret = Make("Turret", game.mytank.transform, 0, 1.5f, 0).transform;
		Transform gunTurret = Make("GunTurret", game.mytank.transform, 0.5f, 2.2f, 0).transform;
		GameObject view = Make("MainCamera", turret, 0, 1, -4);
		// The tag Unity's Camera.main looks up.
		view.tag = "MainCamera";
		view.AddComponent<Camera>();
		view.AddComponent<SmoothFollow>().enabled = false;
		CameraController aim = view.AddComponent<CameraController>();
		aim.turret = turret;
		aim.carron = Make("Gun", turret, 0, 0, 1).transform;
		aim.gunTurret = gunTurret;
		aim.gunCarron = Make("MachineGun", gunTurret, 0, 0, 0.5f).transform;
		aim.touch = controller;
		game.mytankdestroy = Prefab("TankWreck");
		game.mytankdestroypar = Prefab("TankExplosion");

		// One shell and one flame template, shared by every car.
		GameObject shell = Prefab("Shell"), flame = Prefab("Flame");
		game.mytankpos = new Transform[10];
		game.Mission = new GameObject[10];
		game.MissionNumber = new int[10];
		for (int i = 0; i < 10; i++)
		{
			// One car within 50 of the tank's start, one between 70 and 150.
			game.mytankpos[i] = Make("Start" + (i + 1), null, 300 * i, 0, 0).transform;
			// Each mission is built inactive, so its cars are not found or shown until it is
			// activated.
			game.Mission[i] = Hidden(Make("Mission" + (i + 1), game.mytankpos[i]));
			Transform mission = game.Mission[i].transform;
			// Prefix increment: mission 1 gets Armycar1 and Armycar2, mission 2 gets Armycar3 and
			// Armycar4.
			Vehicle<ArmycarBehaviour>("Armycar" + ++armycars, mission, 10, 40, shell, flame);
			Vehicle<ArmycarBehaviour>("Armycar" + ++armycars, mission, -40, 90, shell, flame);
			game.MissionNumber[i] = 2;
			if (i == 0)
			{
				Props(mission, shell, flame);
			}
			// Mission 8 adds a hidden second wave of four cars at x -45, -15, 15 and 45, z 60, so
			// its count is 2 + 4 = 6.
			if (i == 7)
			{
				game.Second = Hidden(Make("Second", mission));
				for (int j = 0; j < 4; j++)
				{
					Vehicle<ArmycarBehaviour>("Armycar" + ++armycars, game.Second.transform, 30 * j - 45, 60, shell, flame);
				}
				game.MissionNumber[i] = 6;
			}
		}
	}

	/// <summary>Mission 1 also holds one of each other placed script.</summary>
	static void Props(Transform mission, GameObject shell, GameObject flame)
	{
		// Set 40 across and 45 ahead of mission 1's start.
		Vehicle<ModernArmycarBehaviour>("Modern1", mission, 40, 45, shell, flame);
		GameObject civilian = Make("Civilian1", mission, -20, 0, 20);
		CivilianCarBehaviour car = civilian.AddComponent<CivilianCarBehaviour>();
		car.armycarbody = Make("Body", civilian.transform);
		car.armycarbody.AddComponent<Rigidbody>().isKinematic = true;
		car.speed = 10;
		// Both waypoints lie straight ahead of the civilian along +z, at z 40 and 60 from the
		// mission start.
		car.wayPoints = new[] { Make("Civilian1Point1", mission, -20, 0, 40).transform, Make("Civilian1Point2", mission, -20, 0, 60).transform };
		civilian.AddComponent<AutoDestruct>().enabled = false;
		Make("Wreck1", mission, 20, 0, 80).AddComponent<HelideadBehaviour>().helipar = Prefab("WreckFire");
		Make("Radar1", mission, -30, 0, 120).AddComponent<RadarRotate>();
		Make("Hole1", mission, 5, 1, 30).AddComponent<HoleBehaviour>();
	}

	/// <summary>An enemy vehicle with the parts its script uses, turned to face the tank's start.</summary>
	static void Vehicle<T>(string name, Transform parent, float x, float z, GameObject shell, GameObject flame) where T : MonoBehaviour, new()
	{
		GameObject car = Make(name, parent, x, 0, z);
		car.AddComponent<BoxCollider>();
		car.AddComponent<AutoDestruct>().enabled = false;
		// dynamic lets one body set fields on either car script; a T without one of these fields
		// fails at run time with a binder exception.
		dynamic script = car.AddComponent<T>();
		script.armycarbody = Make("Body", car.transform);
		script.wheel = new[] { Make("Wheel", car.transform, -1, 0, 0), Make("Wheel", car.transform, 1, 0, 0) };
		// Body and both wheels get kinematic rigidbodies.
		foreach (GameObject part in new[] { script.armycarbody, script.wheel[0], script.wheel[1] })
		{
			part.AddComponent<Rigidbody>().isKinematic = true;
		}
		script.smoke = Hidden(Make("Smoke", car.transform));
		script.Turret = Make("Turret", car.transform, 0, 1.5f, 0).transform;
		script.Carron = Make("Gun", script.Turret, 0, 0, 1).transform;
		script.Carron.gameObject.AddComponent<Renderer>();
		// Chain of world offsets: Turret 1.5 up, Gun 1 ahead of it, Muzzle 2 ahead of the gun.
		script.carronSP = Make("Muzzle", script.Carron, 0, 0, 2).transform;
		script.gyroBase = Make("GyroBase", script.Turret).transform;
		script.gyro = Make("Gyro", script.gyroBase).transform;
		script.AiTankShell = shell;
		script.AiTankShootFlame = flame;
		// Turned last: the children keep their local offsets, so they swing round with the car.
		// 170 degrees about up turns forward (0, 0, 1) into about (0.17, 0, -0.98), back toward
		// the start at lower z.
		car.transform.rotation = Quaternion.AngleAxis(170, Vector3.up);
	}

	static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject made = new GameObject(name);
		// The parent is set first so that the position setter below stores the offset relative to
		// it.
		made.transform.parent = parent;
		// Adds the offset in world axes, not the parent's turned axes.
		made.transform.position = (parent == null ? Vector3.zero : parent.position) + new Vector3(x, y, z);
		return made;
	}

	static UISprite Button(string name, Transform parent)
	{
		GameObject button = Make(name, parent);
		button.AddComponent<UIButton>();
		// Returns the sprite, which is what the texture fields take.
		return button.AddComponent<UISprite>();
	}

	static GameObject Hidden(GameObject made)
	{
		// Inactive here means inactive in the hierarchy for every descendant, so Find, Show and
		// frame calls all skip the subtree.
		made.SetActive(false);
		return made;
	}

	static GameObject Prefab(string name)
	{
		// A root object kept inactive as a template; Instantiate copies it and activates the copy.
		return Hidden(new GameObject(name));
	}
}
