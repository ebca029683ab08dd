/*
 * Hands the locker room managers the inspector-wired texts, bars, buttons and animators, and gives
 * them show/hide calls. Top-level panels are never switched directly: each goes through
 * UIController by name, and ShowUI only asks for a change when the panel's state differs, so a
 * repeated call does not start a second tween. Sub-panels and single buttons are switched with
 * SetActive instead. activeUIMenu is the only state kept; ActiveUIMenu must be called on entering
 * a menu, or HideAllUI will leave that menu's panels on screen.
 */
using UnityEngine;
using UnityEngine.UI;

// The locker room's UI (on "LockerRoomController"): the header, the main panel and the panels of its four
// menus (CustoMe, OverallStat, Training, GameShop), with the texts, bars and buttons the managers fill.
// Panels come and go through the scene's "UIController" under these names: "Header", "MainPanel",
// "OverallStat", "Training Board", "Training Wheel", "Training Popup", "GameShop" ("Customization" is
// moved by LockerRoomManager itself).
public class LockerRoomView : MonoBehaviour
{
	#region Header
	public Text title_Scene_txt;
	public Button title_OK_btn;
	public Text title_OK_btn_txt;
	public Button title_back_btn;
	public Text title_back_btn_txt;
	#endregion

	#region Overall Stat
	public GameObject os_glowBar;
	public Button playerstat_btn, tournament_btn, multiplayer_btn;
	public Text playerstat_txt, tournament_txt, multiplayer_txt;
	public Animator playerstat_anim, tournament_anim, multiplayer_anim;
	public GameObject os_playerstat_panel, os_tournament_panel, os_multiplayer_panel;

	public Image a_offense_stat_img, a_defense_stat_img, a_accuracy_stat_img;
	public Text a_offense_value_txt, a_defense_value_txt, a_accuracy_value_txt;

	public Text os_playtime_txt, os_smashspeed_txt, os_smashattempt_txt, os_netshot_txt, os_rallycount_txt;
	public Text os_open_played_txt, os_open_win_txt, os_open_lose_txt;
	public Text os_grand_played_txt, os_grand_win_txt, os_grand_lose_txt;
	public Text os_master_played_txt, os_master_win_txt, os_master_lose_txt;
	public Text os_rank_txt;
	public Text os_mp_played_txt, os_mp_win_txt, os_mp_lose_txt, os_mp_winrate_txt, os_mp_ranking_txt;
	#endregion

	#region Training
	public Text indication_header_txt, indication_sub_txt;
	public Image timer_img;
	public Button offense_train_btn, defense_train_btn, accuracy_train_btn;
	public Text offense_train_txt, defense_train_txt, accuracy_train_txt;
	public Animator offense_train_btn_anim, defense_train_btn_anim, accuracy_train_btn_anim;
	public Text offense_coin_txt, defense_coin_txt, accuracy_coin_txt;
	public Image offense_value_img, defense_value_img, accuracy_value_img;
	public Text offense_value_txt, defense_value_txt, accuracy_value_txt;
	#endregion

	#region Game Shop
	public GameObject gs_glowBar;
	public Button racquet_btn, clothes_btn, pants_btn, shoes_btn;
	public Text racquet_txt, clothes_txt, pants_txt, shoes_txt;
	public Animator racquet_anim, clothes_anim, pants_anim, shoes_anim;
	public RectTransform racquet_rect, clothes_rect, pants_rect, shoes_rect;
	public PointerClickHandler scrollRectHandler;

	public Text page_txt, item_txt;
	public Text offense_item_txt, defense_item_txt, accuracy_item_txt;
	public Image offense_wheel_base_img, defense_wheel_base_img, accuracy_wheel_base_img;
	public Image offense_wheel_plus_img, defense_wheel_plus_img, accuracy_wheel_plus_img;
	public Image offense_wheel_minus_img, defense_wheel_minus_img, accuracy_wheel_minus_img;
	public Text offense_wheel_value_txt, defense_wheel_value_txt, accuracy_wheel_value_txt;

