using UnityEngine;
using UnityEngine.UI;

// The main menu's start page, shown on the first launch of a run ("tap to start"): a tap leaves it
// for the home page, as the Home tab would.
public class StartPageView : MonoBehaviour
{
	public Button btnStart;
	public Text txtTapToStart;

	UIController uiController;
	MainMenuManager mainMenuManager;
	MainMenuView mainMenuView;
	bool isInit;

	void Start()
	{
		// Only the first launch shows it: MainMenuManager inits it then.
		if (!isInit)
			gameObject.SetActive(false);
	}

	public void InitStartPage()
	{
		isInit = true;
		uiController = GameObject.Find("UIController").GetComponent<UIController>();
		mainMenuManager = FindObjectOfType<MainMenuManager>();
		mainMenuView = mainMenuManager.GetComponent<MainMenuView>();

		txtTapToStart.text = LanguageManager.Instance.GetText("tap_to_start");
		btnStart.onClick.AddListener(OnStartClicked);

		DisplayStartPage(true);
	}

	void OnStartClicked()
	{
		if (uiController.CheckTotalTweening() > 0)
			return;

		btnStart.interactable = false;
		mainMenuManager.OnButtonClicked((int)MainMenuManager.MainMenuSub.HOME);
	}

	public void DisplayStartPage(bool _control)
	{
		if (_control)
		{
			gameObject.SetActive(true);
			btnStart.interactable = true;
			uiController.ActivateUI(true, "StartPage");
			return;
		}

		uiController.ActivateUI(false, "StartPage");

		if (uiController.CheckTotalTweening() > 0)
			uiController.AddOnCompleteTransition(OnHideComplete);
		else
			OnHideComplete();
	}

	// Once the page is out, the menu brings in its home page.
	void OnHideComplete()
	{
		uiController.OnCompleteTransition -= OnHideComplete;
		gameObject.SetActive(false);

		if (mainMenuView.OnReposMainUI != null)
			mainMenuView.OnReposMainUI();
	}
}
