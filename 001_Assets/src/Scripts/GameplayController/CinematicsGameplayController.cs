/*
 * Runs a self-playing badminton rally in which every character, the player side included, is
 * created as AI. InitPlayer spawns each character and caches its holder, animator and AI, and the
 * reset methods then place, idle and restart them. AddEventListener routes animator hit and serve
 * events to OnBallHit and OnServeShuttlecock. OnPlayerHitBall and OnOpponentHitBall alternate the
 * rally: each sends the shuttlecock to the stored target, then picks the next hitter on the other
 * side and draws a fresh random target for it. The partner fields are read only when
 * currentGameType is DOUBLE, so InitPlayer must also have run for COPLAYER and COAI in that mode.
 */
using UnityEngine;

public class CinematicsGameplayController : GameplayController
{
	
	private GameObject player;
	private GameObject coPlayer;
	private GameObject opponent;
	private GameObject coOpponent;
	
	private OpponentAI  playerAI;
	private OpponentAI  coPlayerAI;
	private OpponentAI  opponentAI;
	private OpponentAI  coOpponentAI;
	
	private CharDataHolder playerHolder;
	private CharDataHolder coPlayerHolder;
	private CharDataHolder opponentHolder;
	private CharDataHolder coOpponentHolder;
	 
	private CharAnimator  playerAnimator;
	private CharAnimator  coPlayerAnimator; 
	private CharAnimator  opponentAnimator;
	private CharAnimator  coOpponentAnimator;
	
	
	private int playerPositionSign;
	private int opponentPositionSign;
	
	/// <summary>
	/// Last hitter on each side, compared in doubles so that partners take turns; each stays null
	/// until that side first hits.
	/// </summary>
	private OpponentAI previousHitterPlayer = null;
	private OpponentAI previousHitterAI = null;
	
	/// <summary>
	/// The AI that hits next. ResetStarter sets it to playerAI, and each hit handler reassigns it.
	/// </summary>
	private OpponentAI currentHitterAI;
	
	/// <summary>
	/// Every character is initialised as PlayerType.AI whatever _playerType is, so the player side
	/// plays itself. PLAYER2 and AI share the opponent slot, so a later call with either replaces
	/// the earlier reference.
	/// </summary>
	public override	void InitPlayer (GameObject _charModel, CharacterData _charData, PlayerType _playerType)
	{
		switch (_playerType)
		{
		case PlayerType.PLAYER:
			player = (GameObject) Instantiate (_charModel, AIData.neSpawnPos, Quaternion.identity);
			player.name = "CiPlayer";
			
			playerHolder = (CharDataHolder)player.GetComponent (typeof(CharDataHolder));
			playerHolder.Init (PlayerType.AI, _charData, areaCheckerHandler, 1, true);
			
			// Only tournament mode applies the saved customization to the player model.
			if(DataManager.Instance.GetCurrentGameMode ()== GameMode.TOURNAMENT)
			{
				CustomizationLoad _loader = (CustomizationLoad)player.GetComponent (typeof(CustomizationLoad));
				_loader.LoadCharacter (playerHolder.CharData);
			}
			
			playerAnimator = 	playerHolder.CharAnimator;
			playerAI =  playerHolder.OpponentAIController;
			playerAI.SetRotation (negativeSign);
			break;
		case PlayerType.PLAYER2:
		case PlayerType.AI:
			opponent = (GameObject) Instantiate (_charModel, AIData.poSpawnPos, Quaternion.identity);
			opponent.name = "CiOpponent";
			
			opponentHolder = (CharDataHolder)opponent.GetComponent (typeof(CharDataHolder));
			opponentHolder.Init (PlayerType.AI, _charData, areaCheckerHandler, 1, true);
			
			opponentAnimator = 	opponentHolder.CharAnimator;
			opponentAI =  opponentHolder.OpponentAIController;
			opponentAI.SetRotation (positiveSign);
			break;
		case PlayerType.COPLAYER:
			coPlayer = (GameObject) Instantiate (_charModel, AIData.neSpawnPos, Quaternion.identity);
			coPlayer.name = "CiCoPlayer";
			
			coPlayerHolder = (CharDataHolder)coPlayer.GetComponent (typeof(CharDataHolder));
			coPlayerHolder.Init (PlayerType.AI, _charData, areaCheckerHandler, negativeSign, true);
			
			coPlayerAnimator = coPlayerHolder.CharAnimator;
			coPlayerAI = coPlayerHolder.OpponentAIController;
			coPlayerAnimator.SetToPlayerType (false, false);
			coPlayerAI.SetRotation (negativeSign);
			break;
		case PlayerType.COAI:
			coOpponent = (GameObject) Instantiate (_charModel, AIData.poSpawnPos, Quaternion.identity);
			coOpponent.name = "CiCoOpponent";
			
			coOpponentHolder = (CharDataHolder)coOpponent.GetComponent (typeof(CharDataHolder));
			coOpponentHolder.Init (PlayerType.AI, _charData, areaCheckerHandler, positiveSign, true);
			
			coOpponentAnimator = coOpponentHolder.CharAnimator;
			coOpponentAI = coOpponentHolder.OpponentAIController;
			coOpponentAI.SetRotation (positiveSign);
			break; 
		}
		
		// Set on every call, so these values do not depend on which type was initialised.
		playerPositionSign = negativeSign;
		opponentPositionSign = positiveSign;
	}
	
