/*
 * Keeps itself alive across scene loads and requests ads through AdController. ShowLeadBolt loads
 * an audio ad using AppAudio, then a display ad using AppAD.
 */
using UnityEngine;

public class LeadBoltManager : MonoBehaviour {

	public string AppFireWorks;
	public string AppAD;
	public string AppAudio;
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
	}
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void ShowLeadBolt()
	{
		AdController.initAdWithSectionId(AppAudio,AdController.TYPE_AUDIO);
		AdController.loadAudioAd();
		loadDisplayAd();
	}
	
	void onModuleFailedEvent()
	{
		loadDisplayAd();
		
	}
	
	private void loadDisplayAd() {
		AdController.initAdWithSectionId (AppAD,AdController.TYPE_DISPLAY);
		AdController.loadAd ();
	}
}
