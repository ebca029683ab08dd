/*
 * Controls a splash sequence played by the Animation component on this object. ChangeState records
 * which segment is showing, and ActiveButtonClick toggles the skip button. A touch while the
 * button is interactable jumps the clip's playback time to a fixed value for that segment, then
 * disables the button. The value comes from the global or the alternate timing fields, depending
 * on DataManager's version. After EndAnimation sets the flag, the next Update calls the manager
 * singletons and loads level 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SplashScreenController : MonoBehaviour {

	public enum SplashState
	{
		COMPANY		= 0x0000,
		PARTNER		= 0x0001,
		DISCLAIMER	= 0x0002,
		SPONSOR		= 0x0003
	};

	private Animation animationClip = null;
	private bool isAnimationEnd 	= false;

	public Button btnSkip			= null;



	private SplashState currentState = SplashState.COMPANY;

	/// <summary>
	/// Playback times in seconds used by the DEFAULT version. The second set is used for any other
	/// version.
	/// </summary>
	float globalCompanyTime		= 1.3f;
	float globalPartnerTime		= 3.3f;
	float globalDisclaimerTime	= 6.3f;
	float globalSponsorTime		= 9.3f;

	float talvirioCompanyTime			= 1.3f;
	float talvirioPartnerTime			= 3.3f;
	float talvirioSponsorTime			= 6.3f;

	void Awake()
	{
		// Caps rendering at 60 frames per second from Awake, before the splash starts playing.
		Application.targetFrameRate	= 60; 
	}

	void Start () {
		isAnimationEnd 				= false;
		animationClip				= GetComponent<Animation>();
	}

	IEnumerator WaitForAnimation (float _animationLength){

		ActiveDataManager ();

		yield return new WaitForSeconds (_animationLength);

		SceneManager.GetInstance ().LoadLevel (0);
	}

	/// <summary>
	/// Polling the flag means the load happens on the frame after EndAnimation. Clearing the flag
	/// makes the load request happen only once.
	/// </summary>
	void Update(){
		if(isAnimationEnd){

			ActiveDataManager ();
			SceneManager.GetInstance ().LoadLevel (0);

			isAnimationEnd 				= false;
		}
	}

	public void EndAnimation(){

		isAnimationEnd 				= true;
	}

	/// <summary>
	/// Reads each manager's singleton accessor and calls CurrencySystemManager. The returned
	/// references are discarded, so only the calls themselves matter.
	/// </summary>
	void ActiveDataManager(){
		DataManager 				dataManager				= DataManager.Instance;
		PlayerDataManager			playerDataManager		= PlayerDataManager.Instance;
		CurrencySystemController.Instance.CurrencySystemManager();
		TournamentDataManager		tournamentDataManager	= TournamentDataManager.GetInstance();
		AudioManager				audioManager			= AudioManager.GetInstance();
		SceneManager				sceneManager			= SceneManager.GetInstance();
	}

	public void OnScreenTouched(){

		if(btnSkip.IsInteractable() == true){

			if(DataManager.Instance.JumpSmashVersion == JumpSmashVersion.DEFAULT){
				switch(currentState)
				{
				case SplashState.COMPANY:
					SkipScreenAnimation(globalCompanyTime);
					break;
				case SplashState.DISCLAIMER:
					SkipScreenAnimation(globalDisclaimerTime);
					break;
				case SplashState.PARTNER:
					SkipScreenAnimation(globalPartnerTime);
					break;
					
				case SplashState.SPONSOR:
					SkipScreenAnimation(globalSponsorTime);
					break;
				}
			}else{
				switch(currentState)
				{
				case SplashState.COMPANY:
					SkipScreenAnimation(talvirioCompanyTime);
					break;
				// In the non-default version, DISCLAIMER jumps to the same time as COMPANY,
				// because there is no separate disclaimer time.
				case SplashState.DISCLAIMER:
					SkipScreenAnimation(talvirioCompanyTime);
					break;
				case SplashState.PARTNER:
					SkipScreenAnimation(talvirioPartnerTime);
					break;
					
				case SplashState.SPONSOR:
					SkipScreenAnimation(talvirioSponsorTime);
					break;
				}
			}

			ActiveButtonClick(0);
		}
	}

	public void ChangeState(SplashState _state){
		currentState = _state;
	}

	/// <summary>
	/// 0 disables the skip button, 1 enables it, and any other value disables it.
	/// </summary>
	public void ActiveButtonClick(int _state){

		switch(_state){
		case 0:
			btnSkip.interactable = false;
			break;
		case 1:
			btnSkip.interactable = true;
			break;
		default:
			btnSkip.interactable = false;
			break;
		}

	}

	public void SkipScreenAnimation(float _time){
		if(DataManager.Instance.JumpSmashVersion == JumpSmashVersion.DEFAULT){
			// Setting time on the named AnimationState moves playback of that clip. The clip name
			// follows the same version check as OnScreenTouched.
			animationClip["SplashScreen"].time			= _time;
		}else{
			animationClip["SplashScreen_Talvirio"].time			= _time;
		}
	}
}
