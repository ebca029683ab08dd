/*
 * Places four doubles characters, two per side of a court split at z = 0, with the player team on
 * negative z and the opponents on positive z, and tracks who serves from which box. Init caches
 * each character's CharDataHolder and AI component and seeds the serve boxes.
 * CheckAndSetServeFormation then updates the serving side, box and server, assigns formation slots
 * to the holders and teleports all four characters to serve spots. During a rally,
 * ChangeFormationByBallType or SetRandomFormation reassigns one team's slots by distance, and
 * SetFormation turns every holder's slot into a jittered centre point for its AI animator. The
 * holders' servePosition and formationPosition values are the state every step reads and writes,
 * so Init must run first and slots must be set before any position is computed.
 */
using UnityEngine;

public class DoubleFormationController : MonoBehaviour
{
	/// <summary>
	/// Set only in Init, and dereferenced by most other methods without a null check.
	/// </summary>
	private GameObject playerCharacter = null;
	private GameObject coPlayerCharacter = null;
	private GameObject opponentCharacter = null;
	private GameObject coOpponentCharacter = null;

	/// <summary>
	/// Per-character state read and written here: servePosition (LEFT or RIGHT box), serveSide and
	/// the formationPosition slot.
	/// </summary>
	private CharDataHolder playerHolder = null;
	private CharDataHolder coPlayerHolder = null;
	private CharDataHolder opponentHolder = null;
	private CharDataHolder coOponentHolder = null;

	/// <summary>
	/// The player team uses PlayerAI and the opponents use OpponentAI; SetFormation only hands them
	/// new animator centre points.
	/// </summary>
	private PlayerAI playerAIController = null;
	private PlayerAI coPlayerAIController = null;
	private OpponentAI opponentAIController = null;
	private OpponentAI coOppnentAIController = null;

	/// <summary>
	/// Records which team holds the attack shape; SetServeSideFormation rewrites both fields on
	/// every serve.
	/// </summary>
	private DoubleFormation opponentFormation = DoubleFormation.DEFENSE;
	private DoubleFormation playerFormation;

	/// <summary>
	/// Serving side, serve box and server for the current rally; CheckAndSetServeFormation keeps
	/// all three in step. The box starts at RIGHT, which matches the even-score rule for a score of
	/// zero.
	/// </summary>
	private ServiceSide currentServiceSide;
	private ServePosition currentServePosition = ServePosition.RIGHT;
	private PlayerType currentServePlayer;

	/// <summary>
	/// Must run before any other method. Each character must carry a CharDataHolder, or Init itself
	/// fails when it writes servePosition. The player team also needs PlayerAI and the opponents
	/// OpponentAI for SetFormation to work.
	/// </summary>
	public void Init( GameObject _player , GameObject _coPlayer , GameObject _opponent , GameObject _coOpponent )
	{
		playerCharacter = _player;
		coPlayerCharacter = _coPlayer;

		opponentCharacter = _opponent;
		coOpponentCharacter = _coOpponent;

		playerHolder = playerCharacter.GetComponent< CharDataHolder >();
		coPlayerHolder = coPlayerCharacter.GetComponent< CharDataHolder >();

		opponentHolder = opponentCharacter.GetComponent< CharDataHolder >();
		coOponentHolder = coOpponentCharacter.GetComponent< CharDataHolder >();

		playerAIController = playerCharacter.GetComponent< PlayerAI >();
		coPlayerAIController = coPlayerCharacter.GetComponent< PlayerAI >();

		opponentAIController = opponentCharacter.GetComponent< OpponentAI >();
		coOppnentAIController = coOpponentCharacter.GetComponent< OpponentAI >();

		// Each team's main character starts in the RIGHT box and the partner in LEFT.
		// SetOppositeServeFormation and GetServePlayer inspect only the main character's box, so
		// partners must keep opposite boxes.
		playerHolder.servePosition = ServePosition.RIGHT;
		coPlayerHolder.servePosition = ServePosition.LEFT;

		opponentHolder.servePosition = ServePosition.RIGHT;
		coOponentHolder.servePosition = ServePosition.LEFT;

		playerHolder.serveSide = ServiceSide.PLAYER;
		coPlayerHolder.serveSide = ServiceSide.PLAYER;

		opponentHolder.serveSide = ServiceSide.OPPONENT;
		coOponentHolder.serveSide = ServiceSide.OPPONENT;

		playerHolder.CharAnimator.SetDistanceToCenterPos( 0.01f );
		coPlayerHolder.CharAnimator.SetDistanceToCenterPos( 0.01f );

		opponentHolder.CharAnimator.SetDistanceToCenterPos( 0.01f );
		coOponentHolder.CharAnimator.SetDistanceToCenterPos( 0.01f );
	}

	/// <summary>
	/// Re-applies the stored serving side and box without changing them: it sets the team shapes,
	/// then the serve slots, then teleports everyone. Before any CheckAndSetServeFormation call it
	/// works from the field defaults.
	/// </summary>
	public void InitDoubleServeData( PlayerType _playerType )
	{
		SetServeSideFormation( currentServiceSide );
		SetServeFormationPosition( currentServiceSide , currentServePosition );
		
		SetAllPlayerServePosition();
	}

