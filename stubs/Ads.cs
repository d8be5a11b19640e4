// Stand-ins for the ad SDKs, ConsoliAds and LeadBolt's AdController, which are ad services and can't
// be had here: each call prints one line naming it (through Engine.Said), and no ad is shown.
using UnityEngine;

public class ConsoliAds
{
	public static readonly ConsoliAds Instance = new ConsoliAds();

	public void ShowAd(int sceneIndex)
	{
		Engine.Say("ConsoliAds ShowAd " + sceneIndex);
	}

	public void showAdmobBanner()
	{
		Engine.Say("ConsoliAds showAdmobBanner");
	}

	public void hideAdmobBanner()
	{
		Engine.Say("ConsoliAds hideAdmobBanner");
	}

	public void LogScreen(string screenName)
	{
		Engine.Say("ConsoliAds LogScreen " + screenName);
	}
}

public static class AdController
{
	public const string TYPE_AUDIO = "audio";
	public const string TYPE_DISPLAY = "display";

	public static void initAdWithSectionId(string sectionId, string type)
	{
		Engine.Say("AdController initAdWithSectionId " + sectionId + " " + type);
	}

	public static void loadAudioAd()
	{
		Engine.Say("AdController loadAudioAd");
	}

	public static void loadAd()
	{
		Engine.Say("AdController loadAd");
	}
}
