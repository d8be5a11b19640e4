/*
 * Loads the MainMenu scene with Menu, which loads it and runs one frame, then taps GUI methods.
 * Each test checks which named panels are found and which lines Engine.Said recorded. GlobalInfo
 * settings made before loading decide which sound and music icons appear. Said counts check how
 * often each ad call or link happens, including across two loads in one test.
 */
using GlobalScripts;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void MenuStartFollowsSettingsAndAsksForAdsOncePerRun()
	{
		GlobalInfo.isSound = false;
		GlobalInfo.isMusic = false;
		Menu();
		Assert.True(Shown("SoundOff") && Shown("MusicOff"));
		Assert.False(Shown("SoundOn") || Shown("MusicOn"));
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(1, Said("ConsoliAds showAdmobBanner"));
		Assert.Equal(1, Said("AdController loadAudioAd"));
		// A second menu load in the same run leaves the audio ad count at 1, so it is requested
		// only on the first load.
		Menu();
		Assert.Equal(1, Said("AdController loadAudioAd"));
	}

	[Fact]
	public void LocksOfUnlockedMissionsAreHidden()
	{
		Menu();
		Tap("GUI", "ClickPlay");
		Assert.False(Shown("Lock1"));
		Assert.True(Shown("Lock2"));
		// Lock n is hidden once n is at most saved progress plus one. Progress 0 unlocks only
		// mission 1 and progress 2 unlocks up to 3. One frame is enough for the locks to follow
		// the new value.
		PlayerPrefs.SetInt("LongShotTank", 2);
		Frames(1);
		Assert.False(Shown("Lock3"));
		Assert.True(Shown("Lock4"));
	}

	[Fact]
	public void PlayShowsLevelSelectAndBackReturns()
	{
		Menu();
		Tap("GUI", "ClickPlay");
		Assert.True(Shown("LevelSelect"));
		Assert.False(Shown("MainMenu"));
		Assert.Equal(1, Said("ConsoliAds ShowAd 1"));
		Tap("GUI", "ClickBack");
		Assert.True(Shown("MainMenu"));
		Assert.False(Shown("LevelSelect"));
	}

	[Fact]
	public void ExitAsksNoReturnsYesQuits()
	{
		Menu();
		Tap("GUI", "ClickExit");
		Assert.True(Shown("ExitMenu"));
		Tap("GUI", "ClickNo");
		Assert.True(Shown("MainMenu"));
		Assert.False(Shown("ExitMenu") || Engine.QuitAsked);
		Tap("GUI", "ClickExit");
		Tap("GUI", "ClickYes");
		Assert.True(Engine.QuitAsked);
	}

	[Fact]
	public void SoundAndMusicToggle()
	{
		Menu();
		Tap("GUI", "ClickSound");
		// Sound sets the listener volume between 0 and 1, while music only flips its flag and
		// icons.
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Shown("SoundOff"));
		Assert.False(Shown("SoundOn"));
		Tap("GUI", "ClickSound");
		Assert.Equal(1, AudioListener.volume);
		Assert.True(Shown("SoundOn"));
		Tap("GUI", "ClickMusic");
		Assert.False(GlobalInfo.isMusic || Shown("MusicOn"));
		Assert.True(Shown("MusicOff"));
	}

	[Fact]
	public void LevelChoiceLoadsOnlyUnlockedMissions()
	{
		PlayerPrefs.SetInt("LongShotTank", 2);
		Menu();
		Tap("GUI", "ClickPlay");
		// With progress 2, level 4 is locked and the scene stays MainMenu. Level 3 loads
		// BattleField and sets levelnumber to 3.
		Tap("GUI", "ClickLevel", "4");
		Assert.Equal("MainMenu", Engine.Scene);
		Tap("GUI", "ClickLevel", "3");
		Assert.Equal("BattleField", Engine.Scene);
		Assert.Equal(3, GlobalInfo.levelnumber);
		Assert.True(Shown("Briefing3"));
		Assert.Equal(2, Said("ConsoliAds hideAdmobBanner"));
	}

	[Fact]
	public void LinksOpenTheirAddresses()
	{
		Menu();
		Tap("GUI", "ClickMore");
		Tap("GUI", "ClickRate");
		Tap("GUI", "ClickPrivacyBtn");
		// Each link button is expected to open its address exactly once.
		Assert.Equal(1, Said("OpenURL https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID"));
		Assert.Equal(1, Said("OpenURL https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE_ID"));
		Assert.Equal(1, Said("OpenURL http://www.tankgames.example/privacy-policy.php"));
	}

	[Fact]
	public void LeadBoltManagerSurvivesLoadsAndFallsBackToDisplayAd()
	{
		Menu();
		GameObject manager = GameObject.Find("LeadBoltManager");
		// The exact order of the first menu load is the banner, then setup and load of the audio
		// section, then setup and load of the display section.
		Assert.Equal(new[] { "ConsoliAds showAdmobBanner", "AdController initAdWithSectionId audio-section audio", "AdController loadAudioAd",
			"AdController initAdWithSectionId display-section display", "AdController loadAd" }, Engine.Said);
		Battle(1);
		// The same manager object is found after loading BattleField, so it persists across scene
		// loads.
		Assert.Same(manager, GameObject.Find("LeadBoltManager"));
		Engine.Said.Clear();
		Tap("LeadBoltManager", "onModuleFailedEvent");
		// A failed-module event redoes only the display section setup and load.
		Assert.Equal(new[] { "AdController initAdWithSectionId display-section display", "AdController loadAd" }, Engine.Said);
	}
}
