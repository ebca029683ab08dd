/*
 * Drives a character-customization popup: it loads the saved player look into a working dictionary
 * of zero-based choices, lets buttons step through nationality, hair, head, body and colors, and
 * writes each change back to the player data. Every change follows the same cycle: update
 * `savedChar`, call `SaveCustomizationCharacter`, `HideAll`, then `ShowSelected`. `ShowSelected`
 * reads the stored player data rather than `savedChar`, so the save must come first. Camera zoom
 * runs through LeanTween events 3 (zoom in) and 4 (zoom out), which `ButtonPressed` dispatches
 * after `SetFocusPoint` has chosen the target. `InitCustomeCharacter` must run before
 * `ActivateCustomization`, which captures the camera and applies equipment materials.
 */
using System;
using	System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomizationCharacter : Customization
{
	/// <summary>
	/// Field of view the camera tweens back to in `ZoomOut`.
	/// </summary>
	private const int normal = 60;
	/// <summary>
	/// While true, `Update` calls `StartRotate` every frame to play out the spin speed set by
	/// `RotateCharacter`.
	/// </summary>
	public bool endlessRotate = false;

    private UIController uiController;
	private LockerRoomManager lockerRoomManager;

    //CHARACTER

    public Text selectedName;
	public Text inputNameTxt;
	public InputField inputNameField;
	public Button editBtn;
    public Image flagImage;
    public GameObject nameValidation;
    private CurrentBodySize currentBodySize;


	// Languanges & Translation
    public Text txtBack;
    public Text txtNameTitle;
    public Text txtNationalityTitle;
    public Text txtHairTitle;
    public Text txtHeadTitle;
    public Text txtBodyTitle;
    public Text txtRandomize;
    public Text txtNameError;

	private float rotateSpeed;
    private Camera myCamera;
    private Transform mainFocusPoint;
    private Transform headFocusPoint;
    private Transform pantFocusPoint;
    private Transform shoeFocusPoint;
	/// <summary>
	/// Rotation captured in `InitCharacter`; `ResetRotate` restores it.
	/// </summary>
	private Quaternion characterRotOrigin = Quaternion.identity;
	private Vector3 characterRotation = Vector3.zero;
	/// <summary>
	/// Camera pose captured on each `ActivateCustomization`; `ZoomOut` returns to it and `ZoomIn`
	/// measures from its position.
	/// </summary>
	private Vector3 cameraPosOrigin = Vector3.zero;
	private Quaternion cameraRotOrigin = Quaternion.identity;
    public float zoomSpeed = 10.0f;
    public int zoom = 15;

    /// <summary>
    /// Tab highlight objects in fixed order: nationality, hair, head, body. `SetFocusPoint`
    /// addresses them by index 0 to 3.
    /// </summary>
    private List<GameObject> highlightedObject = new List<GameObject>();
    public GameObject[] colors;
	public LeanTweenType leanTweenType;
		
	//EQUIPMENT OFFLINE
	public GameObject jerseyObj;
	private Material racquetsMaterial;
	private Material clothesMaterial;
	private Material pantsMaterial;
	private Material shoesMaterial;
	private GameObject racquetsObj;
	private GameObject clothesObj;
	private GameObject pantsObj;
	private GameObject shoesObj;

	/// <summary>
	/// The tab that the left/right and color buttons act on. `SetFocusPoint` sets it only after
	/// updating the UI.
	/// </summary>
	private CustomMode currentMode = CustomMode.NATIONALITY;
    /// <summary>
    /// Order matters: a nationality index from `savedChar` selects both the name here and, through
    /// `FlagDecalChanged`, the matching entry in `flagDecalTexture`.
    /// </summary>
    public List<string> nationalities = new List<string>();
    private List<Texture> flagDecalTexture = new List<Texture>();
    private List<EquipmentDetail> eqFullList = new List<EquipmentDetail>();
	/// <summary>
	/// Equipment ids in the order racquet, jersey, pant, shoe; `LoadCharacterEquipment` reads them
	/// by position.
	/// </summary>
	private List<int> currentEquippedList = new List<int>();

	
	void Awake(){
        uiController = GameObject.Find("UIController").GetComponent<UIController>();
		lockerRoomManager = GameObject.Find("LockerRoomController").GetComponent<LockerRoomManager>();
        
        //LANGUAGES
        if (txtNameTitle != null)
        {
            txtNameTitle.text = LanguageManager.Instance.GetText("name");
            txtNationalityTitle.text = LanguageManager.Instance.GetText("nationality");
            txtHairTitle.text = LanguageManager.Instance.GetText("hair");
            txtHeadTitle.text = LanguageManager.Instance.GetText("head");
            txtBodyTitle.text = LanguageManager.Instance.GetText("body");
            txtRandomize.text = LanguageManager.Instance.GetText("randomize");
            // The asterisk is prepended to the localized error text.
            txtNameError.text = "*" + LanguageManager.Instance.GetText("name_error");
        }

	}
	
	// Use this for initialization
	void Start () { }
	
 	// Customization ------------------------------------------------
	public void InitCustomeCharacter(){
		// Order: `Init` builds the lists and `savedChar`; `HideAll` and `ShowSelected` then show
		// only the saved parts. The popup starts deactivated, focused on the nationality tab.
		Init();
		HideAll();
		ShowSelected();
		DeactivateCustomization();
	}

    private void Init()
    {
        // `InitCharacter` runs before `base.Init`, and `eqFullList` is filled last.
        // `LoadCharacterEquipment` depends on `eqFullList`, so it only works after this method.
        InitButton();
        InitNationality();
        InitFlagDecal();
        InitCharacter();
        InitFocusPoint();
        base.Init();
        AddEventListener();
        eqFullList = EquipmentManager.instance.InitCompleteEquipmentList();
    }

	private void InitButton()
    {
        // The highlight objects are found by scene name, so the four tab buttons must exist and be
        // active when this runs.
        highlightedObject.Add(GameObject.Find("NationalityBtn").transform.FindChild("Highlight").gameObject);
        highlightedObject.Add(GameObject.Find("HairBtn").transform.FindChild("Highlight").gameObject);
        highlightedObject.Add(GameObject.Find("HeadBtn").transform.FindChild("Highlight").gameObject);
        highlightedObject.Add(GameObject.Find("BodyBtn").transform.FindChild("Highlight").gameObject);
    }

	private void InitNationality()
    {
        nationalities.Add("China");
        nationalities.Add("Denmark");
        nationalities.Add("England");
        nationalities.Add("France");
        nationalities.Add("Germany");
        nationalities.Add("India");
        nationalities.Add("Indonesia");
        nationalities.Add("Japan");
        nationalities.Add("Malaysia");
        nationalities.Add("Russia");
        nationalities.Add("Korea");
        nationalities.Add("Singapore");
        nationalities.Add("Spain");
        nationalities.Add("Thailand");
        nationalities.Add("USA");
        nationalities.Add("Vietnam");
    }

    private void InitFlagDecal()
    {
        // The entries are added in the same order as `nationalities`, and `FlagDecalChanged` picks
        // textures by those positions.
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_cn"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_dm"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_en"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_fr"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_gm"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_id"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_in"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_jp"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_my"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_rs"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_kr"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_sg"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_sp"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_th"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_us"));
        flagDecalTexture.Add(Resources.Load<Texture>("Textures/Flags/Jerseys/flag_jersey_vn"));
    }
	
	private void InitCharacter()
    {
		// Only looks up the character if none is set yet, so one assigned beforehand is kept.
		if(myCharacter == null){
			myCharacter = FindGameObject("Character_Player");
        }
        
        
        inputNameField.characterValidation = InputField.CharacterValidation.Alphanumeric;
        // The field is seeded from the stored name, but saving and the empty check read
        // `inputNameTxt`.
        inputNameField.text = PlayerDataManager.Instance.characterData.FullName;

        savedChar = new Dictionary<string, int>();
		// Stored values are one-based and `savedChar` holds zero-based indices. For example, a
		// stored Country of 3 becomes index 2, which is "England" in `nationalities`.
		// `SaveCustomizationCharacter` adds the 1 back.
		savedChar.Add("Nationality", (int)PlayerDataManager.Instance.characterData.Country-1);
		savedChar.Add("HairType", PlayerDataManager.Instance.characterData.Hair-1);
		savedChar.Add("HairColor", PlayerDataManager.Instance.characterData.HairColor-1);
		savedChar.Add("SkinColor", PlayerDataManager.Instance.characterData.BodyColor-1);
		savedChar.Add("Head", PlayerDataManager.Instance.characterData.Head-1);
		savedChar.Add("Body", PlayerDataManager.Instance.characterData.BodySize-1);
		savedChar.Add("ShirtType", PlayerDataManager.Instance.characterData.Jersey-1);
		// The color entries for shirt, pants and shoes start at 0 and are never written back by
		// `SaveCustomizationCharacter`.
		savedChar.Add("ShirtColor", 0);
		savedChar.Add("PantsType", PlayerDataManager.Instance.characterData.Pant-1);
		savedChar.Add("PantsColor", 0);
		savedChar.Add("ShoeType", PlayerDataManager.Instance.characterData.Shoe-1);
        savedChar.Add("ShoeColor", 0);

		playerSlim = FindGameObject(myCharacter.name + "/Player_Slim");
		playerMedium = FindGameObject(myCharacter.name + "/Player_Medium");
		playerLarge = FindGameObject(myCharacter.name + "/Player_Large");

		InitBody();
		// The body index picks which entry of `bodies` is the active body. `GetCurrentJerseyObj`
		// below searches under it.
		selectedBodySize = bodies[savedChar["Body"]].gameObject;
		characterRotOrigin = myCharacter.transform.rotation;
        
		// `meshPath` must be set before `GetCurrentJerseyObj`, which builds the jersey path from
		// it.
		meshPath = "geo_G/mesh_G/body_G/";
		materialPath = "Materials/Characters/";
		GetCurrentJerseyObj();
	}
	
	private void InitFocusPoint()
    {
        headFocusPoint = FindGameObject("HeadFocusPoint").transform;
        pantFocusPoint = FindGameObject("PantFocusPoint").transform;
        shoeFocusPoint = FindGameObject("ShoeFocusPoint").transform;
	}
	
	private void InitCamera(Camera _camera)
    {
		// The first camera passed in is kept for good. The origin pose is re-read from it on every
		// activation.
		if(myCamera == null){
			myCamera = _camera;
		}
		cameraPosOrigin = myCamera.transform.position;
		cameraRotOrigin = myCamera.transform.rotation;
	}

    // Set Active --------------------------------------------
	public void ActivateCustomization(GameObject _camera){
		// Captures the camera's current pose as the zoom-out target, so the camera should be at
		// rest when this is called.
		InitCamera(_camera.camera);
		myCharacter.SetActive(true);
		uiController.OnCompleteTransition = null;

		// Swaps in the saved equipment materials and reapplies the flag decal; this needs
		// `eqFullList` from `Init`.
		LoadCharacterEquipment();
	}
	
	public void DeactivateCustomization()
    {
		myCharacter.SetActive(false);
		foreach (GameObject color in colors) {
			color.SetActive(false);
		}
        // Resetting to the nationality tab also hides the color buttons and moves the tab
        // highlight back to index 0.
        SetFocusPoint(CustomMode.NATIONALITY);
	}
	
	// Event Listener --------------------------------------------
	private void AddEventListener()
    {
		LeanTween.init();
		// Event ids are shared with `ButtonPressed`, which dispatches 3 to zoom in and 4 to zoom
		// out.
		LeanTween.addListener(3, ZoomIn);
		LeanTween.addListener(4, ZoomOut);
	}
	
	private void OnDestroy(){
		// Unregisters the same handlers so LeanTween no longer calls into a destroyed component.
		LeanTween.removeListener(3, ZoomIn);
		LeanTween.removeListener(4, ZoomOut);
	}

	// Updater --------------------------------------------
	void Update(){
		if (endlessRotate) {
			StartRotate();
		}
		if (lockerRoomManager.anim != null)
		{
			// Called every frame while `lockerRoomManager.anim` is set.
			lockerRoomManager.TriggerIdlePose();
		}
	}
	
	// Public Method --------------------------------------------
	public void ButtonPressed(int _button)
	{
		
		// The raw int from the UI is converted to `CustomizationButton`. The same raw value is
		// reused for the color index further down.
		switch ((CustomizationButton)Enum.ToObject(typeof(CustomizationButton), _button))
        {
		case CustomizationButton.RANDOMIZE:
			// Nationality is not touched by `Randomizer`; the view returns to the nationality tab
			// and zooms out.
			Randomizer();
            SetFocusPoint(CustomMode.NATIONALITY);
            LeanTween.dispatchEvent(4);
			lockerRoomManager.uiAudio.OnButtonClicked();
			break;
		case CustomizationButton.NATIONALITY:
			SetFocusPoint(CustomMode.NATIONALITY);
			LeanTween.dispatchEvent(4);
			lockerRoomManager.uiAudio.OnButtonClicked();
			break;
		case CustomizationButton.HAIR:
			SetFocusPoint(CustomMode.HAIR);
            // Highlights the color button matching the current hair color before zooming in on the
            // head.
            ColorSelected(colors[savedChar["HairColor"]]);
            LeanTween.dispatchEvent(3);
			lockerRoomManager.uiAudio.OnButtonClicked();
			break;
		case CustomizationButton.HEAD:
			SetFocusPoint(CustomMode.HEAD);
            ColorSelected(colors[savedChar["SkinColor"]]);
            LeanTween.dispatchEvent(3);
			lockerRoomManager.uiAudio.OnButtonClicked();
			break;
		case CustomizationButton.BODY:
			SetFocusPoint(CustomMode.BODY);
            ColorSelected(colors[savedChar["SkinColor"]]);
            LeanTween.dispatchEvent(4);
			lockerRoomManager.uiAudio.OnButtonClicked();
			break;
		case CustomizationButton.NAME:
			// The name is saved only when it is non-empty. Either way an alert is shown, and its
			// OK action closes the box.
			if(!CheckNameIsEmpty())
            {
				SaveCustomizationCharacter();
				AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, LanguageManager.Instance.GetText("mes_custome_1"), LanguageManager.Instance.GetText("ok"), string.Empty, () => { OnOkButtonClick(); }, null, true);
			}
			else
			{
				AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, LanguageManager.Instance.GetText("mes_custome_2"), LanguageManager.Instance.GetText("ok"), string.Empty, () => { OnOkButtonClick(); }, null, true);
				
			}
			break;
		case CustomizationButton.LEFT:
			CustomizationChanged(true);
			lockerRoomManager.uiAudio.OnButtonClicked();
			break;
		case CustomizationButton.RIGHT:
			CustomizationChanged(false);
			lockerRoomManager.uiAudio.OnButtonClicked();
			break;
		case CustomizationButton.COLOR1:
		case CustomizationButton.COLOR2:
		case CustomizationButton.COLOR3:
		case CustomizationButton.COLOR4:
			if (currentMode == CustomMode.HAIR)
            {
				// The button value minus 31 is the color index. For example, a value of 32 gives
				// index 1, so `colors[1]` is highlighted and `hairColors[1]` is stored.
				savedChar["HairColor"] = _button - 31;
				ColorSelected(colors[savedChar["HairColor"]]);
                lockerRoomManager.uiAudio.OnButtonClicked();
			}
            else if ((currentMode == CustomMode.HEAD) || (currentMode == CustomMode.BODY))
            {
				savedChar["SkinColor"] = _button - 31;
				ColorSelected(colors[savedChar["SkinColor"]]);
                lockerRoomManager.uiAudio.OnButtonClicked();
            }
			// Runs in every mode, including nationality where no color changed. The
			// save-then-`ShowSelected` step is what actually tints the mesh, via `ChangeHairColor`
			// and `ChangeSkinColor`.
			SaveCustomizationCharacter();
			HideAll();
			ShowSelected();
			break;
		}
	}
	
	/// <summary>
	/// Writes `savedChar` back as one-based values and persists them. Equipment fields and the
	/// shirt, pants and shoe colors are not written here.
	/// </summary>
	private void SaveCustomizationCharacter(){
		//CHARACTER
		PlayerDataManager.Instance.characterData.FullName = inputNameTxt.text;
		PlayerDataManager.Instance.characterData.Country = (Country)(savedChar["Nationality"]+1);
		PlayerDataManager.Instance.characterData.BodySize = savedChar["Body"]+1;
		PlayerDataManager.Instance.characterData.BodyColor = savedChar["SkinColor"]+1; 
		PlayerDataManager.Instance.characterData.Hair = savedChar["HairType"]+1;
		PlayerDataManager.Instance.characterData.HairColor = savedChar["HairColor"]+1;
		PlayerDataManager.Instance.characterData.Head = savedChar["Head"]+1;
		PlayerDataManager.Instance.SavePlayerData();
	}

	//CHARACTER ----------------------------------------------------------
	private void ChangeHairColor(int _color)
    {
		// `Renderer.material` returns this renderer's own material instance, so only the visible
		// hair model is tinted.
		Material hairMat = hairs[savedChar["HairType"]].gameObject.GetComponentInChildren<Renderer>().material;
        // `_color` is an index into `hairColors`. `ShowSelected` passes the stored one-based
        // `HairColor` minus 1.
        hairMat.SetColor("_Color", (Color)hairColors[_color]);
	}
	
	private void ChangeSkinColor(int _color)
    {
		List<Material> skinMats = new List<Material>();
        // Tints the two hands and two legs of the active body plus the active head, so skin color
        // stays consistent across body and head.
        skinMats.Add(bodies[savedChar["Body"]].FindChild("geo_G/mesh_G/body_G/hand_G/L_hand_1").GetComponent<Renderer>().material);
        skinMats.Add(bodies[savedChar["Body"]].FindChild("geo_G/mesh_G/body_G/hand_G/R_hand_1").GetComponent<Renderer>().material);
        skinMats.Add(bodies[savedChar["Body"]].FindChild("geo_G/mesh_G/body_G/leg_G/L_leg_1").GetComponent<Renderer>().material);
        skinMats.Add(bodies[savedChar["Body"]].FindChild("geo_G/mesh_G/body_G/leg_G/R_leg_1").GetComponent<Renderer>().material);
        skinMats.Add(heads[savedChar["Head"]].FindChild("head").GetComponent<Renderer>().material);

		foreach (Material skinMat in skinMats) {
        	skinMat.SetColor("_Color", (Color)skinColors[_color]);
		}
	}
	
	private void ColorSelected(GameObject _highlight)
    {
		List<Transform> highlighted = new List<Transform>();
		foreach (GameObject colorObj in colors)
        {
			// The child is named "Hightlight", with that spelling; a renamed child would make this
			// lookup come back empty.
			highlighted.Add(colorObj.transform.FindChild("Hightlight"));
		}
		Transform highlightObj = _highlight.transform.FindChild("Hightlight");

        foreach (Transform highlight in highlighted) {
            highlight.gameObject.SetActive(false);
        }

		// All color highlights are turned off first, so exactly the passed button ends up
		// highlighted.
		highlightObj.gameObject.SetActive(true);
	}

	//CHARACTER ROTATE --------------------------------	
	public void RotateCharacter(bool _isLeft, bool _endlessRotate)
    {
		// Left rotations are negative and right ones positive. The flag also decides whether
		// `Update` keeps calling `StartRotate`.
		endlessRotate = _endlessRotate;
		if (_isLeft)
        {
			if (endlessRotate)
            {
				// Starts a spin that `StartRotate` slows by 20 each frame. From 1200 it reaches
				// exactly 0 after 60 frames.
				rotateSpeed = -1200f;
			}
            else 
            {
				// In step mode each press turns the character a fixed 5 degrees about Y, once.
				characterRotation = new Vector3 (0f, -5f, 0f);
			}	
		}else {
			if (endlessRotate)
            {
				rotateSpeed = 1200f;
			}
            else
            {
				characterRotation = new Vector3 (0f, 5f, 0f);
			}
		}
		
		if(!endlessRotate) {
			myCharacter.transform.Rotate(characterRotation);		
		}
	}
	
	private void StartRotate()
    {
		if (rotateSpeed > 0)
        {
			rotateSpeed -= 20f;
			characterRotation = new Vector3(0f, rotateSpeed, 0f);
			// Speed is in degrees per second and is scaled by frame time. The first frame after
			// 1200 turns 1180 × deltaTime degrees.
			myCharacter.transform.Rotate(characterRotation * Time .deltaTime);
		}
        else if (rotateSpeed < 0)
        {
			rotateSpeed += 20f;
			characterRotation = new Vector3(0f, rotateSpeed, 0f);
			myCharacter.transform.Rotate(characterRotation * Time .deltaTime);
		}
        else
        {
			// Speed has reached zero. `endlessRotate` stays true, but each later call does nothing
			// until a new speed is set.
			rotateSpeed = 0f;
		}
	}
	
	public void StopRotate()
    {
		rotateSpeed = 0;
		characterRotation = new Vector3(0f, 0f, 0f);
	}
	
	public void ResetRotate()
    {
		StopRotate();
		// Clears any spin in progress, then snaps back to the rotation captured in
		// `InitCharacter`.
		myCharacter.transform.rotation = characterRotOrigin;
	}
	
	// Camera Zoom -----------------------------------
	private void ZoomIn(LTEvent e)
    {
		// Keeps the original camera x and z and moves only to the focus point's height.
		// `mainFocusPoint` must already be set by `SetFocusPoint`.
		Vector3 newPos = new Vector3(cameraPosOrigin.x, mainFocusPoint.position.y, cameraPosOrigin.z);

	    if (currentMode == CustomMode.BODY)
        {
			// The duration is `Time.deltaTime × zoomSpeed`, so it depends on frame rate. At 60 fps
			// with zoomSpeed 10 it is about 0.17 seconds.
			LeanTween.move(myCamera.gameObject, newPos, Time.deltaTime * zoomSpeed).setEase(leanTweenType);
			// Body mode narrows the view to 30; the other modes narrow it to 20.
			LeanTween.value(myCamera.gameObject, SetZooming, myCamera.fieldOfView, 30, Time.deltaTime * zoomSpeed).setEase(leanTweenType);
			
		} else
        {
			LeanTween.move(myCamera.gameObject, newPos, Time.deltaTime * zoomSpeed).setEase(leanTweenType);
			LeanTween.value(myCamera.gameObject, SetZooming, myCamera.fieldOfView, 20, Time.deltaTime * zoomSpeed).setEase(leanTweenType);
		}
		
		
		// The look direction is measured from the original camera position to the focus point.
		Quaternion look = Quaternion.LookRotation(mainFocusPoint.position - cameraPosOrigin);
		LeanTween.rotate (myCamera.gameObject, look.eulerAngles, Time.deltaTime * zoomSpeed).setEase(leanTweenType);
	}
	
	/// <summary>
	/// Callback for the LeanTween value tween: each tweened value becomes the camera's field of
	/// view.
	/// </summary>
	private void SetZooming(float _zoom)
    {
		myCamera.fieldOfView = _zoom;
	}

	private void ZoomOut(LTEvent e)
    {
		// Tweens position, field of view (to `normal`, 60) and rotation back to the pose captured
		// at activation. The timing is the same frame-based duration used in `ZoomIn`.
		LeanTween.move(myCamera.gameObject, cameraPosOrigin, Time.deltaTime * zoomSpeed).setEase(leanTweenType);
		LeanTween.value(myCamera.gameObject, SetZooming, myCamera.fieldOfView, normal, Time.deltaTime * zoomSpeed).setEase(leanTweenType);
		LeanTween.rotate (myCamera.gameObject, cameraRotOrigin.eulerAngles, Time.deltaTime * zoomSpeed).setEase(leanTweenType);
	}
    // Choose Selection --------------------------------------------
	private void SetFocusPoint(CustomMode _customMode)
    {
		switch (_customMode) {
		case CustomMode.NATIONALITY:

            // Every mode first clears all tab highlights and then lights its own index.
            foreach (GameObject highlight in highlightedObject) {
                highlight.SetActive(false);
            }
            highlightedObject[0].SetActive(true);
            flagImage.gameObject.SetActive(true);

			mainFocusPoint = mainFocusPoint;

		    // The nationality name doubles as the localization key for the label.
		    string nats = nationalities[savedChar["Nationality"]];
		    selectedName.text = LanguageManager.Instance.GetText(nats);

		    Sprite[] flagSprites = FindAllSprite(nationalities[savedChar["Nationality"]]);
            // Shows the first sprite found under the nationality name.
            flagImage.sprite = flagSprites[0];

            foreach (GameObject color in colors) {
                color.SetActive(false);
            }
		    break;
		case CustomMode.HAIR:

            foreach (GameObject highlight in highlightedObject) {
                highlight.SetActive(false);
            }
            highlightedObject[1].SetActive(true);
            flagImage.gameObject.SetActive(false);

			mainFocusPoint = headFocusPoint;
		    // The label is one-based. For example, hair index 2 shows "Hair 3".
		    selectedName.text = "Hair " + (savedChar["HairType"]+ 1);

		    // Each color button is tinted with the color at the same position in `hairColors`, so
		    // `hairColors` needs at least as many entries as `colors`.
		    for (int i = 0; i < colors.Length; i++) {
		        colors[i].SetActive(true);
		        colors[i].GetComponent<Image>().color = (Color)hairColors[i];
		    }
		    break;
		case CustomMode.HEAD:

            foreach (GameObject highlight in highlightedObject) {
                highlight.SetActive(false);
            }
            highlightedObject[2].SetActive(true);
            flagImage.gameObject.SetActive(false);

			mainFocusPoint = headFocusPoint;
		    selectedName.text = "Head "+(savedChar["Head"]+1);

		    for (int i = 0; i < colors.Length; i++)
            {
		        colors[i].SetActive(true);
		        // Head and body modes both show the skin palette.
		        colors[i].GetComponent<Image>().color = (Color)skinColors[i];
		    }
		    break;
		case CustomMode.BODY:

            foreach (GameObject highlight in highlightedObject) {
                highlight.SetActive(false);
            }
            highlightedObject[3].SetActive(true);
            flagImage.gameObject.SetActive(false);

			mainFocusPoint = mainFocusPoint;
		    // Body indices 0, 1 and 2 map to Slim, Medium and Large.
		    if (savedChar["Body"] == 0) {
		        selectedName.text = "Slim";
		    } else if (savedChar["Body"] == 1) {
		        selectedName.text = "Medium";
		    } else if (savedChar["Body"] == 2) {
		        selectedName.text = "Large";
		    }

		    for (int i = 0; i < colors.Length; i++)
            {
		        colors[i].SetActive(true);
		        colors[i].GetComponent<Image>().color = (Color)skinColors[i];
		    }
		    break;
		case CustomMode.DEFAULT:

            foreach (GameObject highlight in highlightedObject) {
                highlight.SetActive(false);
            }
            highlightedObject[0].SetActive(true);
		    flagImage.gameObject.SetActive(true);

			mainFocusPoint = mainFocusPoint;
		    break;
		}
		// The mode is stored last, after the UI is updated; the left/right and color buttons then
		// act on it.
		currentMode = _customMode;
	}

	private void CustomizationChanged(bool _isLeft)
    {
		switch (currentMode)
        {
		case CustomMode.NATIONALITY:
		    // `NationalityChanged` has already saved and redrawn. This case then updates the
		    // label, flag sprite and jersey decal from the new index.
		    NationalityChanged(_isLeft);
		    
            string nats = nationalities[savedChar["Nationality"]];
            selectedName.text = LanguageManager.Instance.GetText(nats);

		    Sprite[] flagSprites = FindAllSprite(nationalities[savedChar["Nationality"]]);
            flagImage.sprite = flagSprites[0];
                
            FlagDecalChanged(nationalities[savedChar["Nationality"]]);
		    break;
		case CustomMode.HAIR:
			HairChanged(_isLeft);
		    selectedName.text = "Hair " + (savedChar["HairType"]+ 1);
		    break;
		case CustomMode.HEAD:
			HeadChanged(_isLeft);
		    selectedName.text = "Head "+(savedChar["Head"]+ 1);
		    break;
		case CustomMode.BODY:
			BodyChanged(_isLeft);
		    if (savedChar["Body"] == 0) {
		        selectedName.text = "Slim";
		    }else if (savedChar["Body"] == 1) {
		        selectedName.text = "Medium";
		    }else if (savedChar["Body"] == 2) {
		        selectedName.text = "Large";
		    }
		    break;
		}
	}

	private void Randomizer()
    {
        // Picks new body, hair, head and both colors, each in 0 to n−1. Nationality is left as it
        // was.
        savedChar["Body"] = GetRandomValue(maxBody);
		// The body object must be reassigned before `InitHair` and `InitHead` run, so they see the
		// new body.
		selectedBodySize = bodies[savedChar["Body"]].gameObject;

        savedChar["HairType"] = GetRandomValue(maxHair);
        savedChar["HairColor"] = GetRandomValue(hairColors.Count);
        savedChar["Head"] = GetRandomValue(maxHead);
        savedChar["SkinColor"] = GetRandomValue(skinColors.Count);
        
        InitHair();
        InitHead();
		SaveCustomizationCharacter();
		HideAll();
		ShowSelected();
        // Equipment materials and the flag decal are reapplied to the redrawn body.
        LoadCharacterEquipment();
	}

    private void NationalityChanged(bool _isLeft)
    {
        if (_isLeft) {
            savedChar["Nationality"]--;
            // Wraps around. Stepping left from index 0 goes to the last nationality (15 with 16
            // entries), and stepping right past the end goes back to 0.
            if (savedChar["Nationality"] < 0)
            {
                savedChar["Nationality"] = nationalities.Count - 1;
            }
        }else
        {
            savedChar["Nationality"]++;
            if (savedChar["Nationality"] >= nationalities.Count)
            {                
                savedChar["Nationality"] = 0;
            }
        }
        	SaveCustomizationCharacter();
			HideAll();
			ShowSelected();
	}

	private void HairChanged(bool _isLeft)
    {
		if (_isLeft) {
            savedChar["HairType"]--;
            if (savedChar["HairType"] < 0)
            {
                // Hair choices wrap within 0 to `maxHair`−1.
                savedChar["HairType"] = maxHair-1;
            }
        }else
        {
            savedChar["HairType"]++;
            if (savedChar["HairType"] >= maxHair)
            {                
                savedChar["HairType"] = 0;
            }
        }
        
        SaveCustomizationCharacter();
		HideAll();
		ShowSelected();
	}
	
	private void HeadChanged(bool _isLeft)
    {
		if (_isLeft) {
            savedChar["Head"]--;
            if (savedChar["Head"] < 0)
            {
                savedChar["Head"] = maxHead - 1;
            }
        }else
        {
            savedChar["Head"]++;
            if (savedChar["Head"] >= maxHead)
            {                
                savedChar["Head"] = 0;
            }
        }
        SaveCustomizationCharacter();
		HideAll();
		ShowSelected();
	}
	
	private void BodyChanged(bool _isLeft)
    {
		if (_isLeft) {
            savedChar["Body"]--;
            if (savedChar["Body"] < 0)
            {
                // Body choices wrap within a fixed 0 to 2, matching the three body labels.
                savedChar["Body"] = 2;
            }
        }else
        {
            savedChar["Body"]++;
            if (savedChar["Body"] >= 3)
            {                
                savedChar["Body"] = 0;
            }
        }
		selectedBodySize = bodies[savedChar["Body"]].gameObject;
		// Re-runs the hair and head setup against the newly selected body before redrawing.
		InitHair();
		InitHead();

        SaveCustomizationCharacter();
		HideAll();
		ShowSelected();
        // The new body carries its own jersey and equipment renderers, so the materials and decal
        // are applied again.
        LoadCharacterEquipment();
	}

	private void HideAll()
    {
        // Only the first `maxHair`, `maxHead` and `maxBody` entries are hidden, so the lists must
        // hold at least that many.
        for (int i = 0; i < maxHair; i++)
        {
            hairs[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < maxHead; i++)
        {
            heads[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < maxBody; i++)
        {
            bodies[i].gameObject.SetActive(false);
        }
	}

	private void ShowSelected()
    {
        // Reads the stored one-based values, not `savedChar`. Callers therefore save first,
        // otherwise the previous look is redrawn.
        bodies[(PlayerDataManager.Instance.characterData.BodySize) -1].gameObject.SetActive(true);
        
        InitHead();
        InitHair();
        hairs[(PlayerDataManager.Instance.characterData.Hair) -1].gameObject.SetActive(true);
        heads[(PlayerDataManager.Instance.characterData.Head) -1].gameObject.SetActive(true);
        
        GetCurrentJerseyObj();
        // Stored Country minus 1 is the nationality index. For example, Country 1 shows "China".
        FlagDecalChanged(nationalities[(int)PlayerDataManager.Instance.characterData.Country - 1]);

        ChangeHairColor(PlayerDataManager.Instance.characterData.HairColor - 1);
        ChangeSkinColor(PlayerDataManager.Instance.characterData.BodyColor -1);
    }

    private int GetRandomValue(int _value)
    {
        int value = 0;
        
        // `Random.Range` with ints excludes the maximum. For n = 3 this gives 3 to 10, and the
        // remainder by 3 gives 0, 1 or 2, so the result always stays in 0 to n−1.
        value = UnityEngine.Random.Range(_value, _value * 4-1);
        value %= _value;
        
        return value;
    }
    
    public void GetCurrentJerseyObj()
    {
		// Looks for the jersey under the selected body only, so it has to be called again after
		// the body changes.
		jerseyObj = selectedBodySize.transform.FindChild(meshPath + "clothes_G/jersey_5").gameObject;
    }
    
    public void FlagDecalChanged(string _nationality)
    {
        // Sets the jersey shader's `_DecalTex` to the texture at the same position the name holds
        // in `nationalities`. An unknown name leaves the decal as it was.
        switch (_nationality) {
            case "China":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[0]);
                break;
            case "Denmark":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[1]);
                break;
            case "England":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[2]);
                break;
            case "France":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[3]);
                break;
            case "Germany":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[4]);
                break;
            case "India":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[5]);
                break;
            case "Indonesia":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[6]);
                break;
            case "Japan":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[7]);
                break;
            case "Malaysia":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[8]);
                break;
            case "Russia":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[9]);
                break;
            case "Korea":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[10]);
                break;
            case "Singapore":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[11]);
                break;
            case "Spain":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[12]);
                break;
            case "Thailand":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[13]);
                break;
            case "USA":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[14]);
                break;
            case "Vietnam":
            jerseyObj.renderer.material.SetTexture("_DecalTex", flagDecalTexture[15]);
                break;
        }

    }

    public void LoadCharacterEquipment()
    {
		
		// The equipment objects are found by scene-wide name, so only active objects with these
		// exact names are found.
		racquetsObj = GameObject.Find("Racquet_Player");
		clothesObj = GameObject.Find("jersey_5");
		pantsObj = GameObject.Find("pant_1");
		shoesObj = GameObject.Find("shoe_1");

		racquetsMaterial = racquetsObj.transform.renderer.material;
		clothesMaterial = clothesObj.transform.renderer.material;
		pantsMaterial = pantsObj.transform.renderer.material;
		shoesMaterial = shoesObj.transform.renderer.material;

    	currentEquippedList = new List<int>{PlayerDataManager.Instance.characterData.Racquet, PlayerDataManager.Instance.characterData.Jersey, 
			PlayerDataManager.Instance.characterData.Pant, PlayerDataManager.Instance.characterData.Shoe};

				
		// Looks up each equipped id as a string in `eqFullList` and loads that entry's material
		// from Resources. If no entry matches, `FindIndex` returns -1 and the indexer throws.
		racquetsMaterial = Resources.Load<Material>(eqFullList[eqFullList.FindIndex(x => x.id == currentEquippedList[0].ToString())].materialPath);
		racquetsObj.renderer.material = racquetsMaterial;

		clothesMaterial = Resources.Load<Material>(eqFullList[eqFullList.FindIndex(x => x.id == currentEquippedList[1].ToString())].materialPath);
		clothesObj.renderer.material = clothesMaterial;

		pantsMaterial = Resources.Load<Material>(eqFullList[eqFullList.FindIndex(x => x.id == currentEquippedList[2].ToString())].materialPath);
		pantsObj.renderer.material = pantsMaterial;

		shoesMaterial = Resources.Load<Material>(eqFullList[eqFullList.FindIndex(x => x.id == currentEquippedList[3].ToString())].materialPath);
		shoesObj.renderer.material = shoesMaterial;
        
        // The jersey material was just replaced, so the jersey object is re-fetched and the flag
        // decal is set again on its new material.
        GetCurrentJerseyObj();
        FlagDecalChanged(nationalities[(int)PlayerDataManager.Instance.characterData.Country - 1]);
    }
    
	public void OnOkButtonClick(){
		// Used as the OK action of both name alerts in `ButtonPressed`.
		AlertMessageController.Instance.DestroyMessageBox(true);
	}

	public bool CheckNameIsEmpty()
    {
		if(string.IsNullOrEmpty(inputNameTxt.text))
        {
			// Turning the warning off and back on runs its disable/enable callbacks again, even if
			// it was already showing.
			nameValidation.SetActive(false);
			nameValidation.SetActive(true);
            return true;
        }else
        {
			nameValidation.SetActive(false);
			return false;
        }
    }

	/// <summary>
	/// Live check while typing: the warning shows only while the text is empty.
	/// </summary>
	public void OnValueChange(string _text)
    {
        if(string.IsNullOrEmpty(_text))
        {
            nameValidation.SetActive(true);
        }
        else
        {
            nameValidation.SetActive(false);
        }    
	}
}
