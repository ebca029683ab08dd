/*
 * A shared singleton holding one integer per screen or menu, such as home, play, settings, shops,
 * exhibition, tournament, multiplayer, training and stats. Each integer is exposed through a plain
 * get/set property with no checks. All values start at 0 and are kept only in memory, because
 * nothing here loads or saves them. What a value means is decided by the code that reads it.
 */
using UnityEngine;

public class TipBoxData {
	/// <summary>
	/// Created during the type's static initialization. Every caller that goes through Instance
	/// reads and writes the same values.
	/// </summary>
	public static readonly TipBoxData Instance	= new TipBoxData();
	
	int homeMenu;

	int playMenu;
	int setting;
	int currencyShop;

	int exhibitionSingle;
	int exhibitionDouble;

	int selectTournament;
	int tournamentCompetitors;

	int multiplayerLocal;
	int multiplayerOnline;
	int custoMe;
	int training;
	int overallStat;
	int jsShop;


	public int HomeMenu{
		set{ homeMenu = value; }
		get{ return homeMenu; }
	}

	public int PlayMenu{
		set{ playMenu = value; }
		get{ return playMenu; }
	}

	public int Setting{
		set{ setting = value; }
		get{ return setting; }
	}
	public int CurrencyShop{
		set{ currencyShop = value; }
		get{ return currencyShop; }
	}

	public int ExhibitionSingle{
		set{ exhibitionSingle = value; }
		get{ return exhibitionSingle; }
	}
	public int ExhibitionDouble{
		set{ exhibitionDouble = value; }
		get{ return exhibitionDouble; }
	}

	public int SelectTournament{
		set{ selectTournament = value; }
		get{ return selectTournament; }
	}
	public int TournamentCompetitors{
		set{ tournamentCompetitors = value; }
		get{ return tournamentCompetitors; }
	}

	public int MultiplayerLocal{
		set{ multiplayerLocal = value; }
		get{ return multiplayerLocal; }
	}
	public int MultiplayerOnline{
		set{ multiplayerOnline = value; }
		get{ return multiplayerOnline; }
	}
	public int CustoMe{
		set{ custoMe = value; }
		get{ return custoMe; }
	}
	public int Training{
		set{ training = value; }
		get{ return training; }
	}
	public int OverallStat{
		set{ overallStat = value; }
		get{ return overallStat; }
	}
	public int JSShop{
		set{ jsShop = value; }
		get{ return jsShop; }
	}
}
