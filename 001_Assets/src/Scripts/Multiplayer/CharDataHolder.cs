using UnityEngine;
using System;

// The character prefab's hub: holds the character's data, its animator, animation adjustment and
// AI controller (PlayerAI for a human-driven side, OpponentAI for the computer), its supershot and
// stamina meters, the shuttle it holds while serving, and its place in a doubles formation.
public class CharDataHolder : MonoBehaviour
{
	// A 0..max meter (supershot charge, stamina) that tells its listeners each new value.
	public class Meter
	{
		public const float DefaultMax = 100.0f;

		private float value;
		private float max = DefaultMax;

		public Action<float> OnValueChanged;
		public Action OnFull;

		public Meter(float _value)
		{
			value = _value;
		}

		public bool IsFull
		{
			get { return value >= max; }
		}

		public void Increment(float _value)
		{
			bool wasFull = IsFull;
			value = Math.Max(0.0f, Math.Min(max, value + _value));
			if (OnValueChanged != null)
			{
				OnValueChanged(value);
			}
			if (!wasFull && IsFull && OnFull != null)
			{
				OnFull();
			}
		}

		// Lowers the meter by _value, kept within 0.._max (a decrement of 0 just shows the value again).
		public void Decrement(float _value, float _max)
		{
			max = _max;
			value = Math.Max(0.0f, Math.Min(max, value - _value));
			if (OnValueChanged != null)
			{
				OnValueChanged(value);
			}
		}
	}

	// The shuttle in the server's hand, shown while serving.
	public GameObject fakeBall;

	public ServePosition servePosition = ServePosition.RIGHT;
	public ServiceSide serveSide = ServiceSide.PLAYER;
	public FormationPosition formationPosition = FormationPosition.DEFENSE_1;

	private CharacterData charData;
	private CharAnimator charAnimator;
	private AnimationAdjustment animAdjust;
	private PlayerAI playerAI;
	private OpponentAI opponentAI;
	private Meter superShot;
	private Meter stamina;

	void Awake()
	{
		superShot = new Meter(0.0f);
		stamina = new Meter(Meter.DefaultMax);
	}

	// _posSign: the side of the court the AI aims from (-1 / 1); _isActive: whether its AI plays.
	public void Init(PlayerType _playerType, CharacterData _charData, AreaCheckerController _areaChecker, int _posSign, bool _isActive)
	{
		charData = _charData;
		charAnimator = GetComponent<CharAnimator>();
		animAdjust = GetComponent<AnimationAdjustment>();

		if (charData != null)
		{
			charAnimator.SetCharacterStat(charData.Offense + charData.AffectedOffense,
			                              charData.Defense + charData.AffectedDefense,
			                              charData.Accuracy + charData.AffectedAccuracy);
		}

		AIController controller;
		switch (_playerType)
		{
		case PlayerType.AI:
		case PlayerType.COAI:
			opponentAI = GetOrAdd<OpponentAI>();
			SetEnabled(GetComponent<PlayerAI>(), false);
			controller = opponentAI;
			break;
		default:
			playerAI = GetOrAdd<PlayerAI>();
			SetEnabled(GetComponent<OpponentAI>(), false);
			controller = playerAI;
			break;
		}
		SetEnabled(controller, true);
		controller.Init(charAnimator, animAdjust, _areaChecker, _posSign);
		if (_isActive)
		{
			controller.ActivateAI();
		}
		else
		{
			controller.DeactivateAI();
		}

		ActiveFakeBall(false);
	}

	private T GetOrAdd<T>() where T : Component
	{
		T component = GetComponent<T>();
		if (component == null)
		{
			component = gameObject.AddComponent<T>();
		}
		return component;
	}

	private static void SetEnabled(AIController _controller, bool _enabled)
	{
		if (_controller != null)
		{
			_controller.enabled = _enabled;
		}
	}

	public void AddSupershotFullEvent(Action _callback)
	{
		superShot.OnFull += _callback;
	}

	public void ActiveFakeBall(bool _active)
	{
		if (fakeBall != null)
		{
			fakeBall.SetActive(_active);
		}
	}

	public CharacterData CharData
	{
		get { return charData; }
	}

	public CharAnimator CharAnimator
	{
		get { return charAnimator; }
	}

	public AnimationAdjustment AnimAdjust
	{
		get { return animAdjust; }
	}

	public PlayerAI PlayerAIController
	{
		get { return playerAI; }
	}

	public OpponentAI OpponentAIController
	{
		get { return opponentAI; }
	}

	public Meter SuperShot
	{
		get { return superShot; }
	}

	public Meter Stamina
	{
		get { return stamina; }
	}
}
