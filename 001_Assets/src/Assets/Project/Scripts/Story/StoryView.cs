/*
 * Holds the story screen's UI elements and binds each one in Awake by finding scene objects by
 * name. It renders what StoryManager sends: the name text, a portrait set to native size, and
 * dialog typed out by TyperAnimationManager. A null name or dialog, or a missing sprite, is only
 * logged and leaves the UI unchanged. When typing completes it shows the continue text, and Start
 * begins the looping story music.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryView : MonoBehaviour {

	CharacterData characterID;


	public string characterImgPath						= "Assets/Assets/Ui/Story/";

	public Text characterName;
	public Text dialogText;
	public Text continueTxt;
	public Image buttonImage;
	public Button screenButton;
	public Image characterImg;
	
	public bool isTypeFinish						= false;
	public float startDelay							= 1f;
	public float endDelay							= 1f;
	private float typeDelay							= 0.02f;

	void Awake () {
		continueTxt			 		= GameObject.Find("ContinueTxt").GetComponent<Text>() as Text;

		characterName 				= GameObject.Find("CharacterNameTxt").GetComponent<Text>() as Text;
		dialogText					= GameObject.Find("DialogTxt").GetComponent<Text>() as Text;
		buttonImage 				= GameObject.Find("Button").GetComponent<Image>() as Image;
		// The Image and the Button both come from the same object named "Button".
		screenButton				= GameObject.Find("Button").GetComponent<Button>() as Button;

		characterImg				= GameObject.Find("CharacterImg").GetComponent<Image>() as Image;
	}

	void Start(){
		PlayStoryModeMusic ();
	}
	
	public void SetContinueTextActive (bool _Active = false){
		if(continueTxt.gameObject != null){
			continueTxt.gameObject.SetActive(_Active);
		}
	}
	
	public void InitCharacterName(string _name){
		if(_name == null){
			Debug.Log("Name Not Found");
		}else{
			characterName.text = _name;
		}
	}
	
	public void InitDialog(string _dialog){
		if(_dialog == null){
			Debug.Log("Dialog Not Found");
		}else{
				// Typing starts with zero start and end delays and 0.02 between characters, and
				// OnTypeFinish is the completion callback.
				TyperAnimationManager.Instance.EnableTyping(dialogText,_dialog,OnTypeFinish,0f,0f,0.02f);
		}
	}

	public void SkipDialog(string _dialog){
		if(_dialog == null){
			Debug.Log("Dialog Not Found");
		}else{
			TyperAnimationManager.Instance.SkipTyping(dialogText,_dialog);
		}
	}
	
	public void OnTypeFinish(){
		SetContinueTextActive (true);
		isTypeFinish = true;
	}
	
	public void InitCharacterAvatar(Sprite _sprite){
		if(_sprite){	
			characterImg.sprite 					= _sprite;
			characterImg.SetNativeSize();
		}else{
			Debug.Log("Sprite Not Found");
		}
	}

	void PlayStoryModeMusic(){
		AudioManager.GetInstance().SetLoop(true,ChannelType.BACKGROUND);
		AudioManager.GetInstance().PlayAudio(ChannelType.BACKGROUND,"StoryBgm");
	}
}