	public override void InitEventListener ()
	{
		AddEventListener ();
	}
	 
	public override void InitCamera ()
	{
		
	}
	
	/// <summary>
	/// Each call puts the main pair on the right service positions and the partners on the left
	/// ones, with the ServiceRight bounds active.
	/// </summary>
	public override void ResetServicePosition (int _score)
	{
		playerAI.SetCharacterPosition (AIData.southRightServeicePosition);
		opponentAI.SetCharacterPosition (AIData.northRightServeicePosition);
		
		if(currentGameType == GameType.DOUBLE)
		{
			coPlayerAI.SetCharacterPosition (AIData.southLeftServicePosition);
			coOpponentAI.SetCharacterPosition (AIData.northLeftServicePosition);
		}
		
		servingSide 	= ServeSide.LEFT;
		areaCheckerHandler.TriggerColliderOnOff (true, "ServiceRight");
		areaCheckerHandler.SetCurrentServiceBounds ("ServiceRight");
	}
	
	public override	void ResetStarter ()
	{
		playerAI.SetServe (isServing);
		opponentAI.SetServe (isServing);
		
		playerAI.SetTurn (true);
		opponentAI.SetTurn (false);
		
		if(currentGameType == GameType.DOUBLE)
		{
			coPlayerAI.SetServe (isServing);
			coOpponentAI.SetServe (isServing);
			
			coPlayerAI.SetTurn (false);
			coOpponentAI.SetTurn (false);
		}
		
		// playerAI hits the first shot, toward the opponent's current position; after that,
		// targets are drawn randomly after each hit.
		currentHitterAI = playerAI;
		currentTargetPosition = opponentAI.transform .position;
	}
	
	public override void ResetAnimation ()
	{
		playerAnimator.StopAnimation ();
		opponentAnimator.StopAnimation ();
		
		playerAnimator.TurnOffMovement ();
		opponentAnimator.TurnOffMovement ();

		playerAnimator.StartAnimation ();
		opponentAnimator.StartAnimation ();
		
		if(currentGameType == GameType.DOUBLE)
		{
			coPlayerAnimator.StopAnimation ();
			coOpponentAnimator.StopAnimation ();
			
			coPlayerAnimator.TurnOffMovement ();
			coOpponentAnimator.TurnOffMovement ();
			
			coPlayerAnimator.StartAnimation ();
			coOpponentAnimator.StartAnimation ();
		}
	}
	
	
	public override void ResetCenterPosition ()
	{
		// In singles each main character starts off-centre at x ±2, and the hit handlers later
		// move the side that just played to x 0.
		playerAI.SetAnimatorCenterPosition (new Vector3 (2.0f, 0.0f, -4.0f));
		opponentAI.SetAnimatorCenterPosition (new Vector3 (-2.0f, 0.0f, 4.0f));
		
		if(currentGameType == GameType.DOUBLE)
		{
			coPlayerAI.SetAnimatorCenterPosition (new Vector3 (-2.0f, 0.0f, -4.0f));
			coOpponentAI.SetAnimatorCenterPosition (new Vector3 (2.0f, 0.0f, 4.0f));
		}
	}
	