	public Button purchase_btn, unable_purchase_btn, equip_btn, equipped_btn;
	public Text purchase_coins_txt;
	public GameObject jsCoin, jsGold;
	public Button back_item_btn, next_item_btn;
	#endregion

	private UIController uiController;
	/// <summary>
	/// Empty means no menu; HideAllUI reads it to choose which extra panels to hide.
	/// </summary>
	private string activeUIMenu = string.Empty;

	private UIController UI
	{
		get
		{
			// Found once and cached. Unity's == treats a destroyed component as null, so after the
			// controller is destroyed the next access searches the scene again.
			if (uiController == null)
				uiController = GameObject.Find("UIController").GetComponent<UIController>();
			return uiController;
		}
	}

	#region UI Menu
	// The menu being entered ("CustoMe", "OverallStat", "Training", "GameShop"): HideAllUI hides its panels.
	public void ActiveUIMenu(string _menu)
	{
		activeUIMenu = _menu;
	}

	// Back at the main panel: no menu is open.
	public void DisableUIMenu()
	{
		activeUIMenu = string.Empty;
	}

	// Hides the header, the main panel and the open menu's panels.
	public void HideAllUI()
	{
		ShowHeader(false);
		ShowMainPanel(false);
		// Only three menus have panels here. "CustoMe", an empty value or any other name falls
		// through, so only the header and main panel are hidden.
		switch (activeUIMenu)
		{
		case "OverallStat":
			ShowOverallStat(false);
			break;
		case "Training":
			ShowTrainingBoard(false);
			ShowTrainingWheel(false);
			// The popup has no wrapper method of its own and is hidden by name here.
			ShowUI("Training Popup", false);
			break;
		case "GameShop":
			ShowGameShop(false);
			break;
		}
	}

	public bool CheckIsTransiting()
	{
		// True while UIController counts any running panel tween.
		return UI.CheckTotalTweening() > 0;
	}

	public bool CheckIfActiveUI(string _name)
	{
		return UI.CheckIsActive(_name);
	}

	public void ShowHeader(bool _value)
	{
		ShowUI("Header", _value);
	}

	public void ShowMainPanel(bool _value)
	{
		ShowUI("MainPanel", _value);
	}

	// Moves a panel in or out unless it already is so.
	private void ShowUI(string _name, bool _value)
	{
		// Skipping a panel already in the wanted state keeps ActivateUI from moving it in or out a
		// second time.
		if (UI.CheckIsActive(_name) != _value)
			UI.ActivateUI(_value, _name);
	}
	#endregion

	#region Overall Stat
	public void ShowOverallStat(bool _value)
	{
		ShowUI("OverallStat", _value);
	}

	public void ShowOS_PlayerStat(bool _value)
	{
		// The three stat tabs swap instantly with SetActive. They are not tweened through
		// UIController.
		os_playerstat_panel.SetActive(_value);
	}

	public void ShowOS_Tournament(bool _value)
	{
		os_tournament_panel.SetActive(_value);
	}

	public void ShowOS_Multiplayer(bool _value)
	{
		os_multiplayer_panel.SetActive(_value);
	}

	public void SetOverallStatText()
	{
		// Labels come from LanguageManager keys each time this runs, so calling it again shows the
		// current language.
		playerstat_txt.text = LanguageManager.Instance.GetText("os_playerstat");
		tournament_txt.text = LanguageManager.Instance.GetText("os_tournament");
		multiplayer_txt.text = LanguageManager.Instance.GetText("os_multiplayer");
	}

	public void SetPlayerStatText(string _playTime, string _smashSpeed, string _smashAttempt, string _netShot, string _rallyCount)
	{
		// Values arrive already formatted as strings, and the view copies them as they are.
		os_playtime_txt.text = _playTime;
		os_smashspeed_txt.text = _smashSpeed;
		os_smashattempt_txt.text = _smashAttempt;
		os_netshot_txt.text = _netShot;
		os_rallycount_txt.text = _rallyCount;
	}

