/*
 * Fills a tournament match panel from DataManager lookups: a stadium's picture, name and country
 * for a given country, a character's avatar, localized name and country for an id, and three stat
 * meters animated by MeterController coroutines. Id 0 stands for the player: SetMatchInfo keeps
 * its current avatar, and SetPlayerInfo takes the avatar as a sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TournamentMatchInfo : MonoBehaviour {

	public List<Sprite> imageList;

	//Other data
	public Image avatarImg;

	//Stats
	public Text nameTxt;
	public Text countryTxt;
	public Text offenceTxt;
	public Image offenceImg;
	public Text defenceTxt;
	public Image defenceImg;
	public Text accuracyTxt;
	public Image accuracyImg;

	//Stadium
	public Image stadiumAvatarImg;
	public Text stadiumCountryTxt;
	public Text stadiumNameTxt;

	public void SetStadiumInfo(Country _country)
	{
		stadiumAvatarImg.sprite = DataManager.Instance.GetStadiumbyCountry(_country).StadiumPicture;
		stadiumNameTxt.text = DataManager.Instance.GetStadiumbyCountry (_country).StadiumName;
		stadiumCountryTxt.text=DataManager.Instance.GetStadiumbyCountry (_country).StadiumCountry.ToString();
	
	}
	public void SetMatchInfo(int _id){
        // Id 0 leaves the avatar as already set, for example by SetPlayerInfo, while the name and
        // country below are still filled.
        if (_id != 0)
        {
            avatarImg.sprite = DataManager.Instance.GetCharacterDataById(_id).avatar;
        }
		// The language key is FullName plus "_Full", so a FullName of Ann is looked up as
		// Ann_Full.
		nameTxt.text = LanguageManager.Instance.GetText(DataManager.Instance.GetCharacterDataById(_id).FullName + "_Full");
		countryTxt.text = LanguageManager.Instance.GetText(DataManager.Instance.GetCharacterDataById(_id).Country.ToString());
	}

	public void SetPlayerInfo(Sprite _sprite){
		avatarImg.sprite = _sprite;
		// The name is shown as stored, without a LanguageManager lookup, while the country below
		// is localized.
		nameTxt.text = DataManager.Instance.GetCharacterDataById (0).FullName;
		countryTxt.text = LanguageManager.Instance.GetText(DataManager.Instance.GetCharacterDataById (0).Country.ToString());
	}

	public void SetStat(int _id){
		// Each StartCoroutine runs on its own on this component, so the three meters animate at
		// the same time.
		StartCoroutine(MeterController.StartStatChanges(offenceImg, offenceTxt, DataManager.Instance.GetCharacterDataById(_id).Offense, 0, 100));
		StartCoroutine(MeterController.StartStatChanges(defenceImg, defenceTxt, DataManager.Instance.GetCharacterDataById(_id).Defense, 0, 100));
		StartCoroutine(MeterController.StartStatChanges(accuracyImg, accuracyTxt, DataManager.Instance.GetCharacterDataById(_id).Accuracy, 0, 100));
	}

	public void ResetStat(){
		// Every meter is driven to 100, with the same trailing 0 and 100 arguments as SetStat.
		StartCoroutine(MeterController.StartStatChanges(offenceImg, offenceTxt, 100, 0, 100));
		StartCoroutine(MeterController.StartStatChanges(defenceImg, defenceTxt,100, 0, 100));
		StartCoroutine(MeterController.StartStatChanges(accuracyImg, accuracyTxt, 100, 0, 100));
	}


	
}
