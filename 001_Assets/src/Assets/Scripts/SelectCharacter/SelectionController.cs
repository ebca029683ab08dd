using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The exhibition selection screen's coordinator, on the screen's root beside SelectionView: it creates the
// steps as its children (game type, then the player's and the AI's characters, the stadium and the winning
// score), wires them to the view and, on Next, checks and saves every step and shows the JS+ shop step
// (supershot and stamina charges), where Next loads the match and Back returns to the picks; Back from the
// picks returns to the menu. A tap on a choice opens its grid (Next keeps the pick, Back reverts it).
public class SelectionController : MonoBehaviour
{
	const int SINGLE_MATCH_SCENE = 3;
	const int DOUBLE_MATCH_SCENE = 4;

	SelectionView view;
	JSShopManager jsShop;
	bool shopStep;
	GameTypeSelectionController gameTypeSelection;
	List<ISelection> steps = new List<ISelection>();

	// The choice grid open (0 none, 1 player, 2 opponent, 3 stadium) and how Back reverts its pick.
	int bigBox;
	Action[] revertPick = new Action[4];

	void Start()
	{
		view = GetComponent<SelectionView>();
		jsShop = GameObject.Find("JSShopManager").GetComponent<JSShopManager>();

		// The menu chose the game type; else the game type step asks for it.
		gameTypeSelection = AddStep<GameTypeSelectionController>("GameTypeSelection");
		gameTypeSelection.SetDataReference();

		GameType type = DataManager.Instance.GetCurrentGameType();
		if (type == GameType.SINGLE || type == GameType.DOUBLE)
			OnGameTypeSelected();
		else
			gameTypeSelection.OnSubmitGameType += OnGameTypeSelected;
	}

	void OnGameTypeSelected()
	{
		gameTypeSelection.enabled = false;

		if (DataManager.Instance.GetCurrentGameType() == GameType.DOUBLE)
		{
			AddDoubleCharacters(1, PlayerType.PLAYER, view.player1SlideArea, view.playerSelectionUI, view.player1Name, view.player1Country);
			AddDoubleCharacters(2, PlayerType.AI, view.player2SlideArea, view.opponentSelectionUI, view.player2Name, view.player2Country);
		}
		else
		{
			AddSingleCharacter(1, PlayerType.PLAYER, view.player1SlideArea, view.playerSelectionUI, view.player1Name, view.player1Country);
			AddSingleCharacter(2, PlayerType.AI, view.player2SlideArea, view.opponentSelectionUI, view.player2Name, view.player2Country);
		}

		StadiumSelectionController stadium = AddStep<StadiumSelectionController>("StadiumSelection");
		stadium.SetDataReference();
		stadium.SetScrollingObject(view.stadiumSlideArea.gameObject, view.stadiumSelectionUI);
		stadium.OnUpdateUI += view.ActiveStadiumTextFade;
		stadium.OnAvatarPointerUp += (GameObject _box) => { if (bigBox == 3) stadium.OnAvatarClicked(BoxId(_box)); };
		stadium.InitUI(view.stadiumCountry, view.stadiumName);
		AddBigBox(3, view.stadiumSlideArea, stadium.OnSaveLastPicked, () => stadium.OnAvatarClicked(0, false));

		ScoreSelectionController score = AddStep<ScoreSelectionController>("ScoreSelection");
		score.SetDataReference();
		score.InitUI(view.points);
		score.OnUpdateUI += view.ActiveScoreTextFade;
		view.pointsPrevious.onClick.AddListener(score.OnSelectPrevious);
		view.pointsNext.onClick.AddListener(score.OnSelectNext);
		view.scoreSlideArea.OnDragtoLeft += score.OnSelectNext;
		view.scoreSlideArea.OnDragtoRight += score.OnSelectPrevious;

		view.nextButton.onClick.AddListener(OnNext);
		view.backButton.onClick.AddListener(OnBack);

		view.OnTransitionComplete = () => view.OnEnableInput = true;
		ShowSelection(true);
	}

	void AddSingleCharacter(int _box, PlayerType _type, PointerClickHandler _slideArea, GameObject _grid, Text _name, Text _country)
	{
		SingleCharacterSelectionController character = AddStep<SingleCharacterSelectionController>(_type + "Selection");
		character.SelectionType = _type;
		character.SetDataReference();
		character.SetScrollingObject(_slideArea.gameObject, _grid);
		character.OnUpdateUI += () => view.ActiveCharacterTextFade(_type);
		character.OnUpdateStatBox += (PlayerType _player, CharacterData _data) => UpdateStats(_player, _data.Offense, _data.Defense, _data.Accuracy);
		character.OnAvatarPointerUp += (GameObject _avatar) => { if (bigBox == _box) character.OnAvatarClicked(BoxId(_avatar)); };
		character.InitUI(_name, _country);
		AddBigBox(_box, _slideArea, character.OnSaveLastPicked, () => character.OnAvatarClicked(0, false));
	}