	/// <summary>
	/// Picks the character who should play the ball: the sign of z selects the half, then the
	/// nearer of the two teammates wins. Equal distances go to the partner (COPLAYER or COAI), and
	/// a ball exactly on z = 0 returns AI unchanged. Example: a ball at (0.5, 0, -3) with the
	/// player 1.2 away and the co-player 2.0 away gives PLAYER.
	/// </summary>
	public PlayerType GetPlayerTypeByBallPosition( Vector3 _ballPos )
	{
		PlayerType result = PlayerType.AI;
		if ( _ballPos.z < 0 )
		{
			float distPlayer = Vector3.Distance( playerCharacter.transform.position , _ballPos );
			float distCoPlayer = Vector3.Distance( coPlayerCharacter.transform.position , _ballPos );

			if ( distPlayer < distCoPlayer )
				result = PlayerType.PLAYER;
			else
				result = PlayerType.COPLAYER;
		}
		else if ( _ballPos.z > 0 )
		{
			float distOpponent = Vector3.Distance( opponentCharacter.transform.position , _ballPos );
			float distCoOpponent = Vector3.Distance( coOpponentCharacter.transform.position , _ballPos );

			if ( distOpponent < distCoOpponent )
				result = PlayerType.AI;
			else
				result = PlayerType.COAI;
		}

		return result;
	}

	/// <summary>
	/// Returns the character on the other team whose servePosition equals the given character's
	/// box, so PLAYER standing in RIGHT maps to whichever opponent is in RIGHT. NONE comes back
	/// when neither holder on the other team matches.
	/// </summary>
	public PlayerType GetServePlayerByPlayerType( PlayerType _playerType )
	{
		ServiceSide serveSide = GetServeSide( _playerType );
		ServePosition servePos = GetServePosition( _playerType );

		PlayerType result = PlayerType.NONE;
		switch( serveSide )
		{
		// A player-side character is matched against the opponents, and an opponent against the
		// player team.
		case ServiceSide.PLAYER:
			if ( opponentHolder.servePosition == servePos )
				result = PlayerType.AI;
			else if ( coOponentHolder.servePosition == servePos )
				result = PlayerType.COAI;
			break;
		case ServiceSide.OPPONENT:
			if ( playerHolder.servePosition == servePos )
				result = PlayerType.PLAYER;
			else if ( coPlayerHolder.servePosition == servePos )
				result = PlayerType.COPLAYER;
			break;
		}

		return result;
	}

	/// <summary>
	/// Chooses a shape for the given character's team from the shot type, assigns that team's slots
	/// by distance, then recomputes centre points for all four characters. Net, Smash and BackSmash
	/// give ATTACK, Clear and UnderarmClear give DEFENSE, and any other type keeps the ATTACK
	/// default. The other team keeps its slots but gets freshly jittered points.
	/// </summary>
	public void ChangeFormationByBallType( Ball.MovementType _ballType , PlayerType _playerType )
	{
		ServiceSide serveSide = GetServeSide( _playerType );
		
		DoubleFormation returnFormation = DoubleFormation.ATTACK;
		switch( _ballType )
		{
		case Ball.MovementType.Net:
		case Ball.MovementType.BackSmash:
		case Ball.MovementType.Smash:
			returnFormation = DoubleFormation.ATTACK;
			break;
		case Ball.MovementType.Clear:
		case Ball.MovementType.UnderarmClear:
			returnFormation = DoubleFormation.DEFENSE;
			break;
		default:
			break;
		}

		SetFormationData( returnFormation , serveSide );
		SetFormation();
	}

	public void SetRandomFormation( PlayerType _playerType )
	{
		ServiceSide serveSide = GetServeSide( _playerType );

		// Random.Range with int arguments excludes the maximum, so the value is 1 or 2, giving
		// ATTACK or DEFENSE with even odds. The int is stored as a float, which holds these small
		// values exactly, so the equality test is reliable.
		float formationValue = Random.Range( 1 , 3 );
		if ( formationValue == 1 )
		{
			SetFormationData( DoubleFormation.ATTACK , serveSide );
		}
		else
		{
			SetFormationData( DoubleFormation.DEFENSE , serveSide );
		}
		SetFormation();
	}

	/// <summary>
	/// Only the given side's slots change; a formation other than ATTACK or DEFENSE leaves them as
	/// they were.
	/// </summary>
	private void SetFormationData( DoubleFormation _formation , ServiceSide _serveSide )
	{
		switch( _formation )
		{
		case DoubleFormation.ATTACK:
			GetAttackFormationByDistance( _serveSide );
			break;
		case DoubleFormation.DEFENSE:
			GetDefenseFormationByDistance( _serveSide );
			break;
		}
	}

