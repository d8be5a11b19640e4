/*
 * Drives the BattleField scene through the Play helpers: Battle sets the level and loads the scene
 * for one frame, Briefed also taps Skip, and Tap sends one message and then runs a frame. Each
 * test starts from the state Play's constructor resets, which is saved progress 0, time scale 1
 * and an empty Said list, so GameManager's static counters hold what the level just loaded set.
 * Program.Wait advances game time and Frames advances single frames. Paired waits such as 2.9 then
 * 0.2 seconds place a timer's expiry between them.
 */
using GlobalScripts;
using UnityEngine;
using Xunit;

public class BattleTests : Play
{
	[Fact]
	public void MissionSetupFollowsTheLevel()
	{
		GameManager game = Battle(7);
		Assert.Equal(Get<Transform>("Start7").position.x, game.mytank.transform.position.x);
		// Level 7 is expected to start with two targets left and ten shells, with a night sky, dim
		// light and grey fog.
		Assert.Equal(2, GameManager.childcount);
		Assert.Equal(10, GameManager.shellCount);
		Assert.True(Shown("Briefing7") && Shown("Mission7") && game.myhealtbar.activeSelf);
		Assert.Equal(0.06f, game.light.intensity);
		Assert.Same(game.night, RenderSettings.skybox);
		Assert.Equal(new Color(30 / 255f, 30 / 255f, 30 / 255f), RenderSettings.ambientLight);
		Assert.Equal(new Color(40 / 255f, 40 / 255f, 40 / 255f), RenderSettings.fogColor);
		Assert.Equal("Jo_2", game.jo.spriteName);
		// Each Battle call reloads the scene, so level 1 here starts fresh without the health bar
		// or rain, and level 9 then shows rain.
		Assert.False(Battle(1).myhealtbar.activeSelf || Shown("Rain"));
		Battle(9);
		Assert.True(Shown("Rain"));
	}

	[Fact]
	public void BriefingEndsAfterTenSecondsOrOnSkip()
	{
		GameManager game = Battle(1);
		Assert.False(game.isstart || Shown("Controller") || Shown("UICamera"));
		Assert.True(Shown("BriefingCamera"));
		// Ten seconds without Skip are enough to end the briefing, and Briefed(2) checks the Skip
		// path on another level.
		Program.Wait(10);
		Assert.True(game.isstart && Shown("Controller") && Shown("UICamera"));
		Assert.False(Shown("BriefingCamera"));
		Assert.True(game.mytank.GetComponent<RadarSystem>().enabled);
		Assert.True(Briefed(2).isstart);
	}

	[Fact]
	public void TankShootFiresAndRefillsTheReloadBar()
	{
		GameManager game = Briefed(1);
		// Right after the briefing the reload bar is still filling, so thirty frames pass before
		// the shot can fire.
		Frames(30);
		Tap("GameManager", "TankShoot");
		Assert.True(GlobalInfo.istankshell && GlobalInfo.isStartlauch);
		// After a shot the bar is refilled and drains again within about 35 frames: it is still
		// above zero after 25 and at zero after 35.
		Assert.True(game.firebutton.fillAmount > 0.9f);
		Frames(25);
		Assert.True(game.firebutton.fillAmount > 0);
		Frames(10);
		Assert.Equal(0, game.firebutton.fillAmount);
	}

	[Fact]
	public void TankShootNeedsShellsAndADrainedReloadBar()
	{
		GameManager game = Briefed(1);
		Assert.True(game.firebutton.fillAmount > 0);
		// A shot while the bar is not empty is ignored, and with zero shells neither shot flag is
		// set even with the bar drained.
		Tap("GameManager", "TankShoot");
		Assert.False(GlobalInfo.istankshell);
		Frames(30);
		GameManager.shellCount = 0;
		Tap("GameManager", "TankShoot");
		Assert.False(GlobalInfo.istankshell || GlobalInfo.isStartlauch);
	}

	[Fact]
	public void ShellTypeChoosesButtonsAndMachineGun()
	{
		GameManager game = Briefed(1);
		// The machine gun ignores presses until its shell type is chosen, which switches both
		// buttons to their _2 sprites until ClickTankShell sets them back to _1.
		Tap("GameManager", "GunShootPress");
		Assert.False(GlobalInfo.isgunshell);
		Tap("GameManager", "ClickGunShell");
		Assert.Equal("B_2", Get<UIButton>("GunShellButton").normalSprite);
		Assert.Equal("M_2", Get<UIButton>("TankShellButton").normalSprite);
		Tap("GameManager", "GunShootPress");
		Assert.True(GlobalInfo.isgunshell);
		Tap("GameManager", "GunShootRelease");
		Assert.False(GlobalInfo.isgunshell);
		Tap("GameManager", "ClickTankShell");
		Assert.Equal("B_1", Get<UIButton>("GunShellButton").normalSprite);
		Assert.Equal("M_1", Get<UIButton>("TankShellButton").normalSprite);
	}

