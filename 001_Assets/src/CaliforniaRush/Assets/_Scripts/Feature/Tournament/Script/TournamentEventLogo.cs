/*
 * Maps a Country to one of sixteen sprites assigned in the Inspector, used as the logo on event
 * cards.
 */
using UnityEngine;

public class TournamentEventLogo : MonoBehaviour
{
	public Sprite america;
	public Sprite china;
	public Sprite denmark;
	public Sprite england;
	public Sprite france;
	public Sprite germany;
	public Sprite india;
	public Sprite indonesia;
	public Sprite japan;
	public Sprite malaysia;
	public Sprite russia;
	public Sprite singapore;
	public Sprite southKorea;
	public Sprite spain;
	public Sprite thailand;
	public Sprite vietnam;

	public Sprite GetLogo(Country _country)
	{
		switch(_country)
		{
			// An event with no country shows the Malaysia logo, the same sprite as
			// Country.MALAYSIA.
			case Country.NONE:
				return malaysia;
			case Country.USA:
				return america;
			case Country.CHINA:
				return china;
			case Country.DENMARK:
				return denmark;
			case Country.ENGLAND:
				return england;
			case Country.FRANCE:
				return france;
			case Country.GERMANY:
				return germany;
			case Country.INDIA:
				return india;
			case Country.INDONESIA:
				return indonesia;
			case Country.JAPAN:
				return japan;
			case Country.MALAYSIA:
				return malaysia;
			case Country.RUSSIA:
				return russia;
			case Country.SINGAPORE:
				return singapore;
			case Country.SOUTHKOREA:
				return southKorea;
			case Country.SPAIN:
				return spain;
			case Country.THAILAND:
				return thailand;
			case Country.VIETNAM:
				return vietnam;
			// Any value not listed returns null, which clears the card Image's sprite.
			default:
				return null;
		}
	}
}