	/// <summary>
	/// The reference point is the team's ATTACK_1 spot from GetPositionForFormation: (0, 0, -2.8)
	/// for the player team, and (0, 0, 2.8) for the opponents because attackX is 0. The teammate
	/// nearer to it takes ATTACK_1 and the other takes ATTACK_2, the back spot. On a tie the main
	/// character gets ATTACK_1.
	/// </summary>
	private void GetAttackFormationByDistance( ServiceSide _serveSide )
	{
		float distance1Pos = 0;
		float distance2Pos = 0;
		Vector3 defaultAttack1Pos = new Vector3( DoubleFormationData.attackX , 0 , -DoubleFormationData.attackFrontZ );
		Vector3 defaultAttack2Pos = new Vector3( -DoubleFormationData.attackX , 0 , DoubleFormationData.attackFrontZ );

		switch( _serveSide )
		{
		case ServiceSide.PLAYER:
			distance1Pos = Vector3.Distance( playerCharacter.transform.position , defaultAttack1Pos );
			distance2Pos = Vector3.Distance( coPlayerCharacter.transform.position , defaultAttack1Pos );

			if ( distance1Pos > distance2Pos )
			{
				playerHolder.formationPosition = FormationPosition.ATTACK_2;
				coPlayerHolder.formationPosition = FormationPosition.ATTACK_1;
			}
			else
			{
				playerHolder.formationPosition = FormationPosition.ATTACK_1;
				coPlayerHolder.formationPosition = FormationPosition.ATTACK_2;
			}
			break;
		case ServiceSide.OPPONENT:
			distance1Pos = Vector3.Distance( opponentCharacter.transform.position , defaultAttack2Pos );
			distance2Pos = Vector3.Distance( coOpponentCharacter.transform.position , defaultAttack2Pos );

			if ( distance1Pos > distance2Pos )
			{
				opponentHolder.formationPosition = FormationPosition.ATTACK_2;
				coOponentHolder.formationPosition = FormationPosition.ATTACK_1;
			}
			else
			{
				opponentHolder.formationPosition = FormationPosition.ATTACK_1;
				coOponentHolder.formationPosition = FormationPosition.ATTACK_2;
			}
			break;
		default :
			break;
		}
	}

	/// <summary>
	/// Uses the same scheme with the DEFENSE_1 spot as reference: (1, 0, -4) for the player team
	/// and (-1, 0, 4) for the opponents. Example: a player at (0.8, 0, -3.9) and a co-player at
	/// (-1.2, 0, -4.1) are about 0.22 and 2.2 away, so the player takes DEFENSE_1 and the partner
	/// DEFENSE_2.
	/// </summary>
	private void GetDefenseFormationByDistance( ServiceSide _serveSide )
	{
		float distance1Pos = 0;
		float distance2Pos = 0;
		Vector3 defaultDefend1Pos = new Vector3( DoubleFormationData.defendX , 0 , -DoubleFormationData.defendZ );
		Vector3 defaultDefend2Pos = new Vector3( -DoubleFormationData.defendX , 0 , DoubleFormationData.defendZ );
		
		switch( _serveSide )
		{
		case ServiceSide.PLAYER:
			distance1Pos = Vector3.Distance( playerCharacter.transform.position , defaultDefend1Pos );
			distance2Pos = Vector3.Distance( coPlayerCharacter.transform.position , defaultDefend1Pos );

			if ( distance1Pos > distance2Pos )
			{
				playerHolder.formationPosition = FormationPosition.DEFENSE_2;
				coPlayerHolder.formationPosition = FormationPosition.DEFENSE_1;
			}
			else
			{
				playerHolder.formationPosition = FormationPosition.DEFENSE_1;
				coPlayerHolder.formationPosition = FormationPosition.DEFENSE_2;
			}
			break;
		case ServiceSide.OPPONENT:
			distance1Pos = Vector3.Distance( opponentCharacter.transform.position , defaultDefend2Pos );
			distance2Pos = Vector3.Distance( coOpponentCharacter.transform.position , defaultDefend2Pos );

			if ( distance1Pos > distance2Pos )
			{
				opponentHolder.formationPosition = FormationPosition.DEFENSE_2;
				coOponentHolder.formationPosition = FormationPosition.DEFENSE_1;
			}
			else
			{
				opponentHolder.formationPosition = FormationPosition.DEFENSE_1;
				coOponentHolder.formationPosition = FormationPosition.DEFENSE_2;
			}
			break;
		default :
			break;
		}
	}

	/// <summary>
	/// Writes one character's slot directly; the matching point only changes at the next
	/// SetFormation or serve placement.
	/// </summary>
	private void SetFormationByPlayerType( PlayerType _playerType , FormationPosition _fpos )
	{
		CharDataHolder holder = GetCharacterDataHolder( _playerType );
		holder.formationPosition = _fpos;
	}

	/// <summary>
	/// Turns every character's current slot into a target point and hands it to that character's AI
	/// as its animator centre. Each call re-rolls the random offset, so calling it twice with
	/// unchanged slots still moves the targets slightly.
	/// </summary>
	public void SetFormation()
	{
		Vector3 formationPos = Vector3.zero;

		// Set Player Formation Pos
		formationPos = GetPositionForFormation( ServiceSide.PLAYER , playerHolder.formationPosition );
		playerAIController.SetAnimatorCenterPosition( formationPos );

		// Set CoPlayer Formation Pos
		formationPos = GetPositionForFormation( ServiceSide.PLAYER , coPlayerHolder.formationPosition );
		coPlayerAIController.SetAnimatorCenterPosition( formationPos );

		// Set Opponent Formation Pos
		formationPos = GetPositionForFormation( ServiceSide.OPPONENT , opponentHolder.formationPosition );
		opponentAIController.SetAnimatorCenterPosition( formationPos );

		// Set CoOpponent Formation Pos
		formationPos = GetPositionForFormation( ServiceSide.OPPONENT , coOponentHolder.formationPosition );
		coOppnentAIController.SetAnimatorCenterPosition( formationPos );
	}