	public void SetTournamentText(string _openPlayed, string _openWin, string _openLose,
		string _grandPlayed, string _grandWin, string _grandLose,
		string _masterPlayed, string _masterWin, string _masterLose, string _rank)
	{
		// The arguments are positional (played, win, lose for each of open, grand and master, then
		// rank). Passing them in another order puts a number under the wrong label without any
		// error.
		os_open_played_txt.text = _openPlayed;
		os_open_win_txt.text = _openWin;
		os_open_lose_txt.text = _openLose;
		os_grand_played_txt.text = _grandPlayed;
		os_grand_win_txt.text = _grandWin;
		os_grand_lose_txt.text = _grandLose;
		os_master_played_txt.text = _masterPlayed;
		os_master_win_txt.text = _masterWin;
		os_master_lose_txt.text = _masterLose;
		os_rank_txt.text = _rank;
	}

	public void SetMultiplayerText(string _played, string _win, string _lose, string _winRate, string _ranking)
	{
		// The win rate and ranking arrive as ready-made strings and are not computed from the
		// played, win and lose counts.
		os_mp_played_txt.text = _played;
		os_mp_win_txt.text = _win;
		os_mp_lose_txt.text = _lose;
		os_mp_winrate_txt.text = _winRate;
		os_mp_ranking_txt.text = _ranking;
	}
	#endregion

	#region Training
	public void ShowTrainingWheel(bool _value)
	{
		ShowUI("Training Wheel", _value);
	}

	public void ShowTrainingBoard(bool _value)
	{
		ShowUI("Training Board", _value);
	}

	public void SetTrainingBoardText()
	{
		offense_train_txt.text = LanguageManager.Instance.GetText("offense");
		defense_train_txt.text = LanguageManager.Instance.GetText("defense");
		accuracy_train_txt.text = LanguageManager.Instance.GetText("accuracy");
	}
	#endregion

	#region Game Shop
	public void ShowGameShop(bool _value)
	{
		ShowUI("GameShop", _value);
	}

	public void SetGameShopText()
	{
		racquet_txt.text = LanguageManager.Instance.GetText("gs_racquet");
		clothes_txt.text = LanguageManager.Instance.GetText("gs_clothes");
		pants_txt.text = LanguageManager.Instance.GetText("gs_pants");
		shoes_txt.text = LanguageManager.Instance.GetText("gs_shoes");
	}

	public void ShowItemListRect(RectTransform _rect, bool _value)
	{
		// Switches the whole item list on or off at once, which is how one category's list is
		// swapped for another.
		_rect.gameObject.SetActive(_value);
	}

	// Lays the list's item images side by side, one page each: the list is scaled to its item count,
	// so each child is scaled back to one page wide and put at its page.
	public void SetUpItemLayout(RectTransform _rect)
	{
		int count = _rect.childCount;
		// rect.width is the list's own unscaled width, so the positions below are in the list's
		// local space.
		float width = _rect.rect.width;
		for (int i = 0; i < count; i++)
		{
			Transform item = _rect.GetChild(i);
			// A scale of 1/count cancels the list's stretch to count pages. For example, with 3
			// items each child gets an x scale of 1/3.
			item.localScale = new Vector3(1f / count, 1f, 1f);
			// Each item is centred in its slot. For width 300 and count 3, the slots are 100 wide
			// and the items land at x = -100, 0 and 100. With no children the loop never runs, so
			// a count of 0 is never divided by.
			item.localPosition = new Vector3((i + 0.5f) * width / count - width / 2f, item.localPosition.y, 0f);
		}
	}

	public void ShowBackItemButton(bool _value)
	{
		// The back and next arrows are shown or hidden one by one, so the caller decides when each
		// applies.
		back_item_btn.gameObject.SetActive(_value);
	}

	public void ShowNextItemButton(bool _value)
	{
		next_item_btn.gameObject.SetActive(_value);
	}
	#endregion
}
