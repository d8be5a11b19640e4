/*
 * Exercises the enemy, civilian and scenery scripts of BattleField. Miss measures how far a muzzle
 * points from the player's tank, and Fires reports whether new shells appeared within six frames.
 * Tests move the player's tank to set firing distances and send HealthFunc with a damage string,
 * or with none for the modern car's fixed hit.
 */
using GlobalScripts;
using UnityEngine;
using Xunit;

public class VehicleTests : Play
{
	static float Miss(Transform muzzle)
	{
		// Angle in degrees between the muzzle's forward and the direction to the tank's centre.
		// Zero means it is aimed straight at it.
		return Vector3.Angle(muzzle.forward, GameManager.instance.mytank.transform.position - muzzle.position);
	}

	static bool Fires()
	{
		// Counts are relative, so shells left from earlier calls don't count as new firing.
		int before = Count("Shell(Clone)");
		Frames(6);
		return Count("Shell(Clone)") > before;
	}

	[Fact]
	public void ArmycarAimsFiresAndBreaksApart()
	{
		Battle(1);
		ArmycarBehaviour car = Get<ArmycarBehaviour>("Armycar1");
		float miss = Miss(car.carronSP);
		// Before Skip the car neither turns nor fires. After it, the car aims within one degree
		// and fires five to seven shells a second, each with a flame.
		Program.Wait(1);
		Assert.Equal(miss, Miss(car.carronSP));
		Assert.Equal(0, Count("Shell(Clone)"));
		Tap("GameManager", "Skip");
		Program.Wait(1);
		Assert.True(Miss(car.carronSP) < 1);
		Assert.InRange(Count("Shell(Clone)"), 5, 7);
		Assert.Equal(Count("Shell(Clone)"), Count("Flame(Clone)"));
		Assert.Equal(Color.green, GUI.color);
		// Damage to Armycar2 turns GUI.color from green to red.
		Tap("Armycar2", "HealthFunc", "50");
		Assert.Equal(Color.red, GUI.color);
		Assert.False(car.smoke.activeSelf);
		Tap("Armycar1", "HealthFunc", "60");
		Assert.True(car.smoke.activeSelf);
		Assert.Equal(2, GameManager.childcount);
		// Send without a frame shows the state right at death: the target count drops and
		// AutoDestruct is on, but the collider turns off only on the next frame.
		Program.Send("Armycar1", "HealthFunc", "40");
		Assert.Equal(1, GameManager.childcount);
		Assert.True(car.GetComponent<AutoDestruct>().enabled);
		Assert.True(car.GetComponent<BoxCollider>().enabled);
		Frames(1);
		Assert.False(car.GetComponent<BoxCollider>().enabled);
		Assert.False(car.armycarbody.GetComponent<Rigidbody>().isKinematic);
		// At death every wheel becomes physical and is pushed upward.
		foreach (GameObject wheel in car.wheel)
		{
			Assert.False(wheel.GetComponent<Rigidbody>().isKinematic);
			Assert.True(wheel.GetComponent<Rigidbody>().force.y > 0);
		}
		float push = car.wheel[0].GetComponent<Rigidbody>().force.y;
		// Damage after death neither changes the count again nor pushes again.
		Tap("Armycar1", "HealthFunc", "40");
		Assert.Equal(1, GameManager.childcount);
		Assert.Equal(push, car.wheel[0].GetComponent<Rigidbody>().force.y);
	}

	[Fact]
	public void FiringRangeFollowsDamageAndThePlayersShot()
	{
		GameManager game = Briefed(1);
		// Thirty frames drain the reload bar so the later TankShoot can fire.
		Frames(30);
		Vector3 car = Get<Transform>("Armycar2").position;
		Transform tank = game.mytank.transform;
		tank.position = car + new Vector3(-40, 0, 0);
		// The range lies between 40 and 60 units at first, between 60 and 100 once damaged, and
		// between 100 and 160 after the player fires.
		Assert.True(Fires());
		tank.position = car + new Vector3(-60, 0, 0);
		Assert.False(Fires());
		Program.Send("Armycar2", "HealthFunc", "10");
		Assert.True(Fires());
		tank.position = car + new Vector3(-100, 0, 0);
		Assert.False(Fires());
		Tap("GameManager", "TankShoot");
		Assert.True(Fires());
		tank.position = car + new Vector3(-160, 0, 0);
		Assert.False(Fires());
	}