	public override void ResetBallPosition ()
	{
		ballScript.SetPosition (playerAnimator.GetServerBallPosition ());
	}
	
	public void AddEventListener ()
	{
		playerAnimator.OnBallHit+= OnBallHit;
		opponentAnimator.OnBallHit+= OnBallHit;
		
		playerAnimator.OnBallServe+= OnServeShuttlecock;
		opponentAnimator.OnBallServe+= OnServeShuttlecock;
		
		// In doubles the partners raise hit events only; serve events are heard from the main pair
		// alone.
		if(currentGameType == GameType.DOUBLE)
		{
			coPlayerAnimator.OnBallHit+= OnBallHit;
			coOpponentAnimator.OnBallHit+= OnBallHit;
		}
	}
	
	/// <summary>
	/// Assigning null removes every handler on these events, not only the ones added by
	/// AddEventListener.
	/// </summary>
	public void RemoveEventListerner ()
	{
		playerAnimator.OnBallHit = null;
		opponentAnimator.OnBallHit = null;
		
		playerAnimator.OnBallServe = null;
		opponentAnimator.OnBallServe = null;
		
		if(currentGameType == GameType.DOUBLE)
		{
			coPlayerAnimator.OnBallHit = null;
			coOpponentAnimator.OnBallHit = null;
		}
	}
	
	
	public override void OnStartGame ()
	{
		currentHitter = currentStarter; 
		isTaptoStart = false;
		OnAIServeBall ();
	}
	
	public override void OnAIServeBall ()
	{
		// Only the starter chosen by CheckPlayerServe serves, with zero delay; PLAYER2 has no case
		// here, so it starts no serve.
		switch (currentStarter)
		{
		case PlayerType.PLAYER:
			playerAI.StartServeTimer (0.0f);
			break;
		case PlayerType.COPLAYER:
			coPlayerAI.StartServeTimer (0.0f);
			break;
		case PlayerType.AI:
			opponentAI.StartServeTimer (0.0f);
			break;
		case PlayerType.COAI:
			coOpponentAI.StartServeTimer (0.0f);
			break;
		}
	}
	
	public	override void TouchGroundAnim ()
	{
		playerAnimator.StopAnimation ();
		opponentAnimator.StopAnimation ();
		if(currentGameType == GameType.DOUBLE)
		{
			coPlayerAnimator.StopAnimation ();
			coOpponentAnimator.StopAnimation ();
		}
	}
	
	public override	void RoundOverAnim (PlayerType _winner)
	{
	}
	
	public	override void OnServeComplete ()
	{
		playerAI.SetServe (isServing);
		opponentAI.SetServe (isServing);
		playerAnimator.ForceIdle ();
		opponentAnimator.ForceIdle ();
		playerAI.TurnOnAnimatorMovement ();
        opponentAI.TurnOnAnimatorMovement ();
		
		if(currentGameType == GameType.DOUBLE)
		{
			coPlayerAI.SetServe (isServing);
			coOpponentAI.SetServe (isServing);
			coPlayerAnimator.ForceIdle ();
			coOpponentAnimator.ForceIdle ();
			coPlayerAI.TurnOnAnimatorMovement ();
        	coOpponentAI.TurnOnAnimatorMovement ();
		}
	}
	
