/*
 * Renders one tournament event card. Awake finds the shared logo provider on the scene object
 * named "Tournament Script" and the Reward, TournamentLogo, Country and Cost child labels.
 * ShowEventInfo then stores the event and writes its reward, location, cost and logo into those
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentEventButton : MonoBehaviour
{
	private TournamentEventInfo eventInfo;

	private TournamentEventLogo tournamentEventLogo;

	private int id;
	private Text reward;
	private Image logo;
	private Text country;
	private Text cost;

	private void Awake()
	{
		tournamentEventLogo = GameObject.Find("Tournament Script").GetComponent<TournamentEventLogo>();

		reward = transform.FindChild("Reward").GetComponent<Text>();
		logo = transform.FindChild("TournamentLogo").GetComponent<Image>();
		country = transform.FindChild("Country").GetComponent<Text>();
		cost = transform.FindChild("Cost").GetComponent<Text>();
	}

	public TournamentEventInfo GetInfo()
	{
		return eventInfo;
	}

	public void ShowEventInfo(TournamentEventInfo _info)
	{
		eventInfo = _info;

		// Gold is shown only when positive: coin 14000 with gold 100 reads "J$14000 & 100 gold"
		// under the localized reward label.
		if(eventInfo.GetRewardGold() <= 0)
			reward.text = LanguageManager.Instance.GetText("reward") + "\nJ$" + eventInfo.GetRewardCoin().ToString();
		else
			reward.text = LanguageManager.Instance.GetText("reward") + "\nJ$" + eventInfo.GetRewardCoin().ToString() + " & " + eventInfo.GetRewardGold().ToString() + " " + LanguageManager.Instance.GetText("gold");

		// Enum names have underscores turned into spaces, so Grand_Prix shows as "Grand Prix".
		// With no country, only the event type line appears.
		if(eventInfo.GetCountry() != Country.NONE)
			country.text = eventInfo.GetCountry().ToString().Replace("_", " ") + "\n" + eventInfo.GetEventType().ToString().Replace("_", " ");
		else
			country.text = eventInfo.GetEventType().ToString().Replace("_", " ");

		cost.text = LanguageManager.Instance.GetText("cost") + " J$" + eventInfo.GetCost();

		logo.sprite = tournamentEventLogo.GetLogo(eventInfo.GetCountry());
	}
}