	[Fact]
	public void SightTogglesAndSliderZooms()
	{
		GameManager game = Briefed(1);
		// With the sight off the slider has no effect, so 0.5 leaves the field of view at 60.
		game.slider.value = 0.5f;
		Frames(1);
		Assert.Equal(60, Camera.main.fieldOfView);
		Tap("GameManager", "sight");
		Assert.Equal("Zoom_2", Get<UIButton>("SightButton").normalSprite);
		Assert.True(Shown("Slider"));
		game.slider.value = 0;
		Frames(1);
		Assert.Equal(10, Camera.main.fieldOfView);
		// Turning the sight off puts the slider back to 1 and the field of view back to 60.
		Tap("GameManager", "sight");
		Assert.Equal("Zoom_1", Get<UIButton>("SightButton").normalSprite);
		Assert.False(Shown("Slider"));
		Assert.Equal(1, game.slider.value);
		Assert.Equal(60, Camera.main.fieldOfView);
	}

	[Fact]
	public void DraggingWithTheSightTurnsTurretAndGun()
	{
		Briefed(1);
		CameraController aim = Camera.main.GetComponent<CameraController>();
		// Mouse movement turns nothing until the sight is on. After that a right-and-up drag gives
		// a positive turret yaw and a negative gun pitch, read as quaternion components.
		Input.mousePosition += new Vector3(30, 20, 0);
		Frames(1);
		Assert.Equal(Quaternion.identity, aim.turret.localRotation);
		Tap("GameManager", "sight");
		Input.mousePosition += new Vector3(30, 20, 0);
		Frames(1);
		Assert.True(aim.turret.localRotation.y > 0.1f);
		Assert.True(aim.carron.localRotation.x < -0.05f);
	}

	[Fact]
	public void AimingStaysWithinItsLimits()
	{
		Briefed(1);
		CameraController aim = Camera.main.GetComponent<CameraController>();
		Tap("GameManager", "sight");
		// Twenty drags of 6 pixels each, 120 pixels per axis in all, push both joints to their
		// limits. The quaternion ranges bound where they stop.
		for (int i = 0; i < 20; i++)
		{
			Input.mousePosition += new Vector3(6, 6, 0);
			Frames(1);
		}
		Assert.InRange(aim.turret.localRotation.y, 0.29f, 0.34f);
		Assert.InRange(aim.carron.localRotation.x, -0.14f, -0.09f);
		// With the machine gun chosen, a large drag one way pins its turret at 90 degrees from the
		// camera and tilts its barrel 30 degrees. Dragging far the other way swings the turret to
		// the camera's left and points the barrel 10 degrees downward.
		Tap("GameManager", "ClickGunShell");
		Input.mousePosition += new Vector3(300, 300, 0);
		Frames(2);
		Assert.InRange(Vector3.Angle(aim.transform.forward, aim.gunTurret.forward), 89.9f, 90.1f);
		Assert.InRange(Vector3.Angle(aim.gunTurret.forward, aim.gunCarron.forward), 29.9f, 30.1f);
		Input.mousePosition -= new Vector3(600, 600, 0);
		Frames(2);
		Assert.True(Vector3.Dot(aim.gunTurret.forward, aim.transform.right) < -0.99f);
		Assert.InRange(Vector3.Angle(aim.gunTurret.forward, aim.gunCarron.forward), 9.9f, 10.1f);
		Assert.True(Vector3.Dot(aim.gunCarron.forward, aim.gunTurret.up) < 0);
	}

