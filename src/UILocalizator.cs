using UnityEngine;
using System.Collections.Generic;

public class UILocalizator : MonoBehaviour {

	private static Dictionary INSTANCE;

	/// <summary>
	/// Built on first use from the saved language, or "ENG" if none is saved.
	/// </summary>
	public static Dictionary DICTIONARY {
		get {
			if (INSTANCE == null) {
				string langCode = LoadLang();
				CreateInstance(langCode);
			}
			return INSTANCE;
		}
	}
	
	void Start () {
		TranslateUI();
	}

	/// <summary>
	/// The instance must be replaced before TranslateUI, which reads it. An unknown code is not
	/// saved, since the next start could not create a dictionary from it.
	/// </summary>
	public void OnSwitchLangClicked(string lang) {
		Dictionary current = INSTANCE;
		CreateInstance(lang);
		if (INSTANCE == current) {
			return;
		}
		SaveLang(lang);
		TranslateUI();
	}

	/// <summary>
	/// An unknown code leaves the current instance unchanged, or null if none exists yet.
	/// </summary>
	public static void CreateInstance(string lang) {
		
		switch (lang) {
		case "ENG":
			INSTANCE = new ENG();
			break;
			
		case "BRA":
			INSTANCE = new BRA();
			break;
			
		case "RUS":
			INSTANCE = new RUS();
			break;
			
		case "GER":
			INSTANCE = new GER();
			break;
			
		case "IND":
			INSTANCE = new IND();
			break;

		case "ESP":
			INSTANCE = new ESP();
			break;
		}
	}

	private void TranslateUI() {
		// Only active TextTranslator objects are found. Inactive ones keep their old text until
		// they are translated again.
		TextTranslator[] texts = GameObject.FindObjectsOfType<TextTranslator>();
		for (int i = 0; i < texts.Length; i++) {
			texts[i].Translate(DICTIONARY);
		}
	}

	private void SaveLang(string lang) {
		PlayerPrefs.SetString("setting_lang", lang);
		PlayerPrefs.Save();
	}
	
	private static string LoadLang() {
		return PlayerPrefs.GetString("setting_lang", "ENG");  
	}
}