	#region SETTING SERVE POSITION

	/// <summary>
	/// Teleports one character to its serve spot, derived from its own holder's side, box and slot,
	/// so those must be updated before this runs. A type with no GameObject only logs an error.
	/// </summary>
	private void SetPositionByCharacterData( PlayerType _playerType )
	{
		GameObject player = GetPlayerGameObject( _playerType );
		CharDataHolder holder = GetCharacterDataHolder( _playerType );

		ServiceSide serveSide = holder.serveSide;
		ServePosition servePos = holder.servePosition;
		FormationPosition formationPos = holder.formationPosition;

		Vector3 newPosition = GetServePosition( serveSide , servePos , formationPos );

		if ( player != null )
		{
			player.transform.position = newPosition;
		}
		else
		{
			Debug.LogError( "SetPositionByCharacterData info : No Player Found!" );
		}
	}
	
	/// <summary>
	/// Dispatches by side, and any other side value returns the origin. This is not the
	/// GetServePosition overload that reads a character's box.
	/// </summary>
	private Vector3 GetServePosition( ServiceSide _serveSide , ServePosition _servePos , FormationPosition _formationPos )
	{
		Vector3 returnPosition = Vector3.zero;
		if ( _serveSide == ServiceSide.PLAYER )
		{
			returnPosition = GetPlayerServePosition( _formationPos , _servePos );
		}
		else if ( _serveSide == ServiceSide.OPPONENT )
		{
			returnPosition = GetOpponentServePosition( _formationPos , _servePos );
		}

		return returnPosition;
	}

	/// <summary>
	/// Player-team serve spots lie on negative z, with LEFT at negative x and RIGHT at positive x.
	/// The random offsets fall in [0, 0.1] on x and [0, 0.3] on z and always push the spot outward
	/// and backward, never toward the centre. Example: RIGHT and ATTACK_1 with offsets 0.05 and 0.2
	/// give (0.55, 0, -3.0).
	/// </summary>
	private Vector3 GetPlayerServePosition( FormationPosition _formationPos , ServePosition _servePos )
	{
		Vector3 returnPosition = Vector3.zero;

		float offsetRandomX = Random.Range( 0 , DoubleFormationData.offsetServeMaxX );
		float offsetRandomZ = Random.Range( 0 , DoubleFormationData.offsetServeMaxZ );
		if ( _servePos == ServePosition.LEFT )
		{
			switch( _formationPos )
			{
			// The ATTACK_1 character stands near the front at serveFrontZ, and the ATTACK_2
			// partner stands behind at serveBackZ.
			case FormationPosition.ATTACK_1:
				returnPosition = new Vector3( -DoubleFormationData.serveX - offsetRandomX , 0 , -DoubleFormationData.serveFrontZ - offsetRandomZ );
				break;
			case FormationPosition.ATTACK_2:
				returnPosition = new Vector3( -DoubleFormationData.serveX - offsetRandomX , 0 , -DoubleFormationData.serveBackZ - offsetRandomZ );
				break;
			// A defender in the box that matches the current serve box moves up to (±defendX,
			// -serveZ), 2.5 from z = 0. The other defender stands back at serveBackZ, nearer the
			// centre line at serveX.
			case FormationPosition.DEFENSE_1:
				if ( _servePos == currentServePosition )
				{
					returnPosition = new Vector3( -DoubleFormationData.defendX - offsetRandomX , 0 , -DoubleFormationData.serveZ - offsetRandomZ );
				}
				else
				{
					returnPosition = new Vector3( -DoubleFormationData.serveX - offsetRandomX , 0 , -DoubleFormationData.serveBackZ - offsetRandomZ );
				}
				break;
			// DEFENSE_2 is placed exactly like DEFENSE_1, so only the box decides the spot.
			case FormationPosition.DEFENSE_2:
				if ( _servePos == currentServePosition )
				{
					returnPosition = new Vector3( -DoubleFormationData.defendX - offsetRandomX , 0 , -DoubleFormationData.serveZ - offsetRandomZ );
				}
				else
				{
					returnPosition = new Vector3( -DoubleFormationData.serveX - offsetRandomX , 0 , -DoubleFormationData.serveBackZ - offsetRandomZ );
				}
				break;
			}
		}
		else if ( _servePos == ServePosition.RIGHT )
		{
			switch( _formationPos )
			{
			case FormationPosition.ATTACK_1:
				returnPosition = new Vector3( DoubleFormationData.serveX + offsetRandomX , 0 , -DoubleFormationData.serveFrontZ - offsetRandomZ );
				break;
			case FormationPosition.ATTACK_2:
				returnPosition = new Vector3( DoubleFormationData.serveX + offsetRandomX , 0 , -DoubleFormationData.serveBackZ - offsetRandomZ );
				break;
			case FormationPosition.DEFENSE_1:
				if ( _servePos == currentServePosition )
				{
					returnPosition = new Vector3( DoubleFormationData.defendX + offsetRandomX , 0 , -DoubleFormationData.serveZ - offsetRandomZ );
				}
				else
				{
					returnPosition = new Vector3( DoubleFormationData.serveX + offsetRandomX , 0 , -DoubleFormationData.serveBackZ - offsetRandomZ );
				}
				break;
			case FormationPosition.DEFENSE_2:
				if ( _servePos == currentServePosition )
				{
					returnPosition = new Vector3( DoubleFormationData.defendX + offsetRandomX , 0 , -DoubleFormationData.serveZ - offsetRandomZ );
				}
				else
				{
					returnPosition = new Vector3( DoubleFormationData.serveX + offsetRandomX , 0 , -DoubleFormationData.serveBackZ - offsetRandomZ );
				}
				break;
			}
		}

		return returnPosition;
	}

