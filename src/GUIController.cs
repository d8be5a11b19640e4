/*
 * Runs the main menu: swaps between the main, exit and level-select panels, shows the shared sound
 * and music flags as paired on/off icons, and lets a level load only when saved progress allows
 * it. Start matches the icons and listener volume to the global flags and shows ads. The click
 * handlers flip those same flags, so the icons stay in step. Update hides the lock image of every
 * unlocked level each frame.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {

	public GameObject MainMenu,ExitMenu,LevelSelect;
    public GameObject[] lockImage;
    public GameObject soundf, soundt,musicf,musict;
    
    // Use this for initialization
	void Start () {
        // Sync the icons and volume with the flags as they stand when the scene loads. A volume of
        // 0 mutes all audio through the listener.
        if (GlobalScripts.GlobalInfo.isSound)
        {
            soundt.SetActive(true);
            soundf.SetActive(false);
            AudioListener.volume = 1;
        }
        else
        {
            soundt.SetActive(false);
            soundf.SetActive(true);
            AudioListener.volume = 0;
        }
        if (GlobalScripts.GlobalInfo.isMusic)
        {
            musict.SetActive(true);
            musicf.SetActive(false);
        }
        else
        {
            musict.SetActive(false);
            musicf.SetActive(true);
        }
         ConsoliAds.Instance.showAdmobBanner();
        if (GlobalScripts.GlobalInfo.isReadbolt)
        {
            GameObject LeadMan = GameObject.Find("LeadBoltManager");
           LeadMan.transform.GetComponent<LeadBoltManager>().ShowLeadBolt();
            // Clearing the flag stops the ad from showing on later menu loads until the flag is
            // set again.
            GlobalScripts.GlobalInfo.isReadbolt = false;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // The saved value counts cleared levels, so stored 2 hides lockImage[0] to lockImage[2],
        // unlocking three levels.
        for (int i = 0; i < PlayerPrefs.GetInt("LongShotTank") + 1; i++)
        {
            lockImage[i].SetActive(false);
        }
	}
    public void ClickPlay()
    {
        MainMenu.SetActive(false);
        LevelSelect.SetActive(true);
        ConsoliAds.Instance.ShowAd(1);
    }
    public void ClickExit()
    {
        MainMenu.SetActive(false);
        ExitMenu.SetActive(true);

    }
    public void ClickBack()
    {
        LevelSelect.SetActive(false);
        MainMenu.SetActive(true);
    }
    public void ClickYes()
    {
        Application.Quit();
    }
    public void ClickNo()
    {
        ExitMenu.SetActive(false);
        MainMenu.SetActive(true);
    }
    public void ClickSound()
    {
        GlobalScripts.GlobalInfo.isSound = !GlobalScripts.GlobalInfo.isSound;
        if (GlobalScripts.GlobalInfo.isSound)
        {
            AudioListener.volume = 1;
            soundt.SetActive(true);
            soundf.SetActive(false);
        }
        else
        {
            AudioListener.volume = 0;
            soundt.SetActive(false);
            soundf.SetActive(true);
        }

    }
    //level buttons
    public void ClickLevel(UIButton uibutton)
    {
        // The clicked button's name is parsed as the level number.
        GlobalScripts.GlobalInfo.levelnumber = System.Convert.ToInt32(uibutton.name);
        // A level is playable up to one past the saved count: stored 2 allows levels 1 to 3, and
        // level 4 does nothing.
        if (PlayerPrefs.GetInt("LongShotTank") + 1 >= GlobalScripts.GlobalInfo.levelnumber)
        {
            Application.LoadLevel("Loading");
        }
        ConsoliAds.Instance.hideAdmobBanner();
    }
    public void ClickMusic()
    {
        // Only the flag and icons change here.
        GlobalScripts.GlobalInfo.isMusic = !GlobalScripts.GlobalInfo.isMusic;
        if (GlobalScripts.GlobalInfo.isMusic)
        {
            musict.SetActive(true);
            musicf.SetActive(false);
        }
        else
        {
            musict.SetActive(false);
            musicf.SetActive(true);
        }
    }
    public void ClickMore()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
    }
    public void ClickRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE_ID");
    }
    public void ClickPrivacyBtn()
    {
        Application.OpenURL("http://www.tankgames.example/privacy-policy.php");
    }
}
