/*
 * Drives the main menu from two saved flags, MusicOn and SoundOn. On start it reads each flag,
 * writes it back, and shows ON or OFF. Music also switches the MenuAudio object. Each button
 * handler flips its flag and saves at once. The play handler starts an activity indicator and then
 * loads scene 1. Escape quits.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class menu : MonoBehaviour {
	public Text soundText;
	public Text musicText;
	public GameObject MenuAudio;

	void  Start () {
		// Only an exact "False" takes the OFF branch; a missing key defaults to "True". Writing
		// the value back means the key exists before the toggle handlers read it without a
		// default.
		if (PlayerPrefs.GetString ("MusicOn", "True") == "False") {
			musicText.text = "OFF";
			MenuAudio.SetActive(false);
			PlayerPrefs.SetString("MusicOn", "False");
			PlayerPrefs.Save();
			
		} else  {
			musicText.text = "ON";
			MenuAudio.SetActive (true);
			PlayerPrefs.SetString("MusicOn", "True");
			PlayerPrefs.Save();
		}
		
		if (PlayerPrefs.GetString ("SoundOn", "True") == "False") {
			
			soundText.text = "OFF";
			PlayerPrefs.SetString("SoundOn", "False");
			PlayerPrefs.Save();
			
			
		} else  {
			soundText.text = "ON";
			PlayerPrefs.SetString("SoundOn", "True");
			PlayerPrefs.Save();
			
		}

	}
	
	void  Update () {
		if (Input.GetKeyDown(KeyCode.Escape))  
			Application.Quit();
	}
	
	
		public void  PlayBtnScript () {
		
		// StartCoroutine runs Load up to its first yield right away, so the activity indicator is
		// started before LoadLevel is called.
		StartCoroutine(Load());
		Application.LoadLevel(1);
		AdManager.showAdMobAd();
		
	}
		public void  rateBtnScript () {
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.sniper.shooter");
		}
		
		public void  moreBtnScript () {
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Game+Studio");
		}
		
		public void  soundBtnScript () {
			// Start has already stored this key, so the comparison sees either True or False.
			if (PlayerPrefs.GetString ("SoundOn") == "True") {
			soundText.text = "OFF";
			PlayerPrefs.SetString("SoundOn", "False");
			PlayerPrefs.Save();
			
		} else  {
			soundText.text = "ON";
			PlayerPrefs.SetString("SoundOn", "True");
			PlayerPrefs.Save();
			AdManager.showAdMobAd();
		}
	}
		public void  musicBtnScript () {
			if (PlayerPrefs.GetString ("MusicOn") == "True") {
				musicText.text = "OFF";
				MenuAudio.SetActive(false);
				PlayerPrefs.SetString("MusicOn", "False");
				PlayerPrefs.Save();
				
			} else  {
				musicText.text = "ON";
				MenuAudio.SetActive (true);
				PlayerPrefs.SetString("MusicOn", "True");
				PlayerPrefs.Save();
			}
		}

		public IEnumerator Load () {
			
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
		
		yield return new WaitForSeconds(0);

	}
}