	/// <summary>
	/// Mirrors GetPlayerServePosition through the court centre: z is positive and the boxes swap x
	/// sign, with LEFT at positive x and RIGHT at negative x. Each opponent box therefore sits
	/// diagonally opposite the player box of the same name. Example: RIGHT and ATTACK_1 with zero
	/// offsets give (-0.5, 0, 2.8), the point reflection of the player's (0.5, 0, -2.8).
	/// </summary>
	private Vector3 GetOpponentServePosition( FormationPosition _formationPos , ServePosition _servePos )
	{
		Vector3 returnPosition = Vector3.zero;

		float offsetRandomX = Random.Range( 0 , DoubleFormationData.offsetServeMaxX );
		float offsetRandomZ = Random.Range( 0 , DoubleFormationData.offsetServeMaxZ );
		if ( _servePos == ServePosition.LEFT )
		{
			switch( _formationPos )
			{
			case FormationPosition.ATTACK_1:
				returnPosition = new Vector3( DoubleFormationData.serveX + offsetRandomX , 0 , DoubleFormationData.serveFrontZ + offsetRandomZ );
				break;
			case FormationPosition.ATTACK_2:
				returnPosition = new Vector3( DoubleFormationData.serveX + offsetRandomX , 0 , DoubleFormationData.serveBackZ + offsetRandomZ );
				break;
			case FormationPosition.DEFENSE_1:
				if ( _servePos == currentServePosition )
				{
					returnPosition = new Vector3( DoubleFormationData.defendX + offsetRandomX , 0 , DoubleFormationData.serveZ + offsetRandomZ );
				}
				else
				{
					returnPosition = new Vector3( DoubleFormationData.serveX + offsetRandomX , 0 , DoubleFormationData.serveBackZ + offsetRandomZ );
				}
				break;
			case FormationPosition.DEFENSE_2:
				if ( _servePos == currentServePosition )
				{
					returnPosition = new Vector3( DoubleFormationData.defendX + offsetRandomX , 0 , DoubleFormationData.serveZ + offsetRandomZ );
				}
				else
				{
					returnPosition = new Vector3( DoubleFormationData.serveX + offsetRandomX , 0 , DoubleFormationData.serveBackZ + offsetRandomZ );
				}
				break;
			}
		}
		else if ( _servePos == ServePosition.RIGHT )
		{
			switch( _formationPos )
			{
			case FormationPosition.ATTACK_1:
				returnPosition = new Vector3( -DoubleFormationData.serveX - offsetRandomX , 0 , DoubleFormationData.serveFrontZ + offsetRandomZ );
				break;
			case FormationPosition.ATTACK_2:
				returnPosition = new Vector3( -DoubleFormationData.serveX - offsetRandomX , 0 , DoubleFormationData.serveBackZ + offsetRandomZ );
				break;
			case FormationPosition.DEFENSE_1:
				if ( _servePos == currentServePosition )
				{
					returnPosition = new Vector3( -DoubleFormationData.defendX - offsetRandomX , 0 , DoubleFormationData.serveZ + offsetRandomZ );
				}
				else
				{
					returnPosition = new Vector3( -DoubleFormationData.serveX - offsetRandomX , 0 , DoubleFormationData.serveBackZ + offsetRandomZ );
				}
				break;
			case FormationPosition.DEFENSE_2:
				if ( _servePos == currentServePosition )
				{
					returnPosition = new Vector3( -DoubleFormationData.defendX - offsetRandomX , 0 , DoubleFormationData.serveZ + offsetRandomZ );
				}
				else
				{
					returnPosition = new Vector3( -DoubleFormationData.serveX - offsetRandomX , 0 , DoubleFormationData.serveBackZ + offsetRandomZ );
				}
				break;
			}
		}
		return returnPosition;
	}