	[Fact]
	public void PauseFreezesAndResumeRestores()
	{
		GameManager game = Briefed(1);
		// Pause stops time, hides the gameplay UI, disables the radar and requests ad 2 once.
		// Resume reverses each of these.
		Tap("GameManager", "Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("pauseMenu"));
		Assert.False(Shown("ingame") || Shown("Controller") || game.mytank.GetComponent<RadarSystem>().enabled);
		Assert.Equal(1, Said("ConsoliAds ShowAd 2"));
		Tap("GameManager", "Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Shown("ingame") && Shown("Controller") && game.mytank.GetComponent<RadarSystem>().enabled);
		Assert.False(Shown("pauseMenu"));
	}

	[Fact]
	public void DestroyingEveryTargetWinsTheMission()
	{
		Briefed(1);
		Tap("Armycar1", "HealthFunc", "100");
		Tap("Armycar2", "HealthFunc", "100");
		// Said is cleared after the kills, so only lines from the win itself are counted.
		Engine.Said.Clear();
		// The win screen appears about three seconds after the last target dies, advances
		// levelnumber to 2 and saves progress 1.
		Program.Wait(2.9f);
		Assert.False(Shown("missionCom"));
		Program.Wait(0.2f);
		Assert.True(Shown("missionCom"));
		Assert.Equal(2, GlobalInfo.levelnumber);
		Assert.Equal(1, PlayerPrefs.GetInt("LongShotTank"));
		Assert.Equal(1, Said("ConsoliAds ShowAd 1"));
	}

	[Fact]
	public void EndOfMissionRules()
	{
		// Win before death in the same frame, and the win screen only once.
		GameManager game = Briefed(2);
		// Targets and health reach zero in the same frame, and the win is expected to take
		// precedence.
		GameManager.childcount = 0;
		game.mytank.GetComponent<MyTankController>().mytankHealth = 0;
		Program.Wait(4);
		Assert.True(Shown("missionCom") && Shown("MyTank"));
		Assert.False(Shown("missionFail"));
		Assert.Equal(3, GlobalInfo.levelnumber);
		Assert.Equal(1, Said("ConsoliAds LogScreen Level_3"));
		// Progress is saved only when higher.
		PlayerPrefs.SetInt("LongShotTank", 5);
		Briefed(1);
		GameManager.childcount = 0;
		Program.Wait(3.5f);
		Assert.Equal(5, PlayerPrefs.GetInt("LongShotTank"));
		// Replay after a win and after a loss.
		Briefed(9);
		GameManager.childcount = 0;
		Program.Wait(3.5f);
		// A win advances levelnumber, yet Replay is expected to brief the level just played.
		Tap("GameManager", "Replay");
		Assert.True(Shown("Briefing9"));
		Briefed(10);
		GameManager.childcount = 0;
		Program.Wait(1.1f);
		// Level 10 shows the "complete" screen after about a second instead of the usual win
		// screen.
		Assert.True(Shown("complete"));
		Assert.False(Shown("missionCom"));
		Tap("GameManager", "Replay");
		Assert.True(Shown("Briefing10"));
		Briefed(4);
		// Setting isEnd loses the mission, and Replay after that loss still briefs the same level.
		GlobalInfo.isEnd = true;
		Program.Wait(3);
		Tap("GameManager", "Replay");
		Assert.True(Shown("Briefing4"));
	}

	[Fact]
	public void AfterTheEndNextReplayAndHome()
	{
		Briefed(1);
		GameManager.childcount = 0;
		Program.Wait(3.5f);
		Tap("GameManager", "NextLevel");
		Assert.True(Shown("Briefing2"));
		// NextLevel reloads the scene and resets childcount, so it is cleared again to win level
		// 2.
		GameManager.childcount = 0;
		Program.Wait(3.5f);
		Tap("GameManager", "Replay");
		Assert.True(Shown("Briefing2"));
		Tap("GameManager", "returnHome");
		// Going home is expected to restore the time scale that the end screens set to 0.
		Assert.Equal("MainMenu", Engine.Scene);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TankDestroyedLosesTheMission()
	{
		GameManager game = Briefed(1);
		// Zero health removes the tank and its UI within two frames and spawns one wreck and one
		// explosion. It also slows time and turns on the follow camera, then after four seconds
		// time stops and label Failed0 shows.
		game.mytank.GetComponent<MyTankController>().mytankHealth = 0;
		Frames(2);
		Assert.False(Shown("MyTank") || Shown("ingame") || Shown("Controller"));
		Assert.Equal(1, Count("TankWreck(Clone)"));
		Assert.Equal(1, Count("TankExplosion(Clone)"));
		Assert.True(Time.timeScale < 1);
		Assert.True(Camera.main.GetComponent<SmoothFollow>().enabled);
		Program.Wait(4);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("missionFail") && Shown("Failed0"));
		Assert.Equal(1, Said("ConsoliAds ShowAd 3"));
	}

	[Fact]
	public void EachLoseCauseShowsItsLabel()
	{
		string[] labels = new string[4];
		for (int cause = 1; cause < 4; cause++)
		{
			Briefed(1);
			Engine.Said.Clear();
			// Causes 1 to 3 are a shot civilian, running out of shells and isEnd. Each run reloads
			// level 1, so the label checks see only that cause.
			if (cause == 1) Tap("Civilian1", "HealthFunc", "100");
			if (cause == 2) GameManager.shellCount = 0;
			if (cause == 3) GlobalInfo.isEnd = true;
			Program.Wait(3);
			Assert.True(Shown("missionFail") && Shown("Failed" + cause));
			Assert.Equal(1, Said("ConsoliAds ShowAd 1"));
			for (int other = 0; other < 4; other++)
			{
				// Exactly one of Failed0 to Failed3 is shown, the one matching the cause.
				Assert.Equal(other == cause, Shown("Failed" + other));
			}
		}
	}

	[Fact]
	public void StatusFollowsHealthShellsAndTargets()
	{
		GameManager game = Briefed(2);
		game.mytank.GetComponent<MyTankController>().mytankHealth = 0.5f;
		GameManager.shellCount = 2;
		Frames(1);
		Assert.Equal(0.5f, game.myHealth.fillAmount);
		// The shell label shows shellCount and turns red only when one shell is left, so 2 is not
		// red.
		Assert.Equal("2", game.timelabel.text);
		Assert.NotEqual(Color.red, game.timelabel.gradientTop);
		GameManager.shellCount = 1;
		Frames(1);
		Assert.Equal("1", game.timelabel.text);
		Assert.Equal(Color.red, game.timelabel.gradientTop);
		Briefed(8);
		Assert.False(Shown("Second"));
		// On level 8 the "Second" object appears only after both Armycar15 and Armycar16 are
		// destroyed.
		Tap("Armycar15", "HealthFunc", "100");
		Assert.False(Shown("Second"));
		Tap("Armycar16", "HealthFunc", "100");
		Assert.True(Shown("Second"));
	}
}