	// A doubles side picks a country: its two characters.
	void AddDoubleCharacters(int _box, PlayerType _type, PointerClickHandler _slideArea, GameObject _grid, Text _name, Text _country)
	{
		DoubleCharacterSelectionController pair = AddStep<DoubleCharacterSelectionController>(_type + "Selection");
		pair.SelectionType = _type;
		pair.SetDataReference();
		pair.SetScrollingObject(_slideArea.gameObject, _grid);
		pair.OnUpdateUI += () => view.ActiveCharacterTextFade(_type);
		pair.OnUpdateStatBox += (PlayerType _player, CharacterData _first, CharacterData _second) =>
			UpdateStats(_player, (_first.Offense + _second.Offense) / 2, (_first.Defense + _second.Defense) / 2, (_first.Accuracy + _second.Accuracy) / 2);
		pair.OnAvatarPointerUp += (GameObject _avatar) => { if (bigBox == _box) pair.OnAvatarClicked(BoxId(_avatar)); };
		pair.InitUI(_name, _country);
		AddBigBox(_box, _slideArea, pair.OnSaveLastPicked, () => pair.OnAvatarClicked(0, false));
	}

	T AddStep<T>(string _name) where T : MonoBehaviour, ISelection
	{
		GameObject step = new GameObject(_name);
		step.transform.SetParent(transform);
		T selection = step.AddComponent<T>();
		if (!(selection is GameTypeSelectionController))
			steps.Add(selection);
		return selection;
	}

	// A tap on a choice (no swipe) keeps its pick, for Back to revert to, and opens its grid of boxes.
	void AddBigBox(int _box, PointerClickHandler _slideArea, Action _save, Action _revert)
	{
		revertPick[_box] = _revert;
		_slideArea.OnPointerUpCallback += () =>
		{
			if (!view.OnEnableInput || bigBox != 0)
				return;

			_save();
			bigBox = _box;
			ShowBigBox(true);
		};
	}

	// Boxes are named "<id>_...": a character or stadium id, or a doubles country's place (from 1).
	static int BoxId(GameObject _box)
	{
		return int.Parse(_box.name.Split('_')[0]);
	}

	void UpdateStats(PlayerType _player, int _offense, int _defense, int _accuracy)
	{
		view.UpdateStatBar(_player, 1, _offense);
		view.UpdateStatBar(_player, 2, _defense);
		view.UpdateStatBar(_player, 3, _accuracy);
	}

	void CloseBigBox(bool _revert)
	{
		if (_revert)
			revertPick[bigBox]();

		ShowBigBox(false);
		bigBox = 0;
	}

	public void OnNext()
	{
		if (!view.OnEnableInput)
			return;

		if (bigBox != 0)
		{
			CloseBigBox(false);
			return;
		}

		if (shopStep)
		{
			int scene = DataManager.Instance.GetCurrentGameType() == GameType.DOUBLE ? DOUBLE_MATCH_SCENE : SINGLE_MATCH_SCENE;
			view.OnEnableInput = false;
			view.ActiveTopBanner(false, 0f);
			jsShop.completeTransitionAction = () => SceneManager.GetInstance().LoadLevel(scene);
			jsShop.DeactivateJSPlusPanel();
			return;
		}

		foreach (ISelection step in steps)
		{
			if (!step.OnCheckDataAvailability())
				return;
		}

		foreach (ISelection step in steps)
			step.OnSubmitSelection();

		ShowShop(true);
	}

	public void OnBack()
	{
		if (!view.OnEnableInput)
			return;

		if (bigBox != 0)
		{
			CloseBigBox(true);
			return;
		}

		if (shopStep)
		{
			ShowShop(false);
			return;
		}

		view.OnTransitionComplete = () => SceneManager.GetInstance().BackToMenu();
		ShowSelection(false);
	}

	// The view's transitions end through the tweens' callbacks (UIController's OnCompleteTransition).
	void ShowSelection(bool _control)
	{
		view.OnEnableInput = false;
		view.ActiveSelection(_control);
	}

	// The JS+ step: the picks slide out, then the shop in; back: the shop out, then the picks in.
	void ShowShop(bool _control)
	{
		view.OnEnableInput = false;
		shopStep = _control;
		if (_control)
		{
			view.txtNext.text = LanguageManager.Instance.GetText("start");
			jsShop.completeTransitionAction = () => view.OnEnableInput = true;
			view.OnTransitionComplete = jsShop.ActivateJSPlusPanel;
			view.ActiveJSShopPanel(false);
		}
		else
		{
			view.txtNext.text = LanguageManager.Instance.GetText("next");
			view.OnTransitionComplete = () => view.OnEnableInput = true;
			jsShop.completeTransitionAction = () => view.ActiveJSShopPanel(true);
			jsShop.DeactivateJSPlusPanel();
		}
	}

	void ShowBigBox(bool _control)
	{
		view.OnEnableInput = false;
		view.OnActiveBigBox(_control, bigBox);
	}
}
