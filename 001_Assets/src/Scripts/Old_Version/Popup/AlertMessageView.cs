/*
 * Binds the text and button references of a popup whose layout is chosen by
 * AlertMessageController.Instance.messagetype in Awake. A confirm popup gets a message and two
 * buttons, an alert one button, and a dialog one button plus an image. The Init methods then fill
 * in texts and attach click callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertMessageView : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares it, and the view that ran Awake most recently determines
    /// which Text these calls write to.
    /// </summary>
    private static Text             messageTxt;

    public Button                   btn_1;
    private static Text             btn_1_Txt;

    public Button                   btn_2;
    private static Text             btn_2_Txt;

    public Image                    dialogImg;

    // Use this for initialization
    void Awake ()
    {
        // The message type is read only here, so changing it after Awake does not rebind anything.
        if(AlertMessageController.Instance.messagetype == AlertMessageController.MESSAGE_TYPE.CONFIRM)
        {
            messageTxt  = gameObject.transform.FindChild("ConfirmationPopUpBox/Text").gameObject.GetComponent<Text>();

            btn_1       = gameObject.transform.FindChild("btn_1").gameObject.GetComponent<Button>();
            btn_1_Txt   = gameObject.transform.FindChild("btn_1/Text").gameObject.GetComponent<Text>();
        
            btn_2       = gameObject.transform.FindChild("btn_2").gameObject.GetComponent<Button>();
            btn_2_Txt   = gameObject.transform.FindChild("btn_2/Text").gameObject.GetComponent<Text>();
        }

        if(AlertMessageController.Instance.messagetype == AlertMessageController.MESSAGE_TYPE.ALERT)
        {
            messageTxt  = gameObject.transform.FindChild("AlertPopUpBox/Text").gameObject.GetComponent<Text>();

            btn_1       = gameObject.transform.FindChild("btn_1").gameObject.GetComponent<Button>();
            btn_1_Txt   = gameObject.transform.FindChild("btn_1/Text").gameObject.GetComponent<Text>();
        }

        if(AlertMessageController.Instance.messagetype == AlertMessageController.MESSAGE_TYPE.DIALOG)
        {
            messageTxt  = gameObject.transform.FindChild("DialogPopUpBox/Text").gameObject.GetComponent<Text>();

            btn_1       = gameObject.transform.FindChild("btn_1").gameObject.GetComponent<Button>();
            btn_1_Txt   = gameObject.transform.FindChild("btn_1/Text").gameObject.GetComponent<Text>();

            dialogImg   = gameObject.transform.FindChild("DialogImage").gameObject.GetComponent<Image>();
        }
    }

    public void InitMessageText(string _text)
    {
        messageTxt.text = _text;
    }

    public void InitButton1Text(string _btn1text)
    {
        btn_1_Txt.text = _btn1text;
    }

    public void InitButton2Text(string _btn2text)
    {
        // Only CONFIRM popups assign btn_2_Txt in Awake, so call this only for that type.
        btn_2_Txt.text = _btn2text;
    }

    public void InitButton1(System.Action _callback)
    {
        // AddListener accumulates; calling this twice makes a single click run both callbacks.
        btn_1.onClick.AddListener(() => { _callback(); });
    }

    public void InitButton2(System.Action _callback)
    {
        btn_2.onClick.AddListener(() => { _callback(); });
    }
}
