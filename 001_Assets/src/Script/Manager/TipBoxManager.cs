/*
 * Shows a one-time help popup for each scene and a random tip-of-the-day popup. ShowTipBox asks
 * CheckData whether the scene's counter in TipBoxData.Instance is still 0. If it is, GenerateTips
 * picks localized header and body keys for that scene, and InstantiateTipBox spawns the TipBox
 * prefab and fills its texts. The counter is then set to 1 and PlayerDataManager saves the tip
 * data, so a scene's tip appears once until that saved counter is reset. RandomTip skips the
 * counter check and goes straight to InstantiateTipBox.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipBoxManager : MonoBehaviour
{
	#region " Variable "

	// static
	public static readonly TipBoxManager Instance = new TipBoxManager();

	#endregion

	#region " Method "

	/// <summary>
	/// Returns true only when the scene's TipBoxData counter equals 0, meaning its tip has not been
	/// shown yet. Any nonzero value, such as the 1 written by ShowTipBox, gives false.
	/// </summary>
	private bool CheckData(SceneState _scene)
	{
		bool check = false;
		switch(_scene)
		{
		case SceneState.HOMEMENU :  
			{
				if(TipBoxData.Instance.HomeMenu == 0)
				{
					check = true;
				}
				else
				{
					check = false;
				}
			}
			break;

		case SceneState.PLAYMENU :  
			{
				if(TipBoxData.Instance.PlayMenu == 0)
				{
					check = true;
				}
				else
				{
					check = false;
				}
			}
			break;

		case SceneState.SETTING :  
			{
				if(TipBoxData.Instance.Setting == 0)
				{
					check = true;
				}
				else
				{
					check = false;
				}
			}
			break;

		case SceneState.CURRENCYSHOP :  
			{
				if(TipBoxData.Instance.CurrencyShop == 0)
				{
					check = true;
				}
				else
				{
					check = false;
				}
			}
			break;

		case SceneState.EXHIBITIONSINGLE :  
			{
				if(TipBoxData.Instance.ExhibitionSingle == 0)
				{
					check = true;
				}
				else
				{
					check = false;
				}
			}
			break;

		case SceneState.EXHIBITIONDOUBLE :  
			{
				if(TipBoxData.Instance.ExhibitionDouble == 0)
				{
					check = true;
				}
				else
				{
					check = false;
				}
			}
			break;

		case SceneState.SELECTTOURNAMENT :  
			{
				if(TipBoxData.Instance.SelectTournament == 0)
				{
					check = true;
				}
				else
				{
					check = false;
				}
			}
			break;

		case SceneState.TOURNAMENTCOMPETITORS :  
			{
				if(TipBoxData.Instance.TournamentCompetitors == 0)
				{
					check = true;
				}
				else
				{
					check = false;
				}
			}
			break;

		case SceneState.MULTIPLAYERLOCAL :  
			{
				if(TipBoxData.Instance.MultiplayerLocal == 0)
				{
					check = true;
				}
				else
				{
					check = false;
				}
			}
			break;

		case SceneState.MULTIPLAYERONLINE :  
			{
				if(TipBoxData.Instance.MultiplayerOnline == 0)
				{
					check = true;
				}
				else
				{
					check = false;
				}
			}
			break;

		case SceneState.CUSTOME :  
			{
				if(TipBoxData.Instance.CustoMe == 0)
				{
					check = true;
				}
				else
				{
					check = false;
				}
			}
			break;

		case SceneState.TRAINING :  
			{
				if(TipBoxData.Instance.Training == 0)
				{
					check = true;
				}
				else
				{
					check = false;
				}
			}
			break;

		case SceneState.OVERALLSTAT :  
			{
				if(TipBoxData.Instance.OverallStat == 0)
				{
					check = true;
				}
				else
				{
					check = false;
				}
			}
			break;

		case SceneState.JSSHOP :  
			{
				if(TipBoxData.Instance.JSShop == 0)
				{
					check = true;
				}
				else
				{
					check = false;
				}
			}
			break;
		}
		// A SceneState with no case above leaves check false, so ShowTipBox shows nothing for it.
		return check;
	}

	/// <summary>
	/// Builds a tip-of-the-day popup from a random numbered localization key. It neither reads nor
	/// writes any TipBoxData counter, so it shows a popup on every call.
	/// </summary>
	public void RandomTip()	
	{
		int totalMessage = 19;
		// Random.Range with int arguments excludes the upper bound, so tipNumber runs from 1
		// through 19. A roll of 7 fetches the key "tip_7", and adding a tip text means raising
		// totalMessage to match.
		int tipNumber = Random.Range(1, totalMessage + 1);
		string tipMessage = string.Empty;
		string tipHeader = string.Empty;

		tipHeader = LanguageManager.Instance.GetText("title_tipoftheday");
		tipMessage = LanguageManager.Instance.GetText("tip_" + tipNumber.ToString());

		InstantiateTipBox(tipHeader, tipMessage);
	}

	/// <summary>
	/// Does nothing when CheckData is false; otherwise it shows the scene's tip, marks it as seen
	/// and saves the marks.
	/// </summary>
	public void ShowTipBox(SceneState _scene)
	{
		string tipBoxLoadRef = "Prefabs/Tip/TipBox";
		bool checkData = CheckData(_scene);
		string tipMessage = string.Empty;
		string tipHeader = string.Empty;

		if(checkData == true)
		{
			// The popup is built before the counter changes; the switch below only records that it
			// was shown.
			GenerateTips(_scene);

			switch(_scene)
			{
			case SceneState.HOMEMENU : 
				TipBoxData.Instance.HomeMenu = 1;
				break;

			case SceneState.PLAYMENU : 
				TipBoxData.Instance.PlayMenu = 1;
				break;

			case SceneState.SETTING : 
				TipBoxData.Instance.Setting = 1;
				break;

			case SceneState.CURRENCYSHOP : 
				TipBoxData.Instance.CurrencyShop = 1;
				break;

			case SceneState.EXHIBITIONSINGLE : 
				TipBoxData.Instance.ExhibitionSingle = 1;
				break;

			case SceneState.EXHIBITIONDOUBLE : 
				TipBoxData.Instance.ExhibitionDouble = 1;
				break;

			case SceneState.SELECTTOURNAMENT : 
				TipBoxData.Instance.SelectTournament = 1;
				break;

			case SceneState.TOURNAMENTCOMPETITORS : 
				TipBoxData.Instance.TournamentCompetitors = 1;
				break;

			case SceneState.MULTIPLAYERLOCAL : 
				TipBoxData.Instance.MultiplayerLocal = 1;
				break;

			case SceneState.MULTIPLAYERONLINE : 
				TipBoxData.Instance.MultiplayerOnline = 1;
				break;

			case SceneState.CUSTOME : 
				TipBoxData.Instance.CustoMe = 1;
				break;

			case SceneState.TRAINING : 
				TipBoxData.Instance.Training = 1;
				break;

			case SceneState.OVERALLSTAT : 
				TipBoxData.Instance.OverallStat = 1;
				break;

			case SceneState.JSSHOP : 
				TipBoxData.Instance.JSShop = 1;
				break;
			}

			// Runs after the counter is set, so the tip data handed to PlayerDataManager already
			// includes the new 1.
			PlayerDataManager.Instance.SaveTipData();
		}
		else
		{
			return;
		}
	}

	private void GenerateRandomTips(int _value)
	{

	}

	/// <summary>
	/// Maps a scene to a header key and a message key and resolves both through LanguageManager. It
	/// always ends by spawning the popup, even when no case matched and both strings are still
	/// empty.
	/// </summary>
	private void GenerateTips(SceneState _scene)
	{
		string tipMessage = string.Empty;
		string tipHeader = string.Empty;

		switch(_scene)
		{
		case SceneState.HOMEMENU : 
			{
				tipHeader = LanguageManager.Instance.GetText("title_welcome");
				// The home-menu welcome text depends on the build's JumpSmashVersion: TALVIRIO
				// gets its own key, and every other version gets the global one.
				if(DataManager.Instance.JumpSmashVersion == JumpSmashVersion.TALVIRIO)
				{
					tipMessage = LanguageManager.Instance.GetText("tip_welcome_talvirio");
				}
				else
				{
					tipMessage = LanguageManager.Instance.GetText("tip_welcome_global");
				}
			}
			break;

		case SceneState.PLAYMENU : 
			{
				tipHeader = LanguageManager.Instance.GetText("title_play");
				tipMessage = LanguageManager.Instance.GetText("tip_play");
			}
			break;

		case SceneState.SETTING : 
			{
				// Settings sets no header and an empty message, so its popup opens with blank
				// texts.
				tipMessage = string.Empty;
			}
			break;

		case SceneState.CURRENCYSHOP : 
			{
				tipHeader = LanguageManager.Instance.GetText("title_energy");
				tipMessage = LanguageManager.Instance.GetText("tip_energy");
			}
			break;

		case SceneState.EXHIBITIONSINGLE : 
			{
				tipHeader = LanguageManager.Instance.GetText("exhibition");
				tipMessage = LanguageManager.Instance.GetText("tip_exhibition_single");

			}
			break;

		case SceneState.EXHIBITIONDOUBLE : 
			{
				tipHeader = LanguageManager.Instance.GetText("exhibition");
				tipMessage = LanguageManager.Instance.GetText("tip_exhibition_double");
			}
			break;

		case SceneState.SELECTTOURNAMENT : 
			{
				tipHeader = LanguageManager.Instance.GetText("tournament");
				tipMessage = LanguageManager.Instance.GetText("tip_tournament_select");
			}
			break;

		case SceneState.TOURNAMENTCOMPETITORS : 
			{
				tipHeader = LanguageManager.Instance.GetText("tournament");
				tipMessage = LanguageManager.Instance.GetText("tip_tournament_competitor");
			}
			break;

		case SceneState.MULTIPLAYERLOCAL : 
			{
				tipHeader = LanguageManager.Instance.GetText("multiplayer");
				tipMessage = LanguageManager.Instance.GetText("tip_multiplayer_local");
			}
			break;

		case SceneState.MULTIPLAYERONLINE : 
			{
				tipHeader = LanguageManager.Instance.GetText("multiplayer");
				tipMessage = LanguageManager.Instance.GetText("tip_multiplayer_online");
			}
			break;

		case SceneState.CUSTOME : 
			{
				tipHeader = LanguageManager.Instance.GetText("title_custome");
				tipMessage = LanguageManager.Instance.GetText("tip_custome");
			}
			break;

		case SceneState.TRAINING : 
			{
				tipHeader = LanguageManager.Instance.GetText("title_training");
				tipMessage = LanguageManager.Instance.GetText("tip_training");
			}
			break;

		case SceneState.OVERALLSTAT : 
			{
				tipHeader = LanguageManager.Instance.GetText("title_overall");
				tipMessage = LanguageManager.Instance.GetText("tip_stat");
			}
			break;

		case SceneState.JSSHOP : 
			{
				tipHeader = LanguageManager.Instance.GetText("title_jsshop");
				tipMessage = LanguageManager.Instance.GetText("tip_jsshop");
			}
			break;
		}

		InstantiateTipBox(tipHeader, tipMessage);
	}

	/// <summary>
	/// Loads the TipBox prefab from a Resources folder and clones it. It then writes the given
	/// strings into the text fields and asks the UIController to activate the "TipBox" panel.
	/// </summary>
	private void InstantiateTipBox(string _tipHeader, string _tipMessage)
	{
		string tipBoxLoadRef = "Prefabs/Tip/TipBox";
		GameObject instantiateTipBox = (GameObject) Instantiate(Resources.Load(tipBoxLoadRef, typeof(GameObject)));

		if(instantiateTipBox != null)
		{
			// Renaming drops the "(Clone)" suffix that Unity appends, giving the popup the plain
			// name "TipBox".
			instantiateTipBox.name = "TipBox";

			// GameObject.Find searches all active scene objects by name, so objects with exactly
			// these three names must be active once the clone exists. If one is missing, the
			// GetComponent call on its null result below throws a NullReferenceException.
			GameObject gotipContentText = GameObject.Find("TipContentText");
			GameObject gotipHeaderText = GameObject.Find("TipHeaderText");
			GameObject gotipBoxUIController = GameObject.Find("TipBoxUIController");

			Text tipContentText = gotipContentText.GetComponent<Text>();
			Text tipHeaderText = gotipHeaderText.GetComponent<Text>();
			UIController tipBoxUIController = gotipBoxUIController.GetComponent<UIController>();

			tipContentText.text = _tipMessage;
			tipHeaderText.text = _tipHeader;

			tipBoxUIController.ActivateUI(true, "TipBox");
		}
	}
	#endregion
}
