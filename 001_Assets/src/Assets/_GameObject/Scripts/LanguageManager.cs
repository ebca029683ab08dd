/*
 * Lazily creates a persistent LanguageManager and loads one language's key/value pairs from an XML
 * resource into the static wordList, which GetText searches. The Instance getter builds a new
 * GameObject, whose Awake runs during AddComponent, keeps it across scenes and loads English.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageManager : MonoBehaviour
{

	static LanguageManager instance;

	public static LanguageManager Instance {

		get {

			if (instance == null) {

				GameObject Loader=new GameObject("~LanguageManager");

				Loader.AddComponent<LanguageManager>();

				instance=Loader.GetComponent<LanguageManager>();


			}

			return instance;

		}

		private set {
		
		}

	}


	void Awake(){

		if (instance != null) {

			Destroy (gameObject);

			return;
		
		}

		DontDestroyOnLoad (gameObject);

		InitWordList ();

	}

	public static List<LanguageData> wordList;

	public void InitWordList(){

		if (wordList == null) {

			wordList = new List<LanguageData> ();

		}

		LoadWordList (LanguageType.EN);

	}


	public void LoadWordList(LanguageType _type=LanguageType.EN){

		string url="XML/lang";

		// Both languages read the same resource; the entry is chosen by matching languageID to the
		// enum name, e.g. "EN". The last match wins, and with none the cleared list stays empty.
		switch(_type){

		case LanguageType.EN:
			url="XML/lang";
			break;

		case LanguageType.CN:
			url="XML/lang";
			break;

		}

		LanguageContainer _data= XMLController.LoadByResources<LanguageContainer> (url);

		if (wordList.Count > 0) {

			wordList.Clear ();

		}

		for (int i = 0; i < _data.languageList.Count; i++) {

			if (_data.languageList [i].languageID == _type.ToString ()) {

				wordList = _data.languageList [i].wordList;

			}

		}

		if (wordList.Count > 0) {

			Debug.Log ("Load Word List Successful!");

		} else {
		
			Debug.Log ("Unidentified data in the xml with type "+_type.ToString());

		}

	}


	public string GetText(string _id){


		// Linear search returning the first matching key's value, or null when the id is missing.
		for (int i = 0; i < wordList.Count; i++) {

			if (wordList [i].Key == _id) {

				return wordList [i].Value;

			}

		}

		return null;

	}


}
