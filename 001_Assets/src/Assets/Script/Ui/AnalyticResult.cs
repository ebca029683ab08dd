/*
 * Builds the analytics results screen at start-up by stacking one prefab row per entry under a
 * scroll container. A header and the count totals come first, then a header and the session
 * averages, both taken from AnalyticController, and each row's Title and Result text children get
 * the key and the value.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AnalyticResult : MonoBehaviour {

	Dictionary<string,string> logList;
	float startY = 700;
	float offsetY = -40;  

	float startX;
	GameObject dataTab;
	GameObject root;
	GameObject tempItem;
	Text txtTitle, txtResult;

	void Awake() {
	}

	// Use this for initialization
	void Start() {
		// Rows are placed from near the top of the screen downward, 40 units apart; for example,
		// an 800-high screen puts the first header at 755 and the first count row at 715.
		startY = Screen.height - 5;
		startX = Screen.width / 2;
		
		dataTab = Resources.Load ("Prefabs/Ui/Analytic/Item") as GameObject;

		// Every row is parented to this object, so it must exist in the scene.
		root = GameObject.Find ("Canvas/ScrollArea/ScrollItem");

		startY = startY + (offsetY);		
		
		tempItem = Instantiate ( dataTab, new Vector3(startX, startY, 0), Quaternion.identity) as GameObject;  
		tempItem.transform.parent = root.transform;

		txtTitle = tempItem.transform.FindChild ("Title").GetComponent (typeof(Text)) as Text;
		txtResult = tempItem.transform.FindChild ("Result").GetComponent (typeof(Text)) as Text;

		txtTitle.text = "Count Title";
		txtResult.text = "Total";

		startY = startY + (offsetY);
		logList = new Dictionary<string, string> ();
		logList = AnalyticController.GetCountResultLog ();
		foreach (KeyValuePair<string, string> count in logList) {
				
			tempItem = Instantiate (dataTab, new Vector3 (startX, startY, 0), Quaternion.identity) as GameObject;
			tempItem.transform.parent = root.transform;

			txtTitle = tempItem.transform.FindChild ("Title").GetComponent (typeof(Text)) as Text;
			txtResult = tempItem.transform.FindChild ("Result").GetComponent (typeof(Text)) as Text;

			txtTitle.text = count.Key;
			txtResult.text = count.Value;

			startY = startY + (offsetY);
		}
		// This extra step leaves a row-sized gap before the session header; with two count rows on
		// an 800-high screen, that header lands at 595.
		startY = startY + (offsetY);

		tempItem = Instantiate (dataTab, new Vector3 (startX, startY, 0), Quaternion.identity) as GameObject;
		tempItem.transform.parent = root.transform;


		txtTitle = tempItem.transform.FindChild ("Title").GetComponent (typeof(Text)) as Text;
		txtResult = tempItem.transform.FindChild ("Result").GetComponent (typeof(Text)) as Text;

		txtTitle.text = "Session";
		txtResult.text = "Average";

		startY = startY + (offsetY);
		logList = new Dictionary<string, string>();
		logList = AnalyticController.GetSessionResultLog ();
		foreach (KeyValuePair<string, string> count in logList) {
			
			tempItem = Instantiate ( dataTab, new Vector3(startX, startY, 0), Quaternion.identity) as GameObject; 
			tempItem.transform.parent = root.transform;

			txtTitle = tempItem.transform.FindChild ("Title").GetComponent (typeof(Text)) as Text;
			txtResult = tempItem.transform.FindChild ("Result").GetComponent (typeof(Text)) as Text;

			txtTitle.text = count.Key;
			txtResult.text = count.Value;

			startY = startY + (offsetY);
		}
	}

	public void DeleteAllPreferences() {
		// Erases every PlayerPrefs entry, analytics included, while the static lists in
		// AnalyticController keep their current contents.
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.Save ();
	}

	public void GoToMenu() {
		// Loads the MainMenu scene.
		Application.LoadLevel ("MainMenu");
	}
}
