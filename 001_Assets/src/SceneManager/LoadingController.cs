/*
 * Shows a loading screen with localized text, a random tip and sprite, and a bar that moves in
 * steps while the scene named by SceneManager loads asynchronously with activation held back. The
 * three in-game scenes first get two random bar steps in FirstLoad before loading starts, and
 * Update then starts SecondLoad once progress reaches 0.89. Other scenes start loading at once and
 * run SecondLoad directly. SecondLoad finishes the bar over about three seconds, clears the
 * loading flag, may stop music, and then lets the scene activate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour
{
	public Image logoImage;
	public List<Sprite> loadingImage;
	public RectTransform loadingBar;
	public Text txtLoading;
	public Text txtTips;
	
	AsyncOperation async;
	
	Image loadingObj;

	/// <summary>
	/// Starting x of the bar; InitLoadingBarLength replaces it with the bar's current world x, so
	/// only loadingBarEndX keeps its set value.
	/// </summary>
	float loadingBarX = -70.74f;
	float loadingBarEndX = 70.74f;
	float totalLoadingBarLength;
	
	float currentLoadingBarX;

	int variationLoading = 3;
	
	string nextLevelScene;

	/// <summary>
	/// Set at the start of SecondLoad so that Update, which polls every frame, starts that
	/// coroutine only once.
	/// </summary>
	bool isFinished = false;

	void Start()
	{
		loadingObj = GameObject.Find("Loading").GetComponent<Image>();
		txtLoading = GameObject.Find("LoadingText").GetComponent<Text>();
		txtTips = GameObject.Find("TipsText").GetComponent<Text>();

		txtLoading.text = LanguageManager.Instance.GetText("loading");

		LoadTips();
		InitLoadingBarLength();
		Resources.UnloadUnusedAssets();
		LoadNextLevel();
		ChangeJumpSmashLogo();
	}

	void LoadTips()
	{
		int tipCount = 19;
		// Random.Range with ints excludes the upper bound, so this yields 1 to 19, matching keys
		// tip_1 to tip_19.
		int ranInt = Random.Range(1, tipCount + 1);
		txtTips.text = LanguageManager.Instance.GetText("tip_" + ranInt.ToString());
	}

	void ChangeJumpSmashLogo()
	{
		if(DataManager.Instance.JumpSmashVersion == JumpSmashVersion.ASTRO)
		{
			logoImage.sprite = Resources.Load("ExtraPack/Astro/Loading/logo", typeof(Sprite)) as Sprite;
			logoImage.SetNativeSize();
		}
		else
		{
		}
	}

	void LoadNextLevel()
	{
		loadingObj.sprite = GetLoadingImage(loadingImage.Count);
		nextLevelScene = SceneManager.GetInstance().GetNextLevel();
		
		if(nextLevelScene == "InGameScene"
		   || nextLevelScene == "InGameDoubleScene"
		   || nextLevelScene == "InGameMultiplayerScene")
		{
			StartCoroutine(FirstLoad());
		}
		else
		{
			async = Application.LoadLevelAsync(nextLevelScene);
			async.allowSceneActivation = false;
			StartCoroutine(SecondLoad());
		}
	}

	void InitLoadingBarLength()
	{
		loadingBarX = loadingBar.transform.position.x;
		currentLoadingBarX = loadingBarX;
		totalLoadingBarLength = loadingBarEndX - loadingBarX;
	}

	/// <summary>
	/// Maps a ratio from 0 to 1 onto the bar's x range; e.g. start -70.74 and end 70.74 give a
	/// length of 141.48, so a ratio of 0.5 gives x = -70.74 + 70.74 = 0.
	/// </summary>
	float CalculateLoadingBarX(float _ratio)
	{
		float length = loadingBarEndX - loadingBarX;
		float intervalX = totalLoadingBarLength * _ratio;
		float x = loadingBarX + intervalX;

		return x;
	}

	IEnumerator FirstLoad()
	{
		// Gives 0, 1 or 2 when variationLoading is 3, and 0 falls to the default branch.
		int rand = RandomNumber(variationLoading);
		
		switch (rand)
		{
		case 1:
			yield return new WaitForSeconds(Random.Range(0.3f, 0.5f));
			WhenLoading(Random.Range(0.1f, 0.3f));
			yield return new WaitForSeconds(Random.Range(0.5f, 2f));
			WhenLoading(Random.Range(0.4f, 0.7f));
			break;
		case 2:
			yield return new WaitForSeconds(Random.Range(0.3f, 0.5f));
			WhenLoading(Random.Range(0.2f, 0.4f));
			yield return new WaitForSeconds(Random.Range(0.5f, 2f));
			WhenLoading(Random.Range(0.5f, 0.7f));
			break;
		default:
			yield return new WaitForSeconds(Random.Range(0.3f, 0.5f));
			WhenLoading(Random.Range(0.1f, 0.4f));
			yield return new WaitForSeconds(Random.Range(0.5f, 2f));
			WhenLoading(Random.Range(0.6f, 0.7f));
			break;
		}
		
		async = Application.LoadLevelAsync(SceneManager.GetInstance().GetNextLevel());
		async.allowSceneActivation = false;
		yield return async;
	}

	void Update()
	{
		// Unity holds progress at about 0.9 while activation is held back, so 0.89 marks a
		// finished load.
		if (async != null && async.progress >= 0.89 && isFinished == false)
		{
			StartCoroutine(SecondLoad());
		}
	}

	IEnumerator SecondLoad()
	{
		isFinished = true;
		yield return new WaitForSeconds(1f);
		WhenLoading(Random.Range(0.8f, 0.9f));

		yield return new WaitForSeconds(1f);
		WhenLoading(1f);

		yield return new WaitForSeconds(1f);
		SceneManager.GetInstance().SetIsLoading(false);
		if(SceneManager.GetInstance().GetIsAudioStop() && MusicPlayerManager.GetInstance() != null )
		{
			MusicPlayerManager.GetInstance().StopPlayBGM();
		}
		async.allowSceneActivation = true;
	}

	Sprite GetLoadingImage(int _value)
	{
		int ran = RandomNumber(_value);
		ran = ran % _value;
		
		return loadingImage[ran];
	}

	int RandomNumber(int _value)
	{
		// The int upper bound is exclusive, so for 3 this draws 3 to 10, and the modulo leaves 0,
		// 1 or 2.
		int ran = Random.Range(_value, _value * 4 - 1);
		ran = ran % _value;
		return ran;
	}
	
	void WhenLoading(float _value)
	{
		currentLoadingBarX = CalculateLoadingBarX(_value);
		LeanTween.moveX(loadingBar.gameObject, currentLoadingBarX, 0.5f).setEase(LeanTweenType.easeOutQuart);
	}
}
