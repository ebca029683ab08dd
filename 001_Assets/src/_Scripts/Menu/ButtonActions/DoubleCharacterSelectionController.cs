/*
 * Builds a swipeable carousel of the countries whose character pair is unlocked, plus a grid of
 * every country, and saves both characters of the chosen country. SetDataReference must run first:
 * it finds the UI objects, creates the snapper and calls Init, which groups characters by country
 * and works out which countries are unlocked. SetScrollingObject then reorders countryList so
 * unlocked countries come first and builds the avatar boxes. InitUI sets the text targets and does
 * the first refresh. Throughout, selectedInt indexes unlockedCountryList, while grid positions are
 * 1-based indexes into the reordered countryList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is the controller for double character selection screen.
/// </summary>
public class DoubleCharacterSelectionController : MonoBehaviour, ISelection
{
    /// <summary>
    /// Maps each country to its characters in data order; the code reads elements 0 and 1 of these
    /// lists, so every country needs at least two characters or indexing throws.
    /// </summary>
    [SerializeField]
    Dictionary<Country, List<CharacterData>> selectedCountry = null;
    Dictionary<Country, List<Sprite>> loadedSprite = null;

    /// <summary>
    /// previousInt is the index before the latest move and is handed to the snapper, and lastPick
    /// is the index restored when OnAvatarClicked runs without confirmation.
    /// </summary>
    int previousInt = 0, selectedInt = 0, lastPick = 0;
    List<CharacterData> characterList = null;
    List<Country> countryList = null;
    /// <summary>
    /// Holds the countries whose first two characters are both unlocked, in enum order; it also
    /// forms the head of countryList once SetScrollingObject has run.
    /// </summary>
    List<Country> unlockedCountryList = null;

    bool isDataReady;

    /// <summary>
    /// This value changes while OnSubmitSelection runs and is reset to PLAYER or AI at its end.
    /// </summary>
    public PlayerType SelectionType;
    public Text txtPlayerName;
    public Text txtPlayerCountry;

    GameObject scrollObject = null;

    RectTransform layout = null;
    RectTransform grid = null;

    UIController uiController = null;
    PointerClickHandler scrollArea = null;
    SnapToGrid snapping = null;

    /// <summary>
    /// The on update UI.
    /// </summary>
    public Action OnUpdateUI;
    /// <summary>
    /// The on update stat box.
    /// </summary>
    public Action<PlayerType, CharacterData, CharacterData> OnUpdateStatBox;
    /// <summary>
    /// The on avatar pointer down.
    /// </summary>
    public Action<GameObject> OnAvatarPointerDown;
    /// <summary>
    /// The on avatar pointer up.
    /// </summary>
    public Action<GameObject> OnAvatarPointerUp;

    UIAudio uiAudio;
    public int randomSeed;

	/// <summary>
	/// Sets the data reference.
	/// </summary>
	public void SetDataReference()
	{
        uiController = GameObject.Find("UIController").GetComponent<UIController>();
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
        // SetScrollingObject uses snapping, countryList and unlockedCountryList, so this method
        // must be called before it.
        snapping = new SnapToGrid();
        Init();
    }

    /// <summary>
    /// Sets the scrolling object.
    /// </summary>
    /// <param name="_obj1">Object1.</param>
    /// <param name="_obj2">Object2.</param>
    public void SetScrollingObject(GameObject _obj1, GameObject _obj2)
    {
        layout = _obj1.transform.Find("HoriGroup").GetComponent<RectTransform>();
        scrollArea = _obj1.GetComponent<PointerClickHandler>();

        // Dragging left moves to the next pair and dragging right moves to the previous one.
        scrollArea.OnDragtoLeft += OnSelectNext;
        scrollArea.OnDragtoRight += OnSelectPrevious;

        grid = _obj2.transform.Find("Grid").GetComponent<RectTransform>();

        UnityEngine.Object objFull = Resources.Load("Prefabs/Ui/CharacterAvatar/CharacterFullBox");
        UnityEngine.Object objHalf = Resources.Load("Prefabs/Ui/CharacterAvatar/CharacterHalfBox");
        UnityEngine.Object objLock = Resources.Load("Prefabs/Ui/CharacterAvatar/LockedIcon");

        // Split into locked and unlocked
        List<Country> prelockedList = new List<Country>(countryList);
        // Removes the unlocked countries, then prepends them. With enum order A,B,C,D and B and D
        // unlocked, the list becomes B,D,A,C.
        for (int i = 0; i < prelockedList.Count; i++)
        {
            if (unlockedCountryList.Contains(prelockedList[i]))
            {
                countryList.Remove(prelockedList[i]);
            }
        }
        List<Country> finalList = new List<Country>(unlockedCountryList);
        finalList.AddRange(countryList);
        countryList = new List<Country>(finalList);
        // The 1-based counter in the box names matches the 1-based ids that OnAvatarClicked and
        // GetCurrentSelected use.
        int localCounter = 1;

        //Fullbox (backbround)
        for (int i = 0; i < countryList.Count; i++)
        {
            // Only unlocked countries get a full box, and they come first, so the layout's child i
            // shows unlockedCountryList[i].
            if (unlockedCountryList.Contains(countryList[i]))
            {
                GameObject objFullBox = Instantiate(objFull) as GameObject;
                objFullBox.name = localCounter + "_Full(Clone)";
                objFullBox.transform.SetParent(layout);
                objFullBox.GetComponent<Image>().sprite = selectedCountry[countryList[i]][0].doubleAvatar;
            }

            GameObject objHalfBox = Instantiate(objHalf) as GameObject;
            objHalfBox.name = localCounter + "_Half(Clone)";
            objHalfBox.transform.SetParent(grid);
            objHalfBox.GetComponent<Image>().sprite = selectedCountry[countryList[i]][0].doubleSquareAvatar;

            // Locked grid boxes get no pointer callbacks, only a lock icon child, so they never
            // raise OnAvatarPointerDown or OnAvatarPointerUp.
            if (unlockedCountryList.Contains(countryList[i]))
            {
                // Register event if unlock
                objHalfBox.GetComponent<PointerClickHandler>().OnPointerDownCallback += () =>
                {
                    if (OnAvatarPointerDown != null)
                        OnAvatarPointerDown(objHalfBox);
                };
                objHalfBox.GetComponent<PointerClickHandler>().OnPointerUpCallback += () =>
                {
                    if (OnAvatarPointerUp != null)
                        OnAvatarPointerUp(objHalfBox);
                };
            }
            else
            {
                // Lock
                GameObject objHalfBoxLock = Instantiate(objLock) as GameObject;
                objHalfBoxLock.transform.SetParent(objHalfBox.transform);
            }

            localCounter += 1;
        }

        // Stretches the layout by the number of unlocked pairs so there is one full box width per
        // pair.
        layout.localScale = new Vector3(unlockedCountryList.Count, 1, 1);
        grid.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, grid.rect.width * 2);
        // Integer division rounds the row count up for two columns: 7 countries give (7+1)/2 = 4
        // rows. Both sizes multiply the current rect, so a second call would grow the grid again.
        grid.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, grid.rect.height * ((countryList.Count + 1) / 2));

        snapping.AssignValue(unlockedCountryList.Count, layout.rect.width, (int)(layout.rect.width / 2));
    }
    /// <summary>
    /// Checks the data availability.
    /// </summary>
    /// <returns>Always <c>true</c>.</returns>
    public bool OnCheckDataAvailability()
	{
		return true;
	}

    /// <summary>
    /// Init this instance.
    /// </summary>
    public void Init()
    {
        characterList = new List<CharacterData>();

        foreach( CharacterData character in DataManager.Instance.GetCharacterDataList())
        {
            characterList.Add(character);
        }

        // Each enum value except NONE becomes a country, in declaration order.
        Country[] countryArray = (Country[])System.Enum.GetValues(typeof(Country));

        countryList = new List<Country>(countryArray);

        countryList.Remove(Country.NONE);

        unlockedCountryList = new List<Country>();

        selectedCountry = new Dictionary<Country, List<CharacterData>>(16);

        for (int i = 0; i < countryList.Count; i++)
        {
            if (!selectedCountry.ContainsKey(countryList[i]))
                selectedCountry.Add(countryList[i], new List<CharacterData>(2));

            // Characters are appended in the order the data manager lists them, and that order
            // decides which one is element 0 and which is element 1.
            foreach (CharacterData character in characterList)
            {
                if (character.Country == countryList[i])
                {
                    selectedCountry[countryList[i]].Add(character);
                }
            }
        }

        foreach (Country country in countryList)
        {
            // Element 1 is read only when element 0 is unlocked, because && stops early.
            if (selectedCountry[country][0].IsUnlocked && selectedCountry[country][1].IsUnlocked)
            {
                unlockedCountryList.Add(country);
            }

        }
    }

    /// <summary>
    /// Raises the submit selection event.
    /// </summary>
    public void OnSubmitSelection()
	{
        SelectedCharacter tmpCharacter;

        tmpCharacter = new SelectedCharacter();

        // Saves each character of the pair under its own player type. Starting from PLAYER, the
        // first is saved as PLAYER and the second as COPLAYER; starting from AI, they are saved as
        // AI and COAI.
        foreach (CharacterData selectedType in selectedCountry[unlockedCountryList[selectedInt]])
        {
            tmpCharacter.id = selectedType.ID;
            tmpCharacter.playerType = SelectionType;
            DataManager.Instance.OnSaveSelectedCharacter(tmpCharacter);
            SelectionType = (SelectionType == PlayerType.PLAYER || SelectionType == PlayerType.COPLAYER) ? PlayerType.COPLAYER : PlayerType.COAI;
        }

        // Turns the partner type back into the base type so the next submit starts from PLAYER or
        // AI again.
        if (SelectionType == PlayerType.COPLAYER)
            SelectionType = PlayerType.PLAYER;

        if (SelectionType == PlayerType.COAI)
            SelectionType = PlayerType.AI;

        AnalyticController.LogCountEvent("Selection_" + selectedCountry[unlockedCountryList[selectedInt]][0].ShortName + "/" + selectedCountry[unlockedCountryList[selectedInt]][1].ShortName, 1);
    }

    /// <summary>
    /// Raises the select previous event.
    /// </summary>
    public void OnSelectPrevious()
	{
        uiAudio.OnCameraPan();

        // The carousel doesn't wrap: at either end the camera-pan sound still plays, but the index
        // stays unchanged.
        if (selectedInt == 0)
			return;
		
		previousInt = selectedInt;
		selectedInt = OnSelectNext(selectedInt, unlockedCountryList.Count, -1);
        lastPick = selectedInt;
        snapping.StartSnapping(previousInt, selectedInt, layout.gameObject, -1, "x");
        UpdateUI();
	}
	
	/// <summary>
	/// Raises the select next event.
	/// </summary>
	public void OnSelectNext()
	{
        uiAudio.OnCameraPan();

        if (selectedInt == unlockedCountryList.Count - 1)
            return;
        previousInt = selectedInt;
		selectedInt = OnSelectNext(selectedInt, unlockedCountryList.Count);
        lastPick = selectedInt;
        snapping.StartSnapping(previousInt, selectedInt, layout.gameObject, -1, "x");
        UpdateUI();
	}

    /// <summary>
    /// Raises the avatar clicked event.
    /// </summary>
    /// <param name="_id">Identifier.</param>
    public void OnAvatarClicked(int _id)
    {
        uiAudio.OnButtonClicked();
        OnAvatarClicked(_id, true);
    }

    /// <summary>
    /// Raises the avatar clicked event.
    /// </summary>
    /// <param name="_id">Identifier.</param>
    /// <param name="_comfirm">If set to <c>true</c> comfirm.</param>
    public void OnAvatarClicked(int _id, bool _comfirm)
    {
        uiAudio.OnButtonClicked();
        // Turns the 1-based grid id into an index into the reordered countryList, so id 3 reads
        // countryList[2].
        _id = _id - 1;
        if (!_comfirm)
        {
            // lastPick indexes unlockedCountryList, but because the unlocked countries lead
            // countryList, countryList[lastPick] is the same country. This restores the last saved
            // pick.
            _id = lastPick;
        }
        // If the clicked country is locked, nothing matches, so selectedInt and previousInt keep
        // their values before the snap and the refresh.
        for (int i = 0; i < unlockedCountryList.Count; i++)
        {
            if (unlockedCountryList[i] == countryList[_id])
            {
                previousInt = selectedInt;
                selectedInt = i;
                break;
            }
        }
        snapping.StartSnapping(previousInt, selectedInt, layout.gameObject, -1, "x");
        UpdateUI();
    }

    /// <summary>
    /// Raises the save last picked event.
    /// </summary>
    public void OnSaveLastPicked()
    {
        lastPick = selectedInt;
    }

	/// <summary>
	/// To initialized the compoment if the need assign values.
	/// </summary>
	/// <param name="_playerName">Player name.</param>
	/// <param name="_playerCountry">Player country.</param>
	public void InitUI(Text _playerName, Text _playerCountry)
	{
        txtPlayerName = _playerName;
        txtPlayerCountry = _playerCountry;

        UpdateUI();
    }

    /// <summary>
    /// Updates the user interface.
    /// </summary>
    public void UpdateUI()
	{
        if (OnUpdateUI != null)
        {
            OnUpdateUI();
        }

        // Builds the name line from the localized short names of both characters, joined by "/",
        // with keys formed as FullName plus "_Short".
        txtPlayerName.text = LanguageManager.Instance.GetText(selectedCountry[unlockedCountryList[selectedInt]][0].FullName + "_Short") + "/" +
            LanguageManager.Instance.GetText(selectedCountry[unlockedCountryList[selectedInt]][1].FullName + "_Short");
        // The country label is looked up by the enum member's name.
        txtPlayerCountry.text = LanguageManager.Instance.GetText(unlockedCountryList[selectedInt].ToString());

        if (OnUpdateStatBox != null)
            OnUpdateStatBox(SelectionType, selectedCountry[unlockedCountryList[selectedInt]][0], selectedCountry[unlockedCountryList[selectedInt]][1]);
    }

    /// <summary>
    /// Gets the current selected.
    /// </summary>
    /// <returns>The current selected.</returns>
    public int GetCurrentSelected()
    {
        // Returns a 1-based value to match the grid's 1-based naming.
        return selectedInt + 1;
    }

	/// <summary>
	/// Raises the select next event.
	/// </summary>
	/// <returns>The select next.</returns>
	/// <param name="_selected">Selected.</param>
	/// <param name="_max">Max.</param>
	/// <param name="_sign">Sign.</param>
	public int OnSelectNext(int _selected, int _max, int _sign = 1)
	{
		// Any sign other than 1 or -1 logs a message and returns 0, which selects the first item.
		if (_sign != 1 && _sign != -1)
		{
			Debug.Log ("SelectionController : Please enter appropriate sign number (1 or -1) !!!");
			return 0;
		}

		// Wraps at both ends: with _max 3, stepping from 2 by +1 gives 0, and stepping from 0 by
		// -1 gives 2.
		_selected += 1 * _sign;
		if (_selected < 0)
			_selected = _max - 1;

		if (_selected >= _max)
			_selected = 0;

		return _selected;
	}
}