	[Fact]
	public void ModernArmycarFiresEveryFiveSecondsAndTakes35AHit()
	{
		GameManager game = Briefed(1);
		ModernArmycarBehaviour car = Get<ModernArmycarBehaviour>("Modern1");
		game.mytank.transform.position = car.transform.position + new Vector3(40, 0, 0);
		// One shell is expected between 4.8 and 5.2 seconds, with the car already aimed.
		Program.Wait(4.8f);
		Assert.Equal(0, Count("Shell(Clone)"));
		Assert.True(Miss(car.carronSP) < 1);
		Program.Wait(0.4f);
		Assert.Equal(1, Count("Shell(Clone)"));
		Tap("Modern1", "HealthFunc");
		// Each hit costs 35: 100 becomes 65, smoke shows at 30, and a third hit stops at 0 rather
		// than -5.
		Assert.Equal(65, car.pd);
		Assert.False(car.smoke.activeSelf);
		Tap("Modern1", "HealthFunc");
		Assert.True(car.smoke.activeSelf);
		Tap("Modern1", "HealthFunc");
		Assert.Equal(0, car.pd);
		Assert.True(car.GetComponent<AutoDestruct>().enabled);
		Assert.False(car.GetComponent<BoxCollider>().enabled);
		float push = car.wheel[0].GetComponent<Rigidbody>().force.y;
		Tap("Modern1", "HealthFunc");
		Assert.Equal(push, car.wheel[0].GetComponent<Rigidbody>().force.y);
	}

	[Fact]
	public void CivilianCarDrivesItsWaypointsOnceAndSetsTheFlagWhenShot()
	{
		Briefed(1);
		Transform car = Get<Transform>("Civilian1");
		// The car still reaches within five units short of Point2 after being turned aside. It
		// stays there, so the route is driven once.
		car.Rotate(Vector3.up, 90);
		Program.Wait(5);
		float end = car.position.z;
		Assert.InRange(end, Get<Transform>("Civilian1Point2").position.z - 5, Get<Transform>("Civilian1Point2").position.z);
		Program.Wait(1);
		Assert.Equal(end, car.position.z);
		Tap("Civilian1", "HealthFunc", "100");
		Assert.True(GlobalInfo.isCivilianshoot);
		Assert.True(car.GetComponent<AutoDestruct>().enabled);
	}

	[Fact]
	public void AutoDestructDestroysItsObjectLifeCycleSecondsAfterItIsEnabled()
	{
		Briefed(1);
		AutoDestruct destruct = Get<AutoDestruct>("Armycar2");
		// While AutoDestruct is disabled nothing is removed. Once it is enabled, the object goes
		// between 2.9 and 3.1 seconds later.
		Program.Wait(4);
		Assert.True(Shown("Armycar2"));
		destruct.enabled = true;
		Program.Wait(2.9f);
		Assert.True(Shown("Armycar2"));
		Program.Wait(0.2f);
		Assert.False(Shown("Armycar2"));
	}

	[Fact]
	public void WreckIsReplacedByItsEffectOnCollision()
	{
		Battle(1);
		Vector3 wreck = Get<Transform>("Wreck1").position;
		Tap("Wreck1", "OnCollisionEnter");
		Assert.False(Shown("Wreck1"));
		// The fire effect spawns where the wreck stood.
		Assert.Equal(wreck, Get<Transform>("WreckFire(Clone)").position);
	}

	[Fact]
	public void HoleFacesTheMainCamera()
	{
		Battle(1);
		Transform hole = Get<Transform>("Hole1");
		Assert.True(Vector3.Angle(hole.forward, Camera.main.transform.position - hole.position) < 0.1f);
	}

	[Fact]
	public void RadarSpinsTwoAndAHalfRadiansASecond()
	{
		Battle(1);
		Transform radar = Get<Transform>("Radar1");
		Vector3 before = radar.forward;
		Program.Wait(1);
		// 2.5 radians is about 143.2 degrees, checked to within half a degree.
		Assert.InRange(Vector3.Angle(before, radar.forward), 2.5f * Mathf.Rad2Deg - 0.5f, 2.5f * Mathf.Rad2Deg + 0.5f);
	}

	[Fact]
	public void ClampAngleWrapsOneTurnThenClamps()
	{
		// One full turn is added or removed before clamping: 370 becomes 10 and -370 becomes -10.
		// 50 clamps to 20, and 740 becomes 380, since it is reduced only once.
		Assert.Equal(10, CameraController.ClampAngle(370, 0, 20));
		Assert.Equal(-10, CameraController.ClampAngle(-370, -20, 0));
		Assert.Equal(20, CameraController.ClampAngle(50, 0, 20));
		Assert.Equal(380, CameraController.ClampAngle(740, 0, 400));
	}
}
