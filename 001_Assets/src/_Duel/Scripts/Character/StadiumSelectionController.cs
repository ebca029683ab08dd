/*
 * Runs the same carousel pattern for stadiums. Init splits DataManager's list into all stadiums
 * and unlocked stadiums. SetScrollingObject fills the strip with a big picture per unlocked
 * stadium and, when a second object is given, adds a grid box for every stadium. Step, drag and
 * click handlers move selectedInt within the unlocked list, snap the strip and refresh the country
 * and name texts. SetDataReference must run first, and InitUI must run before any UpdateUI because
 * it supplies the Text fields. InitUI keeps the current index, 0 at start, rather than choosing
 * one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class StadiumSelectionController : MonoBehaviour, ISelection
{

	int previousInt;
	int selectedInt;
	int lastPick;

	List<StadiumData> stadiumList;
	List<StadiumData> unlockedStadiumList;

	bool isDataReady;

	Text stadiumCountry;
	Text stadiumName;

	UIController uiController;

	public Action OnUpdateUI;
	public Action<GameObject> OnAvatarPointerDown;
	public Action<GameObject> OnAvatarPointerUp;

	SnapToGrid snapping;
	PointerClickHandler scrollArea;

	RectTransform layout;
	RectTransform grid;


	//SOUNDS
	UIAudio uiAudio;

	/// <summary>
	/// The snapper and lists exist before the UIAudio lookup, which throws if no "UIAudio" object
	/// is found.
	/// </summary>
	public void SetDataReference()
	{
		snapping = new SnapToGrid ();

		Init ();

		uiAudio = GameObject.Find ("UIAudio").GetComponent<UIAudio> ();
	}

	/// <summary>
	/// Builds the strip only; grid stays null, so grid sizing is skipped.
	/// </summary>
	public void SetScrollingObject(GameObject _obj1)
	{
		SetScrollingObject (_obj1, null);
	}

	public void SetScrollingObject(GameObject _obj1, GameObject _obj2)
	{
		layout = _obj1.transform.Find ("HoriGroup").GetComponent<RectTransform> ();
		scrollArea = _obj1.GetComponent<PointerClickHandler> ();
		scrollArea.OnDragtoLeft += OnSelectNext;
		scrollArea.OnDragtoRight += OnSelectPrevious;

		var StadiumBigBox = Resources.Load ("Prefabs/Ui/Stadium/StadiumBig");
		var StadiumBox = Resources.Load ("Prefabs/Ui/Stadium/StadiumBox");
		var lockedBox = Resources.Load ("Prefabs/Ui/Stadium/LockedIcon");

		if (_obj2 != null) 
		  grid = _obj2.transform.Find ("Grid").GetComponent<RectTransform> ();


		// Each unlocked stadium adds a big strip picture. With a grid, every stadium also gets a
		// box showing its picture and the localized StadiumCountry+"_Stadium" text.
		foreach (var stadiumBase in stadiumList) {
			if (stadiumBase.IsUnlocked) {
				var new1 = Instantiate(StadiumBigBox) as GameObject;
				new1.transform.SetParent(layout);
				new1.name = stadiumBase.StadiumID+"_stadium(Clone)";
				new1.GetComponent<Image> ().sprite = stadiumBase.StadiumPicture; 
			}

			if (_obj2 != null) 
			{
				var stadiumObj = Instantiate(StadiumBox) as GameObject;
				stadiumObj.transform.SetParent(grid);
				stadiumObj.name = stadiumBase.StadiumID+"_stadiumBox(Clone)";
				stadiumObj.transform.Find("ImgStadiumImage").GetComponent<Image>().sprite = stadiumBase.StadiumPicture;
				stadiumObj.transform.Find("TxtStadiumName").GetComponent<Text>().text = LanguageManager.Instance.GetText(stadiumBase.StadiumCountry.ToString()+"_Stadium") ;
				
				// Locked boxes get a lock icon; only unlocked boxes raise avatar pointer events.
				if(!stadiumBase.IsUnlocked)
				{
					var lockedIcon = Instantiate(lockedBox) as GameObject;
					// Passing false keeps the icon's local position and scale relative to the box.
					lockedIcon.transform.SetParent(stadiumObj.transform,false);
				}
				else{
					stadiumObj.GetComponent<PointerClickHandler>().OnPointerDownCallback += delegate {
						if(OnAvatarPointerDown != null)
							OnAvatarPointerDown(stadiumObj);
					};
					stadiumObj.GetComponent<PointerClickHandler>().OnPointerUpCallback += delegate {
						if(OnAvatarPointerUp != null)
							OnAvatarPointerUp(stadiumObj);
					};
				}
			}
		}

		// Stretches the strip on x by the unlocked count, one big picture per unlocked stadium.
		layout.localScale = new Vector3 (unlockedStadiumList.Count, 1, 1);

		if (grid != null) 
		{
			grid.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, grid.rect.width);
			// Integer division sets the row factor: 10 stadiums give 10/4 = 2, so the height
			// becomes twice the current height plus 15.
			grid.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical,grid.rect.height*(stadiumList.Count/4)+15);
		}

		// Gives the snapper the item count, the strip width and half that width.
		snapping.AssignValue (unlockedStadiumList.Count, layout.rect.width, (int)(layout.rect.width / 2));
	}

	public bool OnCheckDataAvailability()
	{
		return unlockedStadiumList [selectedInt].IsUnlocked ? true : false;
	}

	public void Init()
	{
		stadiumList = new List<StadiumData> ();
		unlockedStadiumList = new List<StadiumData> ();
		// Order is kept, so unlocked index i matches the i-th strip picture.
		foreach(var stadiumBase in DataManager.Instance.GetIDUnlockedSortedStadiumDataList())
		{
			stadiumList.Add(stadiumBase);
			if(stadiumBase.IsUnlocked)
				unlockedStadiumList.Add(stadiumBase);
		}
	}

	public void OnSubmitSelection()
	{
		// Only the chosen ID is stored in DataManager.
		DataManager.Instance.StadiumID = unlockedStadiumList [selectedInt].StadiumID;
	}
	
	/// <summary>
	/// Stops at index 0 without wrapping; the sound still plays.
	/// </summary>
	public void OnSelectPrevious ()
	{
		uiAudio.OnCameraPan ();

		if (selectedInt == 0)
			return;

		previousInt = selectedInt;
		selectedInt = OnSelectNext (selectedInt, unlockedStadiumList.Count, -1);
		lastPick = selectedInt;

		snapping.StartSnapping (previousInt, selectedInt, layout.gameObject, -1, "x");
		UpdateUI ();
	}
	
	public void OnSelectNext ()
	{
		uiAudio.OnCameraPan ();

		// Stops at the last unlocked index.
		if (selectedInt == unlockedStadiumList.Count - 1)
			return;

		previousInt = selectedInt;
		selectedInt = OnSelectNext (selectedInt, unlockedStadiumList.Count, 1);
		lastPick = selectedInt;

		snapping.StartSnapping (previousInt, selectedInt, layout.gameObject, -1, "x");
		UpdateUI ();
	}

	public void OnAvatarClicked(int _id)
	{
		uiAudio.OnButtonClicked ();
		OnAvatarClicked (_id, true);
	}

	/// <summary>
	/// When confirm is false, the ID at lastPick replaces _id. An unmatched ID leaves the selection
	/// unchanged, but the method still snaps and refreshes.
	/// </summary>
	public void OnAvatarClicked(int _id, bool _comfirm)
	{
		uiAudio.OnButtonClicked ();
		if (!_comfirm)
			_id = unlockedStadiumList [lastPick].StadiumID;

		for(int i=0; i < unlockedStadiumList.Count;++i)
		{
			if(unlockedStadiumList[i].StadiumID == _id)
			{
				previousInt = selectedInt;
				selectedInt = i;
			}
		}
		snapping.StartSnapping (previousInt, selectedInt, layout.gameObject, -1, "x");
		UpdateUI ();
	}

	
	public void OnSaveLastPicked()
	{
		lastPick = selectedInt;
	}
	
	/// <summary>
	/// Uses selectedInt as it stands and neither snaps nor fires OnUpdateUI.
	/// </summary>
	public void InitUI(Text _StadiumCountry, Text _StadiumName)
	{
		stadiumCountry = _StadiumCountry;
		stadiumName = _StadiumName;

		stadiumCountry.text = LanguageManager.Instance.GetText(unlockedStadiumList [selectedInt].StadiumCountry.ToString());
		stadiumName.text = LanguageManager.Instance.GetText(unlockedStadiumList [selectedInt].StadiumCountry.ToString()+"_Stadium");
	}
	
	/// <summary>
	/// The displayed name ends up as the localized StadiumCountry+"_Stadium" text, which overwrites
	/// the raw StadiumName.
	/// </summary>
	public void UpdateUI()
	{
		if(OnUpdateUI != null)
			OnUpdateUI();

		stadiumCountry.text = LanguageManager.Instance.GetText(unlockedStadiumList[selectedInt].StadiumCountry.ToString());
		stadiumName.text = unlockedStadiumList [selectedInt].StadiumName;
	
		stadiumName.text = LanguageManager.Instance.GetText(unlockedStadiumList[selectedInt].StadiumCountry.ToString()+"_Stadium");
	}

	/// <summary>
	/// Returns a 1-based position: index 0 gives 1.
	/// </summary>
	public int GetCurrentSelected()
	{
		return selectedInt +1;
	}

	public int GetStadiumId()
	{
		return unlockedStadiumList [selectedInt].StadiumID;
	}

	/// <summary>
	/// Steps by one with wrap-around. Max 4 at index 3 moves forward to 0, and index 0 moves back
	/// to 3. Any other sign logs and returns 0.
	/// </summary>
	public int OnSelectNext(int _selected, int _max, int _sign = 1)
	{
		if (_sign != 1 && _sign != -1)
		{
			Debug.Log("SelectionController : Please enter appropriate sign number (1 or -1) !!!");
			return 0;
		}
		_selected += (1 * _sign);
		if (_selected < 0)
			_selected = (_max - 1);
		if (_selected >= _max)
			_selected = 0;
		
		return _selected;
	}
}
