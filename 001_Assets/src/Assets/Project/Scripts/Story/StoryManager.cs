/*
 * Drives one story screen. On Awake it resolves the unlocked character through
 * TournamentDataManager and DataManager, then sends that character's name, portrait and localized
 * dialog to StoryView. The dialog chosen depends on the tournament's story state, and StoryView
 * then starts typing it. The first screen click finishes the typing and shows the continue text. A
 * later click fades to black through ScreenFaderManager. When the fade ends, the stored storyState
 * picks the scene to load and the background music is stopped.
 */
using UnityEngine;

public class StoryManager : MonoBehaviour {

	private StoryView storyView;
	private ScreenFaderManager screenFader;
	private TyperAnimationManager typerManager;
	private Sprite characterAvatar;
	private CharacterData characterID;

	public StoryState storyState					=StoryState.DEFAULT;
	private string characterName					 = string.Empty;
	private string dialog							 = string.Empty;

	void Awake () {
		typerManager 					= TyperAnimationManager.Instance;

		storyView 						= GameObject.Find("StoryScript").GetComponent<StoryView>();
		screenFader 					= GameObject.Find("screenFader").GetComponent<ScreenFaderManager>();

		// This runs only after typerManager and storyView are assigned, because SetStory reads
		// typerManager.isTypeFinish and writes into StoryView. The flag is then reset to false, so
		// the first click skips the typing instead of fading out.
		SetStory(TournamentDataManager.GetInstance().GetStoryState());

		typerManager.isTypeFinish 				= false;
		storyView.SetContinueTextActive(false);

	}
	
	public void SetStoryState(StoryState _storyState){
		storyState= StoryState.PREMATCH;

		storyState= _storyState;

	}

	public StoryState GetStoryState(){
		return storyState;
	}

	public void SetCharacterName(string _characterName){
		characterName = _characterName;

		storyView.InitCharacterName(characterName);
	}

	public void SetPrematchDialog(string _characterPrematchDialog){
		dialog 					= LanguageManager.Instance.GetText(_characterPrematchDialog);
			
			if (!typerManager.isTypeFinish) {
			
					storyView.InitDialog(dialog);
				} else {
					storyView.InitDialog(dialog);
				}
	
	}

	public void SetWinDialog(string _characterWinDialog){
		dialog 					= LanguageManager.Instance.GetText(_characterWinDialog);
		
		if (!typerManager.isTypeFinish) {
			
			storyView.InitDialog(dialog);
		} else {
			storyView.InitDialog(dialog);
		}
	}
	public void SetLoseDialog(string _characterLoseDialog){
		dialog 					= LanguageManager.Instance.GetText(_characterLoseDialog);
		
		if(!typerManager.isTypeFinish){
			
			storyView.InitDialog(dialog);
		}else{
			storyView.InitDialog(dialog);
		}
	
	}

	public void SetCharacterAvatar(Sprite _characterImg){
		characterAvatar				= _characterImg;

		storyView.InitCharacterAvatar(characterAvatar);
	}

	/// <summary>
	/// GetCharacter must run first so that characterID is set before its name, sprite and dialog
	/// keys are read. An unmatched state leaves storyState at DEFAULT, so OnFadeToBlackComplete
	/// later loads no scene.
	/// </summary>
	public void SetStory(StoryState _storyState = StoryState.DEFAULT){

		GetCharacter ();

		SetCharacterName(characterID.FullName);

		SetCharacterAvatar(characterID.dialogSprite);
		switch(_storyState){
		case StoryState.PREMATCH:
			SetStoryState(StoryState.PREMATCH);
			SetPrematchDialog(characterID.dialogPreMatch);
			break;

		case StoryState.WIN:
			SetStoryState(StoryState.WIN);
			SetWinDialog(characterID.dialogWin);
			break;
		
		case StoryState.LOSE:
			SetStoryState(StoryState.LOSE);
			SetLoseDialog(characterID.dialogLose);
			break;
		default:
			storyState = StoryState.DEFAULT;
			Debug.Log("Error: WrongState!");
			break;
		}
	}

	public void GetCharacter(){
		characterID			= DataManager.Instance.GetCharacterDataById(TournamentDataManager.GetInstance().GetUnlockedCharacter());
	}

	/// <summary>
	/// A click works in two steps. While typing is unfinished, SkipDialog writes the full text and
	/// the flag is set. Once typing is finished, a click starts the fade and disables the button,
	/// so further clicks cannot start another fade.
	/// </summary>
	public void OnScreenClick(){

		if(typerManager.isTypeFinish){
			screenFader.FadeToBlack(OnFadeToBlackComplete);
			storyView.SetContinueTextActive(false);
			storyView.screenButton.interactable = false;
		}else{
			storyView.SkipDialog (dialog);
			typerManager.isTypeFinish = true;
			storyView.SetContinueTextActive(true);
		}

	}

	/// <summary>
	/// PREMATCH loads level 3, and WIN and LOSE both load level 9. Each branch resets storyState to
	/// DEFAULT before loading, so none of the later checks in this method match again.
	/// </summary>
	public void OnFadeToBlackComplete(){
		if(storyState == StoryState.PREMATCH){
			SetStoryState(StoryState.DEFAULT);
			SceneManager.GetInstance().LoadLevel(3);
		}
		if(storyState == StoryState.LOSE){
			SetStoryState(StoryState.DEFAULT);
			SceneManager.GetInstance().LoadLevel(9);
		}
		if(storyState == StoryState.WIN){
			SetStoryState(StoryState.DEFAULT);
			SceneManager.GetInstance().LoadLevel(9);
		}

		StopStoryModeMusic ();
	}

	void StopStoryModeMusic(){
		AudioManager.GetInstance().StopAudio(ChannelType.BACKGROUND);
	}
}
