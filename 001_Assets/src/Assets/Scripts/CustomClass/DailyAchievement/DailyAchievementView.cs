/*
 * Looks up the daily-achievement screen's scene objects by name once, in Awake, and hands them out
 * through read-only properties, so other scripts can show, hide or fill them without searching the
 * scene again. The objects form a main container, one detail panel with title, description, coin
 * and button, and three parallel cards named with the prefixes Daily1_, Daily2_ and Daily3_. The
 * view only holds references and changes no object's state itself. Code that reads the properties
 * should run after this component's Awake, for example from Start, or it sees null.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyAchievementView : MonoBehaviour
{
	private GameObject dailyAchievementMain;//bevat het hele object voor de daily achievements
	/// <summary>
	/// Detail panel pieces: the panel, its background, title, description text, coin, and a button
	/// with a separate text object, each found by exact scene name in Awake.
	/// </summary>
	private GameObject dailyAchievement;
	private GameObject dailyAchievementBackground;
	private GameObject dailyAchievementTitle;
	private GameObject dailyAchievementDescriptionText;
	private GameObject dailyAchievementCoin;
	private GameObject dailyAchievementButton;
	private GameObject dailyAchievementButtonText;
	/// <summary>
	/// Stored only to be handed out through UiController and UiAudio; this class calls nothing on
	/// either object.
	/// </summary>
	private GameObject uiController;
	private GameObject uiAudio;

	/// <summary>
	/// First card: the root object plus background, coin image, coin amount, completed marker,
	/// three icons, name and description. The Two and Three groups repeat this exact layout, so
	/// adding a slot to one card means adding a field, an Awake lookup and a property for all
	/// three.
	/// </summary>
	private GameObject dailyOne;
    	private GameObject dailyOneBackground; 
	private GameObject dailyOneCoin;
	private GameObject dailyOneCoinAmount;
	private GameObject dailyOneCompleted;
	private GameObject dailyOneIcon1;
	private GameObject dailyOneIcon2;
        private GameObject dailyOneIcon3;
	private GameObject dailyOneName;
	private GameObject dailyOneDescription;

	/// <summary>
	/// Second card, the same ten slots as the first, found under the Daily2 prefix.
	/// </summary>
	private GameObject dailyTwo;
    	private GameObject dailyTwoBackground; 
	private GameObject dailyTwoCoin;
	private GameObject dailyTwoCoinAmount;
	private GameObject dailyTwoCompleted;
	private GameObject dailyTwoIcon1;
	private GameObject dailyTwoIcon2;
        private GameObject dailyTwoIcon3;
	private GameObject dailyTwoName;
	private GameObject dailyTwoDescription;

	/// <summary>
	/// Third card, the same ten slots again, found under the Daily3 prefix.
	/// </summary>
	private GameObject dailyThree;
    	private GameObject dailyThreeBackground; 
	private GameObject dailyThreeCoin;
	private GameObject dailyThreeCoinAmount;
	private GameObject dailyThreeCompleted;
	private GameObject dailyThreeIcon1;
	private GameObject dailyThreeIcon2;
        private GameObject dailyThreeIcon3;
	private GameObject dailyThreeName;
	private GameObject dailyThreeDescription;

	 // Use this for initialization
    void Awake()
    {
		// GameObject.Find searches only active objects by exact name, so every target must be
		// active when Awake runs; an inactive or renamed object leaves its field null here without
		// any error, and the failure only shows later when a caller uses the property. The null
		// guard keeps a reference that is already set instead of searching again.
		if (uiController == null) {
			uiController = GameObject.Find("DailyAchievementUIController");
		}

		if (uiAudio == null) {
			uiAudio = GameObject.Find("UIAudio");
		}

		//DailyAchievementMain
		if (dailyAchievementMain == null) {
			dailyAchievementMain = GameObject.Find("DailyAchievementMain");
		}

		if (dailyAchievement == null) {
			dailyAchievement = GameObject.Find("DailyAchievement");
		}

		if (dailyAchievementBackground == null) {
			dailyAchievementBackground = GameObject.Find("DailyAchievementBackground");
		}

		if (dailyAchievementTitle == null) {
			dailyAchievementTitle = GameObject.Find("DailyAchievementTitle");
		}

		if (dailyAchievementDescriptionText == null) {
			dailyAchievementDescriptionText = GameObject.Find("DailyAchievementDescriptionText");
		}

		if (dailyAchievementCoin == null) {
			dailyAchievementCoin = GameObject.Find("DailyAchievementCoin");
		}

		if (dailyAchievementButton == null) {
			dailyAchievementButton = GameObject.Find("DailyAchievementButton");
		}

		if (dailyAchievementButtonText == null) {
			dailyAchievementButtonText = GameObject.Find("DailyAchievementButtonText");
		}
		
	//Daily Achievement One
		if (dailyOne == null) {
			// If two active objects share a name, Find returns one of them with no promise about
			// which, so each card's names must stay unique across the scene.
			dailyOne = GameObject.Find("Daily1");
		}

		if (dailyOneBackground == null) {
			dailyOneBackground = GameObject.Find("Daily1_Background");
		}

		if (dailyOneCoin == null) {
			dailyOneCoin = GameObject.Find("Daily1_Coin");
		}

	        if (dailyOneCoinAmount == null) {
			dailyOneCoinAmount = GameObject.Find("Daily1_CoinAmount");
		}

		if (dailyOneCompleted == null) {
			dailyOneCompleted = GameObject.Find("Daily1_Completed");
		}

		if (dailyOneIcon1 == null) {
			dailyOneIcon1 = GameObject.Find("Daily1_Icon1");
		}

		if (dailyOneIcon2 == null) {
			dailyOneIcon2 = GameObject.Find("Daily1_Icon2");
		}

		if (dailyOneIcon3 == null) {
			dailyOneIcon3 = GameObject.Find("Daily1_Icon3");
		}

		if (dailyOneName == null) {
			dailyOneName = GameObject.Find("Daily1_Name");
		}

		if (dailyOneDescription == null) {
			dailyOneDescription = GameObject.Find("Daily1_Description");
		}

	//Daily Achievement Two
		if (dailyTwo == null) {
			dailyTwo = GameObject.Find("Daily2");
		}

		if (dailyTwoBackground == null) {
			dailyTwoBackground = GameObject.Find("Daily2_Background");
		}

		if (dailyTwoCoin == null) {
			dailyTwoCoin = GameObject.Find("Daily2_Coin");
		}

	        if (dailyTwoCoinAmount == null) {
			dailyTwoCoinAmount = GameObject.Find("Daily2_CoinAmount");
		}

		if (dailyTwoCompleted == null) {
			dailyTwoCompleted = GameObject.Find("Daily2_Completed");
		}

		if (dailyTwoIcon1 == null) {
			dailyTwoIcon1 = GameObject.Find("Daily2_Icon1");
		}

		if (dailyTwoIcon2 == null) {
			dailyTwoIcon2 = GameObject.Find("Daily2_Icon2");
		}

		if (dailyTwoIcon3 == null) {
			dailyTwoIcon3 = GameObject.Find("Daily2_Icon3");
		}

		if (dailyTwoName == null) {
			dailyTwoName = GameObject.Find("Daily2_Name");
		}

		if (dailyTwoDescription == null) {
			dailyTwoDescription = GameObject.Find("Daily2_Description");
		}

	//Daily Achievement Three
		if (dailyThree == null) {
			dailyThree = GameObject.Find("Daily3");
		}

		if (dailyThreeBackground == null) {
			dailyThreeBackground = GameObject.Find("Daily3_Background");
		}

		if (dailyThreeCoin == null) {
			dailyThreeCoin = GameObject.Find("Daily3_Coin");
		}

	        if (dailyThreeCoinAmount == null) {
			dailyThreeCoinAmount = GameObject.Find("Daily3_CoinAmount");
		}

		if (dailyThreeCompleted == null) {
			dailyThreeCompleted = GameObject.Find("Daily3_Completed");
		}

		if (dailyThreeIcon1 == null) {
			dailyThreeIcon1 = GameObject.Find("Daily3_Icon1");
		}

		if (dailyThreeIcon2 == null) {
			dailyThreeIcon2 = GameObject.Find("Daily3_Icon2");
		}

		if (dailyThreeIcon3 == null) {
			dailyThreeIcon3 = GameObject.Find("Daily3_Icon3");
		}

		if (dailyThreeName == null) {
			dailyThreeName = GameObject.Find("Daily3_Name");
		}

		if (dailyThreeDescription == null) {
			dailyThreeDescription = GameObject.Find("Daily3_Description");
		}
    }
	
	/// <summary>
	/// None of the accessors below searches again: a property reads as null if its object was
	/// missing or inactive at Awake, or has since been destroyed.
	/// </summary>
	public GameObject UiController
	{
		get { return uiController; }
	}

	public GameObject UiAudio
	{
		get { return uiAudio; }
	}

	//DailyAchievementMain
	public GameObject DailyAchievementMain
	{
		get { return dailyAchievementMain; }
	}

	//DailyAchievement
	public GameObject DailyAchievement
	{
		get { return dailyAchievement; }
	}

	public GameObject DailyAchievementBackground
	{
		get { return dailyAchievementBackground; }
	}

	public GameObject DailyAchievementTitle
	{
		get { return dailyAchievementTitle; }
	}

	public GameObject DailyAchievementDescriptionText
	{
		get { return dailyAchievementDescriptionText; }
	}

	public GameObject DailyAchievementCoin
	{
		get { return dailyAchievementCoin; }
	}

	public GameObject DailyAchievementButton
	{
		get { return dailyAchievementButton; }
	}

	public GameObject DailyAchievementButtonText
	{
		get { return dailyAchievementButtonText; }
	}

	//Daily Achievement One
	public GameObject DailyOne
	{
		// Card accessors follow the field order, card by card; a caller picks a card by property
		// name, because the class offers no indexed access to the three cards.
		get { return dailyOne; }
	}

	public GameObject DailyOneBackground
	{
		get { return dailyOneBackground; }
	}

	public GameObject DailyOneCoin
	{
		get { return dailyOneCoin; }
	}

	public GameObject DailyOneCoinAmount
	{
		get { return dailyOneCoinAmount; }
	}

	public GameObject DailyOneCompleted
	{
		get { return dailyOneCompleted; }
	}

	public GameObject DailyOneIcon1
	{
		get { return dailyOneIcon1; }
	}

	public GameObject DailyOneIcon2
	{
		get { return dailyOneIcon2; }
	}

	public GameObject DailyOneIcon3
	{
		get { return dailyOneIcon3; }
	}

	public GameObject DailyOneName
	{
		get { return dailyOneName; }
	}

	public GameObject DailyOneDescription
	{
		get { return dailyOneDescription; }
	}

	//Daily Achievement Two
	public GameObject DailyTwo
	{
		get { return dailyTwo; }
	}

	public GameObject DailyTwoBackground
	{
		get { return dailyTwoBackground; }
	}

	public GameObject DailyTwoCoin
	{
		get { return dailyTwoCoin; }
	}

	public GameObject DailyTwoCoinAmount
	{
		get { return dailyTwoCoinAmount; }
	}

	public GameObject DailyTwoCompleted
	{
		get { return dailyTwoCompleted; }
	}

	public GameObject DailyTwoIcon1
	{
		get { return dailyTwoIcon1; }
	}

	public GameObject DailyTwoIcon2
	{
		get { return dailyTwoIcon2; }
	}

	public GameObject DailyTwoIcon3
	{
		get { return dailyTwoIcon3; }
	}

	public GameObject DailyTwoName
	{
		get { return dailyTwoName; }
	}

	public GameObject DailyTwoDescription
	{
		get { return dailyTwoDescription; }
	}

	//Daily Achievement Three
	public GameObject DailyThree
	{
		get { return dailyThree; }
	}

	public GameObject DailyThreeBackground
	{
		get { return dailyThreeBackground; }
	}

	public GameObject DailyThreeCoin
	{
		get { return dailyThreeCoin; }
	}

	public GameObject DailyThreeCoinAmount
	{
		get { return dailyThreeCoinAmount; }
	}

	public GameObject DailyThreeCompleted
	{
		get { return dailyThreeCompleted; }
	}

	public GameObject DailyThreeIcon1
	{
		get { return dailyThreeIcon1; }
	}

	public GameObject DailyThreeIcon2
	{
		get { return dailyThreeIcon2; }
	}

	public GameObject DailyThreeIcon3
	{
		get { return dailyThreeIcon3; }
	}

	public GameObject DailyThreeName
	{
		get { return dailyThreeName; }
	}

	public GameObject DailyThreeDescription
	{
		get { return dailyThreeDescription; }
	}
}