	/// <summary>
	/// Rally spots before jitter for the player team are ATTACK_1 (0, 0, -2.8), ATTACK_2 (0, 0,
	/// -5.5), DEFENSE_1 (1, 0, -4) and DEFENSE_2 (-1, 0, -4). The opponents flip the sign of z and
	/// swap the defence x signs, so their DEFENSE_1 is (-1, 0, 4). An unmatched side or slot starts
	/// from the origin, and every result passes through SetRandomOffsetPosition.
	/// </summary>
	private Vector3 GetPositionForFormation( ServiceSide _serveSide , FormationPosition _formationPos )
	{
		Vector3 returnPosition = Vector3.zero;
		switch( _serveSide )
		{
		case ServiceSide.PLAYER:
			switch( _formationPos )
			{
			case FormationPosition.ATTACK_1:
				returnPosition = new Vector3( DoubleFormationData.attackX , 0 , -DoubleFormationData.attackFrontZ );
				break;
			case FormationPosition.ATTACK_2:
				returnPosition = new Vector3( DoubleFormationData.attackX , 0 , -DoubleFormationData.attackBackZ );
				break;
			case FormationPosition.DEFENSE_1:
				returnPosition = new Vector3( DoubleFormationData.defendX , 0 , -DoubleFormationData.defendZ );
				break;
			case FormationPosition.DEFENSE_2:
				returnPosition = new Vector3( -DoubleFormationData.defendX , 0 , -DoubleFormationData.defendZ );
				break;
			}
			break;
		case ServiceSide.OPPONENT:
			switch( _formationPos )
			{
			case FormationPosition.ATTACK_1:
				returnPosition = new Vector3( DoubleFormationData.attackX , 0 , DoubleFormationData.attackFrontZ );
				break;
			case FormationPosition.ATTACK_2:
				returnPosition = new Vector3( DoubleFormationData.attackX , 0 , DoubleFormationData.attackBackZ );
				break;
			case FormationPosition.DEFENSE_1:
				returnPosition = new Vector3( -DoubleFormationData.defendX , 0 , DoubleFormationData.defendZ );
				break;
			case FormationPosition.DEFENSE_2:
				returnPosition = new Vector3( DoubleFormationData.defendX , 0 , DoubleFormationData.defendZ );
				break;
			}
			break;
		}

		returnPosition = SetRandomOffsetPosition( returnPosition );

		return returnPosition;
	}