	/// <summary>
	/// The shot uses the target chosen when the other side last hit; the method then prepares the
	/// next hitter and its target on the opponent side.
	/// </summary>
	public override void OnPlayerHitBall ()
	{	
		//Player User can't hit the ball during Getting serve phase. So Only Offensive shot
		currentHitterAI.SetShuttlecockFly (Ball.MovementType.Drive, currentTargetPosition);
		
		currentSender = currentHitter;
		currentHitter = currentOpponent;
		
		playerAI.SetTurn (false);
		opponentAI.SetTurn (true);
		
		previousHitterPlayer = currentHitterAI;
		if(currentGameType == GameType.DOUBLE)
		{
			coPlayerAI.SetTurn (false);
			coOpponentAI.SetTurn (true);
			
			// Opponent partners alternate: if opponentAI hit last, coOpponentAI takes the next
			// shot; otherwise opponentAI does, including while previousHitterAI is still null.
			currentHitterAI = (previousHitterAI == opponentAI)?coOpponentAI:opponentAI;
			// The new target lies on the player half (z -5.5 to -4.5) and aims at the partner who
			// did not just hit. After playerAI it is x -2 to 0.1, near coPlayerAI's centre at x
			// -2; otherwise it is x 0 to 2, near playerAI's centre at x 2.
			currentTargetPosition = (previousHitterPlayer == playerAI)? 
				new Vector3 (Random.Range (-2.0f, 0.1f), 0.0f, Random.Range (-5.5f, -4.5f)):	// Player targetting position
				new Vector3 (Random.Range (0.0f, 2), 0.0f, Random.Range (-5.5f, -4.5f));	// Coplayer targetting position
		}
		else
		{
			currentHitterAI = opponentAI;
			// In singles the target spans the whole width, x -2 to 2, so the player is re-centred
			// at x 0 to cover it.
			currentTargetPosition = new Vector3 (Random.Range (-2.0f, 2), 0.0f, Random.Range (-5.5f, -4.5f));
			playerAI.SetAnimatorCenterPosition (new Vector3 (0.0f, 0.0f, -4.0f));
		}
		
		currentHitterAI.SetBallData ();
		currentHitterAI.MoveToHitShuttlecock ();
	}
	
	public override void OnOpponentHitBall ()
	{
		currentHitterAI.SetShuttlecockFly (Ball.MovementType.Drive, currentTargetPosition);
		
		currentSender = currentHitter;
		// The player side is always marked as the next hitter here, whichever player-side partner
		// will actually move.
		currentHitter = PlayerType.PLAYER;
		
		playerAI.SetTurn (true);
		opponentAI.SetTurn (false);
		
		previousHitterAI = currentHitterAI;
		
		if(currentGameType == GameType.DOUBLE)
		{ 
			coPlayerAI.SetTurn (true);
			coOpponentAI.SetTurn (false);
			
			// Mirrors the opponent side: player partners alternate, and playerAI takes the shot
			// when coPlayerAI hit last or no player-side hit has happened yet.
			currentHitterAI = (previousHitterPlayer == playerAI)?coPlayerAI:playerAI;
			// The target lands on the opponent half (z 4.5 to 5.5): after opponentAI it is x 0 to
			// 2, near coOpponentAI's centre; otherwise it is x -2 to 0.1, near opponentAI's
			// centre.
			currentTargetPosition = (previousHitterAI == opponentAI)? 
				new Vector3 (Random.Range (0.0f, 2.0f), 0.0f, Random.Range (4.5f, 5.5f)):
				new Vector3 (Random.Range (-2.0f, 0.1f), 0.0f, Random.Range (4.5f, 5.5f));
		}
		else
		{
			currentHitterAI = playerAI;
			currentTargetPosition = new Vector3 (Random.Range (-2.0f, 2.0f), 0.0f, Random.Range (4.5f, 5.5f));
			opponentAI.SetAnimatorCenterPosition (new Vector3 (0.0f, 0.0f, 4.0f));
		}
		
		currentHitterAI.SetBallData ();
		currentHitterAI.MoveToHitShuttlecock ();
	}
	
	public override void	OnSwipeComplete ()
	{
		
	}
	
	public	override void OnDoubleSwipeComplete ()
	{
		
	}
	
	public override void CheckPlayerServe (PlayerType _type, bool _firstRound, int _score)
	{
		// Only records who serves; OnAIServeBall reads this value when play starts.
		currentStarter = _type;
	}
	
	public override void OnPlayerLoadComplete ()
	{
		
	}
	
	/// <summary>
	/// Stops each animation before its object is destroyed, removes the partners too in doubles,
	/// then halts the shuttlecock.
	/// </summary>
	public override void RemovePlayerData ()
	{
		playerAnimator.StopAnimation ();
		opponentAnimator.StopAnimation ();
		Destroy (player);
		Destroy (opponent);
		
		if(currentGameType == GameType.DOUBLE)
		{
			coPlayerAnimator.StopAnimation ();
			coOpponentAnimator.StopAnimation ();
			Destroy (coPlayer);
			Destroy (coOpponent);
		}
		
		ballScript.StopBallMovement ();
	}
	
	public	override void RepositionPlayerData ()
	{
		
	}
	
	
	public override	void RunDebugMode()
	{
		
	}
	
	
}
