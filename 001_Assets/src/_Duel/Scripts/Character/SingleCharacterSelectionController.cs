/*
 * Drives a carousel for picking one character. Init copies DataManager's sorted character list
 * into a full list and an unlocked-only list. SetScrollingObject builds a large avatar in a
 * horizontal strip for each unlocked character, and a small grid tile for every character. Drags,
 * avatar clicks and the step methods all move selectedInt, an index into the unlocked list, then
 * have SnapToGrid slide the strip and refresh the name, country and stat box. SetDataReference
 * must run before SetScrollingObject and InitUI, because it creates the snapper and fills the
 * lists they read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class SingleCharacterSelectionController : MonoBehaviour, ISelection
{
	Rect groupRect = new Rect (10, 10, 300, 100);
	int previousInt;
	int selectedInt;
	/// <summary>
	/// Index restored by OnAvatarClicked when confirm is false; the step methods and
	/// OnSaveLastPicked set it.
	/// </summary>
	int lastPick;

	List<SelectedCharacter> selectedCharacterList;
	List<CharacterData> characterList;
	/// <summary>
	/// selectedInt, previousInt and lastPick all index this list, not characterList.
	/// </summary>
	List<CharacterData> unlockedCharacterList;

	bool isDataReady;

	public PlayerType SelectionType;

	public Text txtPlayerName;
	public Text txtPlayerCountry;

	GameObject scrollObject;

	RectTransform layout;
	RectTransform grid;

	UIController uiController;
	SnapToGrid snapping;
	PointerClickHandler scrollArea;

	public Action OnUpdateUI;
	public Action<PlayerType,CharacterData> OnUpdateStatBox;
	public Action<GameObject> OnAvatarPointerDown;
	public Action<GameObject> OnAvatarPointerUp;

	public int randomSeed;

	//SOUNDS
	UIAudio uiAudio;

	/// <summary>
	/// GetComponent on a failed GameObject.Find throws, so scene objects named "UIController" and
	/// "UIAudio" must exist.
	/// </summary>
	public void SetDataReference()
	{
		uiController = GameObject.Find ("UIController").GetComponent<UIController> ();
		uiAudio = GameObject.Find ("UIAudio").GetComponent<UIAudio> ();

		snapping = new SnapToGrid ();

		Init ();
	}

	/// <summary>
	/// Increased once per unlocked entry on each SetScrollingObject call.
	/// </summary>
	int unlockedCount = 0;
	/// <summary>
	/// _obj1 needs a "HoriGroup" child and a PointerClickHandler, and _obj2 needs a "Grid" child;
	/// dragging left steps forward and dragging right steps back.
	/// </summary>
	public void SetScrollingObject(GameObject _obj1, GameObject _obj2)
	{
		layout = _obj1.transform.Find("HoriGroup").GetComponent<RectTransform> ();

		scrollArea = _obj1.GetComponent<PointerClickHandler> ();
		scrollArea.OnDragtoLeft += OnSelectNext;
		scrollArea.OnDragtoRight += OnSelectPrevious;

		grid = _obj2.transform.Find ("Grid").GetComponent<RectTransform> ();

		var fullBox = Resources.Load ("Prefabs/Ui/CharacterAvatar/CharacterFullBox");
		var halfBox = Resources.Load ("Prefabs/Ui/CharacterAvatar/CharacterHalfBox");
		var lockedBox = Resources.Load ("Prefabs/Ui/CharacterAvatar/LockedIcon");

		// Unlocked characters get a strip box plus a tile that raises avatar events; locked ones
		// get only a tile with a lock icon child and no pointer callbacks.
		foreach(var o in characterList)
		{
			if (o.IsUnlocked) {
				unlockedCount++;

				var new1 = Instantiate(fullBox) as GameObject;
				new1.name = o.ID+"_Full(Clone)";
				new1.transform.SetParent (layout);
				new1.GetComponent<Image>().sprite = o.avatar;


				var new2 = Instantiate(halfBox) as GameObject;
				new2.name = o.ID+"_Half(Clone)";
				new2.transform.SetParent (grid);
				new2.GetComponent<Image>().sprite = o.squareAvatar;
				// Tiles are drawn at alpha 150 of 255.
				new2.GetComponent<Image>().color = new Color32(255,255,255,150);

				// new2 is declared fresh each iteration, so each handler reports its own tile.
				new2.GetComponent<PointerClickHandler>().OnPointerDownCallback += delegate {
					if(OnAvatarPointerDown != null)
						OnAvatarPointerDown(new2);
				};
				
				new2.GetComponent<PointerClickHandler>().OnPointerUpCallback += delegate {
					if(OnAvatarPointerUp != null)
						OnAvatarPointerUp(new2);
				};
			}else{
				var new2 = Instantiate(halfBox) as GameObject;
				new2.name = o.ID+"_Half(Clone)";
				new2.transform.SetParent (grid);
				new2.GetComponent<Image>().sprite = o.squareAvatar;
				new2.GetComponent<Image>().color = new Color32(255,255,255,150);

				var new3 = Instantiate(lockedBox) as GameObject;
				new3.transform.SetParent (new2.transform);
			}
		}

		// The strip is stretched on x by the number of unlocked characters, matching one strip box
		// per unlocked entry.
		layout.localScale = new Vector3 (unlockedCharacterList.Count, 1, 1);

		grid.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, grid.rect.width * 2);
		// Height is multiplied by the row count for two tiles per row, with integer division
		// rounding up: 7 characters give (7+1)/2 = 4 rows, 8 give 4.
		grid.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, grid.rect.height * ((characterList.Count + 1) / 2));

		snapping.AssignValue (unlockedCharacterList.Count, layout.rect.width, (int)(layout.rect.width / 2));
	}

	/// <summary>
	/// Reads the flag of the current entry; Init put only entries with IsUnlocked set into this
	/// list.
	/// </summary>
	public bool OnCheckDataAvailability()
	{
		return unlockedCharacterList [selectedInt].IsUnlocked ? true : false;
	}

	public void Init()
	{
		characterList = new List<CharacterData> ();
		unlockedCharacterList = new List<CharacterData>();

		// Both lists keep DataManager's order, so unlocked index i matches the i-th strip box.
		foreach(var c in DataManager.Instance.GetIDUnlockedSortedCharacterDataList())
		{
			if(c.IsUnlocked)
				unlockedCharacterList.Add(c);
			characterList.Add(c);
		}
	}

	public void OnSubmitSelection()
	{
		var temp = new SelectedCharacter ();
		
		temp.id = unlockedCharacterList[selectedInt].ID;
		temp.playerType = SelectionType;

		// Counts the pick under an event name built from the character's full name.
		AnalyticController.LogCountEvent ("Selection_" + unlockedCharacterList [selectedInt].FullName, 1);


		DataManager.Instance.OnSaveSelectedCharacter (temp);
	}

	/// <summary>
	/// The pan sound plays even when already at index 0; the method then stops without wrapping.
	/// </summary>
	public void OnSelectPrevious()
	{
		uiAudio.OnCameraPan ();

		if(selectedInt == 0)
			return;

		previousInt = selectedInt;
		selectedInt = OnSelectNext (selectedInt, unlockedCharacterList.Count, -1);
		lastPick = selectedInt;

		snapping.StartSnapping (previousInt, selectedInt, layout.gameObject, -1, "x");
		UpdateUI ();
	}

	public void OnSelectNext()
	{
		uiAudio.OnCameraPan ();

		// Clamps at the last index: with 4 unlocked characters, index 3 stays put.
		if (selectedInt == unlockedCharacterList.Count - 1)
			return;

		previousInt = selectedInt;
		selectedInt = OnSelectNext (selectedInt, unlockedCharacterList.Count, 1);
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
	/// When confirm is false, _id is replaced by the ID at lastPick. An unmatched ID leaves
	/// selectedInt unchanged but still snaps and refreshes, and with duplicate IDs the last match
	/// wins.
	/// </summary>
	public void OnAvatarClicked(int _id, bool _comfirm)
	{
		uiAudio.OnButtonClicked ();

		if (!_comfirm)
			_id = unlockedCharacterList [lastPick].ID;

		for(int i=0; i < unlockedCharacterList.Count;++i)
		{
			if(unlockedCharacterList[i].ID == _id)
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
	/// Needs at least one unlocked character. Random.Range with int bounds excludes the maximum,
	/// giving an index in [0, count). The strip starts at index 0, so it snaps only when the random
	/// pick differs.
	/// </summary>
	public void InitUI(Text _playerName, Text _playerCountry)
	{
		txtPlayerName = _playerName;
		txtPlayerCountry = _playerCountry;

		previousInt = 0;
		selectedInt = UnityEngine.Random.Range(0, unlockedCharacterList.Count);

		if(selectedInt != previousInt)
			snapping.StartSnapping (previousInt, selectedInt, layout.gameObject, -1, "x");

		UpdateUI (true);
	}

	/// <summary>
	/// Passing true skips OnUpdateUI, as InitUI does. The text lookups use the keys
	/// FullName+"_Full" and the country enum name.
	/// </summary>
	public void UpdateUI(bool _isInit = false)
	{
		if (!_isInit) {
			if(OnUpdateUI != null)
				OnUpdateUI();
		}

		if (OnUpdateStatBox != null)
			OnUpdateStatBox(SelectionType,unlockedCharacterList[selectedInt]);

		txtPlayerName.text = LanguageManager.Instance.GetText(unlockedCharacterList[selectedInt].FullName+"_Full");
		txtPlayerCountry.text = LanguageManager.Instance.GetText(unlockedCharacterList[selectedInt].Country.ToString());
	}

	public CharacterData GetCurrentSelectedData()
	{
		return unlockedCharacterList [selectedInt];
	}

	/// <summary>
	/// Steps by one with wrap-around. With max 5, index 4 and sign 1 goes to 5 and wraps to 0;
	/// index 0 with sign -1 goes to -1 and wraps to 4. Any other sign logs and returns 0.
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

	void OnGUI()
	{
	}
}
