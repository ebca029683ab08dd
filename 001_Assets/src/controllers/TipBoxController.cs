/*
 * Closes the tip box. If its UIController was found, an OK click plays the click sound, starts the
 * deactivate transition and destroys the TipBox object when that transition completes. Otherwise
 * it destroys the object immediately.
 */
using UnityEngine;

public class TipBoxController : MonoBehaviour {

	UIController tipBoxUiController;
	GameObject tipBoxObject;
	UIAudio	uiAudio;

	void Start () {
		tipBoxUiController		= GameObject.Find("TipBoxUIController").GetComponent<UIController>();
		tipBoxObject			= GameObject.Find("TipBox");
		uiAudio					= GameObject.Find("UIAudio").GetComponent<UIAudio>();
	}

	public void OnClickOkButton(){
		if(tipBoxUiController != null){

			if(uiAudio != null){
				uiAudio.OnButtonClicked ();
			}
	
			tipBoxUiController.ActivateUI(false, "TipBox");
			tipBoxUiController.OnCompleteTransition += DestroyTipBox;
		}else{
			DestroyTipBox ();
		}
	}

	public void DestroyTipBox(){
		DestroyImmediate (tipBoxObject);
	}
}
