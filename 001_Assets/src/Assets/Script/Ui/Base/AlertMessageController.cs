/*
 * Shows one modal message box at a time (confirm, alert or dialog) through a lazily created
 * singleton that survives scene loads. Callers normally use InstantiateMessageBox with a type,
 * texts and callbacks. That call builds the shared canvas if needed (InitCanvasData), then loads
 * and spawns the box prefab from Resources (InitMessageData). It also registers a pop transition
 * with the scene's message box UIController and fills the text and buttons through the spawned
 * AlertMessageView. The canvas, current box and view live in static fields, so every caller works
 * on the same box, while DestroyMessageBox resets the type and flags and destroys both box and
 * canvas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AlertMessageController : MonoBehaviour {

    #region Components

    /// <summary>
    /// Backing field for Instance; stays null until the first read creates the host GameObject.
    /// </summary>
    private static AlertMessageController instance;

    #endregion

    #region Variables

    /// <summary>
    /// Selects which prefab LoadMessageData and InstantiateMessageBox use; DEFAULT matches none of
    /// their branches, so nothing is loaded or spawned for it.
    /// </summary>
    public enum MESSAGE_TYPE {
        CONFIRM,
        ALERT,
        DIALOG,
        DEFAULT
    };

    public MESSAGE_TYPE messagetype = MESSAGE_TYPE.DEFAULT;

    private static float screenPosX = 0.0f;
    private static float screenPosY = 0.0f;
    private static float screenPosZ = 0.0f;
    /// <summary>
    /// Built once when the type initialises; Vector3 is a struct, so later changes to
    /// screenPosX/Y/Z would not move it. It is the spawn position for alert and dialog boxes, which
    /// is then replaced by the canvas position.
    /// </summary>
    private static Vector3 messageBoxPos = new Vector3(screenPosX, screenPosY, screenPosZ);
    private static Quaternion messageBoxRot = Quaternion.identity;

    private static float scaleX = 1.0f;
    private static float scaleY = 1.0f;
    private static float scaleZ = 1.0f;

    /// <summary>
    /// Applied as localScale after parenting, so the box keeps scale (1,1,1) relative to the
    /// canvas.
    /// </summary>
    private static Vector3 messageBoxScale = new Vector3(scaleX, scaleY, scaleZ);
    private static string messageBoxPath = "Prefabs/Ui/Share/";
    private static string messageBoxCanvasPath =  "Prefabs/Canvas/";
    public  System.Action completeTransitionAction;

    private static GameObject parentObj = null;
    /// <summary>
    /// The currently spawned message box; InitMessageTransition, OnTransitionDestroy and the view
    /// lookup all read it, so InstantiateMessageBox must have set it first.
    /// </summary>
    private static GameObject tempObj = null;
    private static GameObject confirmMessageObject;
    private static GameObject alertMessageObject;
    private static GameObject dialogMessageObject;
    private static GameObject messageBoxCanvasObj;
    private  Canvas messageBoxCanvas;
    /// <summary>
    /// Every text, button and image setter goes through this static view, so they fail if no box
    /// has been spawned yet.
    /// </summary>
    private static AlertMessageView tempMessageView;
    private UIAudio uiAudio;

    public delegate void BtnDel(System.Action _callback);
    public List<BtnDel> btnDelList = new List<BtnDel>();

    /// <summary>
    /// Set by InitMessageData after spawning; while it is true, InstantiateMessageBox(bool) spawns
    /// nothing.
    /// </summary>
    public  bool isAlertMessageDisplayed;
    public  bool isCanvasExist;
    #endregion

    #region Events

    /// <summary>
    /// Static, so subscriptions are shared by all instances; AddBtnDelList and ClearBtnDelList keep
    /// it in step with btnDelList.
    /// </summary>
    public static event BtnDel onButtonClick;

    #endregion

    #region Instance

    /// <summary>
    /// The first read creates a GameObject named "~AlertMessageController" with this component, and
    /// later reads return that same instance; Awake marks it DontDestroyOnLoad so it outlives scene
    /// changes.
    /// </summary>
    public static AlertMessageController Instance {
        get {
            if (instance == null) {
                GameObject go = new GameObject("~AlertMessageController");
                go.AddComponent<AlertMessageController>();
                instance = go.GetComponent<AlertMessageController>();
            }
            return instance;
        }
        set {

        }
    }
    #endregion

    #region Awake Method

    private void Awake() {
        DontDestroyOnLoad(this.gameObject);
    }
    #endregion

    #region Message Type Setter/Getter

    public void SetMessageType(MESSAGE_TYPE _messageType) {
        messagetype = MESSAGE_TYPE.CONFIRM;
        messagetype = _messageType;
    }

    public MESSAGE_TYPE GetMessageType() {
        return messagetype;
    }
    #endregion

    #region UISystem Method

    private UIController uiController;

    private TempUISystem tempUI;

    /// <summary>
    /// Registers the spawned box as a "MessageBox" UI system with a centred pop transition at speed
    /// 9 on the scene's "MessageBoxUIController", then shows it. With _uiTransitionControl false,
    /// ActivateUI(false) is called on the controller first. In both branches OnTransitionComplete
    /// runs at once rather than after a tween. tempObj must carry a UISystem component.
    /// </summary>
    public void InitMessageTransition(bool _uiTransitionControl = true) {
        uiController = GameObject.Find("MessageBoxUIController").GetComponent<UIController>();
        tempUI = new TempUISystem("MessageBox", tempObj.transform.GetComponent<UISystem>(), TransitionType.POP, LeanTweenType.easeOutQuad);
        tempUI.SetPop(PopDirection.CENTER);
        tempUI.SetSpeed(9);
        uiController.AddUISystem(tempUI);

        if (_uiTransitionControl) {
            tempObj.SetActive(true);
            OnTransitionComplete();
        }
        else {
            uiController.ActivateUI(false);
            tempObj.SetActive(true);
            OnTransitionComplete();
        }
       
    }
    #endregion

    #region Methods

    public void LoadCanvas() {
        messageBoxCanvasObj = Resources.Load(messageBoxCanvasPath + "MessageBoxCanvas") as GameObject;  
    }

    /// <summary>
    /// Spawns the canvas prefab loaded by LoadCanvas. It renders with the camera on the object
    /// tagged "UICamera" at sorting order 3, so it draws above canvases with a lower order. Skipped
    /// when isCanvasExist is already true.
    /// </summary>
    public void InstantiateMessageBoxCanvas() {
        if (!isCanvasExist) {
            
            parentObj = Instantiate(messageBoxCanvasObj) as GameObject;    
            messageBoxCanvas = parentObj.gameObject.GetComponent<Canvas>();
            messageBoxCanvas.worldCamera = GameObject.FindGameObjectWithTag("UICamera").camera;
            messageBoxCanvas.sortingOrder = 3;
        }
        
    }

    public void DestroyMessageBoxCanvas() { 
        Destroy(parentObj);
    }

    /// <summary>
    /// Loads only the prefab for the current messagetype; for DEFAULT no field changes.
    /// </summary>
    public void LoadMessageData() {
        if (messagetype == MESSAGE_TYPE.CONFIRM) {
            confirmMessageObject = Resources.Load(messageBoxPath + "ConfirmationMessage") as GameObject;
        }

        if (messagetype == MESSAGE_TYPE.ALERT) {
            alertMessageObject = Resources.Load(messageBoxPath + "AlertMessage") as GameObject;
        }

        if (messagetype == MESSAGE_TYPE.DIALOG) {
            dialogMessageObject = Resources.Load(messageBoxPath + "DialogMessage") as GameObject;
        }
    }

    /// <summary>
    /// Spawns the prefab for messagetype under the shared canvas, copies its world position and
    /// rotation, then caches the AlertMessageView. LoadMessageData and a canvas are needed first.
    /// The UIAudio lookup and spawn sound run whether or not a new box was made.
    /// </summary>
    public void InstantiateMessageBox(bool _uiTransitionControl) {
        if (!isAlertMessageDisplayed) {

            if (messagetype == MESSAGE_TYPE.CONFIRM) {
                tempObj = Instantiate(confirmMessageObject) as GameObject;
                tempObj.transform.parent = parentObj.transform;
                tempObj.transform.position = parentObj.transform.position;
                tempObj.transform.rotation = parentObj.transform.rotation;
                tempObj.transform.localScale = messageBoxScale;
                InitMessageTransition(_uiTransitionControl);
            }

            if (messagetype == MESSAGE_TYPE.ALERT) {
                tempObj = Instantiate(alertMessageObject, messageBoxPos, messageBoxRot) as GameObject;
                tempObj.transform.parent = parentObj.transform;
                tempObj.transform.position = parentObj.transform.position;
                tempObj.transform.rotation = parentObj.transform.rotation;
                tempObj.transform.localScale = messageBoxScale;
                InitMessageTransition(_uiTransitionControl);
            }

            if (messagetype == MESSAGE_TYPE.DIALOG) {
                tempObj = Instantiate(dialogMessageObject, messageBoxPos, messageBoxRot) as GameObject;
                tempObj.transform.parent = parentObj.transform;
                tempObj.transform.position = parentObj.transform.position;
                tempObj.transform.rotation = parentObj.transform.rotation;
                tempObj.transform.localScale = messageBoxScale;

                InitMessageTransition(_uiTransitionControl);
            }
            // With DEFAULT no branch above runs, and this reads the view of whatever box tempObj
            // still refers to.
            tempMessageView = tempObj.transform.GetComponent<AlertMessageView>();
        } else {
            Debug.Log("There is another Alert Message Box: " + isAlertMessageDisplayed);
        }

        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
        uiAudio.OnMessageBoxSpawn();
    }

    /// <summary>
    /// When no canvas exists, this loads and spawns it and marks it present. When one already
    /// exists, it resets the type to DEFAULT and clears both flags. The following InitMessageData
    /// then loads and spawns nothing, so the caller's text goes into the box already shown.
    /// </summary>
    public void InitCanvasData() {
        if (parentObj == null) {
            LoadCanvas();
            InstantiateMessageBoxCanvas();
            isCanvasExist = true;
        }
        else {
            SetMessageType(MESSAGE_TYPE.DEFAULT);
            isAlertMessageDisplayed = false;
            isCanvasExist = false;
        }
    }

    /// <summary>
    /// Order matters: the prefab is loaded before spawning, and the displayed flag is set
    /// afterwards so the spawn guard sees the earlier state.
    /// </summary>
    public void InitMessageData(bool _uiTransitionControl) {
        LoadMessageData();
        InstantiateMessageBox(_uiTransitionControl);
        isAlertMessageDisplayed = true;
    }

    /// <summary>
    /// Example: ALERT with text "Saved", button "OK" and a callback creates the canvas if missing
    /// and spawns the alert box. It sets both texts, shows button 1 and binds it to the callback
    /// followed by the click sound. Null callbacks hide their button; for DIALOG, a callback
    /// instead hides button 1 and shows the dialog image.
    /// </summary>
    public void InstantiateMessageBox(MESSAGE_TYPE _messageType, string _text, string _btn1text, string _btn2text, System.Action _btn1callback = null, System.Action _btn2callback = null, bool _uiTransitionControl = true  ) {
       
        // Unity makes parentObj compare equal to null once the canvas has been destroyed, so the
        // flags are reset before a new box is built.
        if (parentObj == null) {
            SetMessageType(MESSAGE_TYPE.DEFAULT);
            isAlertMessageDisplayed = false;
            isCanvasExist = false;
        }
        
        messagetype = _messageType;

        #region Confirm
        if (messagetype == MESSAGE_TYPE.CONFIRM) {

            SetMessageType(MESSAGE_TYPE.CONFIRM);
            InitCanvasData();
            InitMessageData(_uiTransitionControl);
            tempMessageView.InitMessageText(_text);
            tempMessageView.InitButton1Text(_btn1text);
            tempMessageView.InitButton2Text(_btn2text);
            if (_btn1callback != null) {
                SetButton1Active(true);
                // Combined only after InitMessageData because uiAudio is assigned inside
                // InstantiateMessageBox; the caller's action runs first, then the click sound.
                _btn1callback += uiAudio.OnButtonClicked;
                ExecuteBtnCallBack(1, _btn1callback);
            }
            else {
                SetButton1Active(false);
            }
            if (_btn2callback != null) {
                SetButton2Active(true);
                _btn2callback += uiAudio.OnButtonClicked;
                ExecuteBtnCallBack(2, _btn2callback);
            }
            else {
                SetButton2Active(false);
            }
          
        }
        #endregion

        #region Alert
        if (messagetype == MESSAGE_TYPE.ALERT) {

            SetMessageType(MESSAGE_TYPE.ALERT);
            InitCanvasData();
            InitMessageData(_uiTransitionControl);
            tempMessageView.InitMessageText(_text);
            tempMessageView.InitButton1Text(_btn1text);
            if (_btn1callback != null) {
                SetButton1Active(true);
                _btn1callback += uiAudio.OnButtonClicked;
                ExecuteBtnCallBack(1, _btn1callback);
            }
            else {
                SetButton1Active(false);
            }
        }
        #endregion

        #region Dialog
        if (messagetype == MESSAGE_TYPE.DIALOG) {

            SetMessageType(MESSAGE_TYPE.DIALOG);
            InitCanvasData();
            InitMessageData(_uiTransitionControl);
            tempMessageView.InitMessageText(_text);
            tempMessageView.InitButton1Text(_btn1text);
            // Dialog boxes invert the usual rule: a callback hides button 1 and shows the image,
            // while no callback shows button 1.
            if (_btn1callback != null) {
                SetButton1Active(false);
                SetImageActive(true);
                _btn1callback += uiAudio.OnButtonClicked;
                ExecuteBtnCallBack(1, _btn1callback);
            }
            else {

                SetButton1Active(true);
            }
        }
        #endregion

    }

    /// <summary>
    /// Edits the box already shown. Empty strings leave texts unchanged, and false button flags or
    /// a true image flag change nothing. So the button flags can only switch buttons on and the
    /// image flag can only hide the image. Non-null callbacks rebind their button without adding
    /// the click sound.
    /// </summary>
    public void ModifyMessageBox(string _text, string _btn1text, string _btn2text, bool _isBtn1Active, bool _isBtn2Active, bool _isImgActive, System.Action _btn1callback = null, System.Action _btn2callback = null) {

        if (_text != string.Empty) {
            tempMessageView.InitMessageText(_text);
        }

        if (_btn1text != string.Empty) {
            tempMessageView.InitButton1Text(_btn1text);
        }

        if (_btn2text != string.Empty) {
            tempMessageView.InitButton2Text(_btn2text);
        }

        if (_isBtn1Active) {
            SetButton1Active(_isBtn1Active);
        }

        if (_isBtn2Active) {
            SetButton2Active(_isBtn2Active);
        }
        
        if (!_isImgActive) {
            SetImageActive(_isImgActive);
        }

        if (_btn1callback != null) {
            ExecuteBtnCallBack(1, _btn1callback);
        }

        if (_btn2callback != null) {
            ExecuteBtnCallBack(2, _btn2callback);
        }

    }

    /// <summary>
    /// Changes only the message text; for example, ModifyMessageBox("Loading") leaves buttons,
    /// image and callbacks as they are.
    /// </summary>
    public void ModifyMessageBox(string _text) {
        ModifyMessageBox(_text, string.Empty, string.Empty, false, false, false, null, null);
    }

    public void ModifyMessageBox(string _btn1text, System.Action _btn1callback, string _btn2text, System.Action _btn2callback) {
        ModifyMessageBox(string.Empty, _btn1text, _btn2text, false, false, false, _btn1callback, _btn2callback);
    }

    public void ModifyMessageBox(bool _isBtn1Active, bool _isBtn2Active, bool _isImgActive) {
        ModifyMessageBox(string.Empty, string.Empty, string.Empty, _isBtn1Active, _isBtn2Active, _isImgActive, null, null);
    }

    /// <summary>
    /// Resets the type and flags before destroying, so a later InstantiateMessageBox starts from a
    /// clean state.
    /// </summary>
    public void DestroyMessageBox( bool _uiTransitionControl = true) {

        SetMessageType(MESSAGE_TYPE.DEFAULT);
        isAlertMessageDisplayed = false;
        isCanvasExist =  false;
        OnTransitionDestroy();    
    }
    #endregion

    #region Callbacks

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so tempObj and parentObj still refer to live
    /// objects until then.
    /// </summary>
    public void OnTransitionDestroy() {
        Destroy(tempObj);
        DestroyMessageBoxCanvas();
    }

    public void OnYesBtnClickDestroy() {
        DestroyMessageBox(true);
    }

    public void OnNoBtnClickDestroy() {
        DestroyMessageBox(true);
    }

    public void OnOkBtnClickDestroy() {
        DestroyMessageBox(true);
    }

    /// <summary>
    /// Key 1 or 2 selects the button. The delegate is subscribed to onButtonClick and tracked, the
    /// view's button is bound to _callback, then the subscriptions are removed again. Any other key
    /// only logs and clears.
    /// </summary>
    public void ExecuteBtnCallBack(int _key, System.Action _callback) {
        switch (_key) {
            case 1:
                AddBtnDelList(OnBtn1Click);
                OnBtn1Click(_callback);
                ClearBtnDelList();
                break;
            case 2:
                AddBtnDelList(OnBtn2Click);
                OnBtn2Click(_callback);
                ClearBtnDelList();
                break;
            default:
                Debug.Log("Error, Function not found.");
                ClearBtnDelList();
                break;
        }
    }

    public void OnBtn1Click(System.Action _callback) {
        tempMessageView.InitButton1(_callback);
    }

    public void OnBtn2Click(System.Action _callback) {
       tempMessageView.InitButton2(_callback);
    }
    #endregion

    #region List Methods
    /// <summary>
    /// Removing before adding keeps the delegate from being subscribed twice to onButtonClick,
    /// though btnDelList still gains an entry per call. Null is logged and ignored.
    /// </summary>
    public void AddBtnDelList(BtnDel _btnlist) {
        if (_btnlist != null) {
            onButtonClick -= _btnlist;
            onButtonClick += _btnlist;
            btnDelList.Add(_btnlist);
        }
        else {
            Debug.Log("_btnlist is null");
        }
    }

    /// <summary>
    /// Unsubscribes each tracked delegate, then empties the list so event and list stay in step.
    /// </summary>
    public void ClearBtnDelList() {
        foreach (BtnDel delfunc in btnDelList) {
            onButtonClick -= delfunc;
        }
        btnDelList.Clear();
    }
    #endregion

    #region Toggle Images and Buttons

    public void SetImageActive(bool _value) {
        tempMessageView.dialogImg.gameObject.SetActive(_value);
    }

    public void SetButton1Active(bool _value) {
        tempMessageView.btn_1.gameObject.SetActive(_value);
    }

    public void SetButton2Active(bool _value) {
        tempMessageView.btn_2.gameObject.SetActive(_value);
    }
    #endregion

    /// <summary>
    /// Clears the UIController's transition-complete handlers, then runs completeTransitionAction
    /// if a caller set one.
    /// </summary>
    public void OnTransitionComplete()  {
        uiController.ClearOnCompleteTrasition();
        if (completeTransitionAction != null) {
            completeTransitionAction();
        }
    }


    /// <summary>
    /// Shows an ALERT whose single OK button destroys the box; the empty second-button text is
    /// ignored on the alert path.
    /// </summary>
    public void ErrorSelectedMessage() {
        SetMessageType(MESSAGE_TYPE.ALERT);
        string text = string.Empty;
        text = "Error: Nothing is Selected";
        string btnText = string.Empty;
        btnText = "OK";

        InstantiateMessageBox(messagetype, text, btnText, string.Empty, OnOkBtnClickDestroy);
    }
}
