/*
 * Syncs a language popup with Language.curLang on start and reloads the language when another
 * entry is picked.
 */
using UnityEngine;

public class SwitchLanguage : MonoBehaviour {

	// Use this for initialization
	void Start () {
		UIPopupList list = this.GetComponent<UIPopupList>();
		
		// An unknown code leaves the popup's selection as it is.
		if(Language.curLang == "en") {
			list.selection = "English";
		}
		else if(Language.curLang == "jap") {
			list.selection = "Japan";
		}
		else if(Language.curLang == "kor") {
			list.selection = "Korea";
		}
		else if(Language.curLang == "po") {
			list.selection = "Português";
		}
		
		list.onSelectionChange = OnSelected;
		list.eventReceiver = this.gameObject;
	}
	
	void OnSelected(string language) {
		// убираем Возврат каретки
		language = language.Replace("\r", "");

		// Nothing is loaded unless a Localization instance exists.
		if(Localization.instance != null) {
			Debug.Log(language);
			if(language == "English") Language.doLoad("en");
			else if(language == "Japan")Language.doLoad("jap");
			else if(language == "Korea")Language.doLoad("kor");
			else if(language == "Português") Language.doLoad("po");
			else {
				// Any unmatched label, including Russian, loads "ru", and the label becomes
				// "Russian".
				Language.doLoad("ru");
				language = "Russian";
			}
			Localization.instance.currentLanguage = language;
		}
	}
}