	/// <summary>
	/// The teammate whose box equals the serve box becomes ATTACK_1 (the front serve spot) and the
	/// partner ATTACK_2. If neither box matches, their slots are left as they were. The other team
	/// always gets defence slots.
	/// </summary>
	public void SetServeFormationPosition( ServiceSide _serveSide , ServePosition _spos )
	{
		switch( _serveSide )
		{
		case ServiceSide.PLAYER:
			if ( playerHolder.servePosition == _spos )
			{
				playerHolder.formationPosition = FormationPosition.ATTACK_1;
				coPlayerHolder.formationPosition = FormationPosition.ATTACK_2;
			}
			else if ( coPlayerHolder.servePosition == _spos )
			{
				playerHolder.formationPosition = FormationPosition.ATTACK_2;
				coPlayerHolder.formationPosition = FormationPosition.ATTACK_1;
			}

			SetOppositeServeFormation( ServiceSide.OPPONENT );
			break;
		case ServiceSide.OPPONENT:
			if ( opponentHolder.servePosition == _spos )
			{
				opponentHolder.formationPosition = FormationPosition.ATTACK_1;
				coOponentHolder.formationPosition = FormationPosition.ATTACK_2;
			}
			else if ( coOponentHolder.servePosition == _spos )
			{
				opponentHolder.formationPosition = FormationPosition.ATTACK_2;
				coOponentHolder.formationPosition = FormationPosition.ATTACK_1;
			}

			SetOppositeServeFormation( ServiceSide.PLAYER );
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Only the main character's box is inspected: LEFT gives it DEFENSE_2, otherwise it gets
	/// DEFENSE_1, and the partner takes the other slot. This lines up with the rally spots, since
	/// player DEFENSE_2 sits at negative x like the player LEFT box, and opponent DEFENSE_2 sits at
	/// positive x like the opponent LEFT box.
	/// </summary>
	private void SetOppositeServeFormation( ServiceSide _serveSide )
	{
		switch( _serveSide )
		{
		case ServiceSide.PLAYER:
			if ( playerHolder.servePosition == ServePosition.LEFT )
			{
				playerHolder.formationPosition = FormationPosition.DEFENSE_2;
				coPlayerHolder.formationPosition = FormationPosition.DEFENSE_1;
			}
			else
			{
				playerHolder.formationPosition = FormationPosition.DEFENSE_1;
				coPlayerHolder.formationPosition = FormationPosition.DEFENSE_2;
			}
			break;
		case ServiceSide.OPPONENT:
			if ( opponentHolder.servePosition == ServePosition.LEFT )
			{
				opponentHolder.formationPosition = FormationPosition.DEFENSE_2;
				coOponentHolder.formationPosition = FormationPosition.DEFENSE_1;
			}
			else
			{
				opponentHolder.formationPosition = FormationPosition.DEFENSE_1;
				coOponentHolder.formationPosition = FormationPosition.DEFENSE_2;
			}
			
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// _playerType names a team and _score's parity picks a box. If that team already serves, the
	/// box flips and the server and partner swap boxes. If serve passes over, nobody's box changes;
	/// the box comes from the score, and the server becomes whoever on the new side stands in it.
	/// </summary>
	public void CheckAndSetServeFormation( PlayerType _playerType , int _score , bool _isFirstRound = false )
	{
		ServiceSide serveSide = GetServeSide( _playerType );

		if ( _isFirstRound )
		{
			// First rally: the box comes from score parity and the main character (PLAYER or AI)
			// serves, whatever boxes the holders record.
			currentServePosition = CheckServePositionByScore( _score );
			currentServiceSide = GetServeSide( _playerType );

			if ( currentServiceSide == ServiceSide.PLAYER )
				currentServePlayer = PlayerType.PLAYER;
			else if ( currentServiceSide == ServiceSide.OPPONENT )
				currentServePlayer = PlayerType.AI;
		}
		else
		{
			// Example: PLAYER serves from RIGHT and _playerType is COPLAYER. The side matches, so
			// the box becomes LEFT, PLAYER moves to LEFT and COPLAYER to RIGHT, and PLAYER serves
			// again.
			if ( serveSide == currentServiceSide )
			{
				SwitchServePosition();
				ChangePlayerServePosition( currentServePlayer );
			}
			else
			{
				// Serve passes to the other side. Example: a score of 3 gives LEFT, while the new
				// serving team's boxes stay as they were.
				if ( currentServiceSide == ServiceSide.PLAYER )
					currentServiceSide = ServiceSide.OPPONENT;
				else if ( currentServiceSide == ServiceSide.OPPONENT )
					currentServiceSide = ServiceSide.PLAYER;

				currentServePosition = CheckServePositionByScore( _score );
			}

			// Recomputed from the holders in both cases; after a side change this can be the
			// partner rather than the main character.
			currentServePlayer = GetServePlayer( currentServePosition , currentServiceSide );
		}

		// Order matters: the slots depend on the updated boxes, and SetAllPlayerServePosition
		// reads both the slots and currentServePosition, so it runs last.
		SetServeSideFormation( currentServiceSide );
		SetServeFormationPosition( currentServiceSide , currentServePosition );
		
		SetAllPlayerServePosition();
	}

	/// <summary>
	/// The serving team attacks and the receiving team defends; any other side only logs.
	/// </summary>
	public void SetServeSideFormation( ServiceSide _serveSide )
	{
		switch( _serveSide )
		{
		case ServiceSide.PLAYER:
			playerFormation = DoubleFormation.ATTACK;
			opponentFormation = DoubleFormation.DEFENSE;
			break;
		case ServiceSide.OPPONENT:
			playerFormation = DoubleFormation.DEFENSE;
			opponentFormation = DoubleFormation.ATTACK;
			break;
		default :
			Debug.Log( "Serve Side Formation Error" );
			break;
		}
	}

	private void SwitchServePosition()
	{
		if ( currentServePosition == ServePosition.LEFT )
			currentServePosition = ServePosition.RIGHT;
		else if ( currentServePosition == ServePosition.RIGHT )
			currentServePosition = ServePosition.LEFT;
	}

	/// <summary>
	/// The named character takes the current box and its teammate takes the other one. The other
	/// team's boxes stay unchanged, and unlisted types do nothing.
	/// </summary>
	private void ChangePlayerServePosition( PlayerType _playerType )
	{
		switch( _playerType )
		{
		case PlayerType.PLAYER:
			SwitchPlayerServePosition( playerHolder , currentServePosition );
			SwitchPlayerServePosition( coPlayerHolder , currentServePosition , true );
			break;
		case PlayerType.COPLAYER:
			SwitchPlayerServePosition( coPlayerHolder , currentServePosition );
			SwitchPlayerServePosition( playerHolder , currentServePosition , true );
			break;
		case PlayerType.AI:
			SwitchPlayerServePosition( opponentHolder , currentServePosition );
			SwitchPlayerServePosition( coOponentHolder , currentServePosition , true );
			break;
		case PlayerType.COAI:
			SwitchPlayerServePosition( coOponentHolder , currentServePosition );
			SwitchPlayerServePosition( opponentHolder , currentServePosition , true );
			break;
		}
	}

	/// <summary>
	/// With _isOpposite set, the holder takes the box opposite _servePos, which keeps partners in
	/// different boxes.
	/// </summary>
	private void SwitchPlayerServePosition( CharDataHolder _dataHolder , ServePosition _servePos , bool _isOpposite = false )
	{
		if ( !_isOpposite )
		{
			_dataHolder.servePosition = _servePos;
		}
		else
		{
			switch( _servePos )
			{
			case ServePosition.LEFT :
				_dataHolder.servePosition = ServePosition.RIGHT;
				break;
			case ServePosition.RIGHT:
				_dataHolder.servePosition = ServePosition.LEFT;
				break;
			}
		}
	}

	/// <summary>
	/// Inverts SetServeSideFormation for the current serving side, so the servers defend and the
	/// receivers attack.
	/// </summary>
	private void SwitchServeSideFormation()
	{
		switch( currentServiceSide )
		{
		case ServiceSide.PLAYER:
			playerFormation = DoubleFormation.DEFENSE;
			opponentFormation = DoubleFormation.ATTACK;
			break;
		case ServiceSide.OPPONENT:
			playerFormation = DoubleFormation.ATTACK;
			opponentFormation = DoubleFormation.DEFENSE;
			break;
		default :
			Debug.Log( "Switch Serve Side Error" );
			break;
		}
	}

	/// <summary>
	/// On the given side, returns the main character if its box matches, otherwise the partner
	/// without checking the partner's box. A side other than PLAYER or OPPONENT yields NONE.
	/// </summary>
	private PlayerType GetServePlayer( ServePosition _servePos , ServiceSide _serveSide )
	{
		PlayerType returnPlayer = PlayerType.NONE;
		if ( _serveSide == ServiceSide.PLAYER )
		{
			if ( playerHolder.servePosition == _servePos )
				returnPlayer = PlayerType.PLAYER;
			else
				returnPlayer = PlayerType.COPLAYER;
		}
		else if ( _serveSide == ServiceSide.OPPONENT )
		{
			if ( opponentHolder.servePosition == _servePos )
				returnPlayer = PlayerType.AI;
			else
				returnPlayer = PlayerType.COAI;
		}

		return returnPlayer;
	}

	/// <summary>
	/// Each call draws its own random offset, so repeated placements differ slightly.
	/// </summary>
	private void SetAllPlayerServePosition()
	{
		SetPositionByCharacterData( PlayerType.PLAYER );
		SetPositionByCharacterData( PlayerType.COPLAYER );
		SetPositionByCharacterData( PlayerType.AI );
		SetPositionByCharacterData( PlayerType.COAI );
	}

	private CharDataHolder GetCharacterDataHolder( PlayerType _playerType )
	{
		// An unlisted type such as NONE falls back to the player's holder.
		CharDataHolder returnDataHolder = playerHolder;
		switch( _playerType )
		{
		case PlayerType.PLAYER :
			returnDataHolder = playerHolder;
			break;
		case PlayerType.COPLAYER:
			returnDataHolder = coPlayerHolder;
			break;
		case PlayerType.AI:
			returnDataHolder = opponentHolder;
			break;
		case PlayerType.COAI:
			returnDataHolder = coOponentHolder;
			break;
		default :
			break;
		}

		return returnDataHolder;
	}

	private GameObject GetPlayerGameObject( PlayerType _playerType )
	{
		// An unlisted type returns null, which SetPositionByCharacterData logs.
		GameObject returnObject = null;
		switch( _playerType )
		{
		case PlayerType.PLAYER :
			returnObject = playerCharacter;
			break;
		case PlayerType.COPLAYER:
			returnObject = coPlayerCharacter;
			break;
		case PlayerType.AI:
			returnObject = opponentCharacter;
			break;
		case PlayerType.COAI:
			returnObject = coOpponentCharacter;
			break;
		default :
			break;
		}

		return returnObject;
	}

	private ServiceSide GetServeSide( PlayerType _playerType )
	{
		// NONE or any other unlisted type counts as the player side.
		ServiceSide returnServeSide = ServiceSide.PLAYER;
		switch( _playerType )
		{
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			returnServeSide = ServiceSide.PLAYER;
			break;
		case PlayerType.AI:
		case PlayerType.COAI:
			returnServeSide = ServiceSide.OPPONENT;
			break;
		}

		return returnServeSide;
	}

	private FormationPosition GetFormationPosition( PlayerType _playerType )
	{
		CharDataHolder dataHolder = GetCharacterDataHolder( _playerType );
		
		FormationPosition fpos = dataHolder.formationPosition;
		return fpos;
	}

	private ServePosition GetServePosition( PlayerType _playerType )
	{
		CharDataHolder dataHolder = GetCharacterDataHolder( _playerType );
		
		ServePosition spos = dataHolder.servePosition;	
		return spos;
	}
	#endregion

	/// <summary>
	/// Even scores, including 0, give RIGHT and odd scores give LEFT. A negative odd score leaves a
	/// remainder of -1 and also gives LEFT. Example: 4 gives RIGHT and 7 gives LEFT.
	/// </summary>
	private ServePosition CheckServePositionByScore( int _score )
	{
		if ( _score == 0 )
			return ServePosition.RIGHT;
		else
		{
			if ( _score % 2 == 0 )
				return ServePosition.RIGHT;
			else
				return ServePosition.LEFT;
		}
	}

	public PlayerType GetServePlayer()
	{
		return currentServePlayer;
	}

	/// <summary>
	/// Adds uniform jitter of up to ±offsetX on x and ±offsetZ on z and keeps y. Example: (1, 0,
	/// -4) lands with x in [0.2, 1.8] and z in [-4.5, -3.5].
	/// </summary>
	private Vector3 SetRandomOffsetPosition( Vector3 _currentPos )
	{
		Vector3 offsetPosition = new Vector3( _currentPos.x + Random.Range( -DoubleFormationData.offsetX , DoubleFormationData.offsetX ) ,
											  _currentPos.y ,
											  _currentPos.z + Random.Range( -DoubleFormationData.offsetZ , DoubleFormationData.offsetZ ) );

		return offsetPosition;
	}
}

/// <summary>
/// Court layout values shared by every controller. They are mutable static fields, so changing one
/// at runtime shifts all later serve and rally spots. Serve spots use the serve values, defendX and
/// the offsetServe limits; rally spots use the attack, defend and offset values.
/// </summary>
public static class DoubleFormationData
{
	public static float attackX = 0f;
	public static float serveX = 0.5f;

	public static float serveFrontZ = 2.8f;
	public static float serveBackZ = 4.5f;
	public static float serveZ = 2.5f;

	/// <summary>
	/// attackFrontZ is both the ATTACK_1 rally spot and the reference point in
	/// GetAttackFormationByDistance, so changing it moves both together.
	/// </summary>
	public static float attackFrontZ = 2.8f;
	public static float attackBackZ = 5.5f;

	public static float defendZ = 4.0f;

	public static float defendX = 1.0f;

	public static float offsetX = 0.8f;
	public static float offsetZ = 0.5f;

	/// <summary>
	/// Upper bounds of the one-sided serve offsets, which only push spots outward and backward.
	/// </summary>
	public static float offsetServeMaxX = 0.1f;
	public static float offsetServeMaxZ = 0.3f;
}
