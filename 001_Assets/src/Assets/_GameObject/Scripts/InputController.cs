/*
 * Turns one- and two-finger touches into swipe records and classifies each finished swipe as north
 * or south, long or short, with an angle and a strength; it then raises OnSwipeComplete or
 * OnDoubleSwipeComplete, and ProcessInputData converts the stored swipe into a court position.
 * Update drives RunInput, which acts only after SetIsPlayerInputEnabled(true), and swipes are
 * tracked only after EnableSwipe. The tap, touch and mouse paths share canSwipe (false while a
 * swipe is open), isSwiping (which suppresses taps) and swipeDataList. Each touch also gets a
 * trail follower, kept in a hashtable keyed by touch index.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class InputController : MonoBehaviour
{
	#region serialized fields

	public MouseFollower mouseFollowerRef;
	public MouseFollower mouseFollowerComponent;
	public Camera uiCameraRef;
	/// <summary>
	/// Compared with distances between screen positions, so it is in pixels.
	/// </summary>
	public float swipeMinDistance;
	/// <summary>
	/// In seconds; a swipe held longer than this is ended and processed even while the finger is
	/// still down.
	/// </summary>
	public float swipeMaxTime;
	/// <summary>
	/// Lower bound of the divisor that scales vertical strength for near-straight swipes; see
	/// CalculateSwipeStrength.
	/// </summary>
	public float swipeMinStreshold;

	/// <summary>
	/// One finger's swipe: start point, latest release point, timing, and the distance, angle and
	/// strength derived from them.
	/// </summary>
	[Serializable]
	public class SwipeData
	{
		private Vector3 touchPoint = Vector3.zero;
		private Vector3 releasePoint = Vector3.zero;
		private Vector3 swipeStrength = Vector3.zero;
		private float swipeDistance;
		/// <summary>
		/// Holds the Time.time value when the swipe started, not a length of time;
		/// swipeFinalDuration holds the elapsed time.
		/// </summary>
		private float swipeDuration;
		private float swipeFinalDuration;
		private float swipeAngle;
		private float swipeSpeed;
		/// <summary>
		/// Divisor for vertical strength, set between the threshold and 1.
		/// </summary>
		private float swipeOffset;

		public SwipeData (Vector3 _touchPoint)
		{
			this.touchPoint = _touchPoint;
		}

		public void SetReleasePoint (Vector3 _releasePoint)
		{
			this.releasePoint = _releasePoint;
		}

		public void SetSwipeStrength (Vector3 _swipeStrength)
		{
			this.swipeStrength = _swipeStrength;
		}

		public void SetSwipeDuration (float _swipeDuration)
		{
			this.swipeDuration = _swipeDuration;
		}

		public void SetSwipeFinalDuration (float _swipeFinalDuration)
		{
			this.swipeFinalDuration = _swipeFinalDuration;
		}

		public void SetSwipeAngle (float _swipeAngle)
		{
			this.swipeAngle = _swipeAngle;
		}

		public void SetSwipeSpeed (float _swipeSpeed)
		{
			this.swipeSpeed = _swipeSpeed;
		}

		public Vector3 GetTouchPoint ()
		{
			return this.touchPoint;
		}

		public Vector3 GetReleasePoint ()
		{
			return this.releasePoint;
		}

		public Vector3 GetSwipeStrength ()
		{
			return this.swipeStrength;
		}

		public float GetSwipeDistance ()
		{
			return this.swipeDistance;
		}

		public float GetSwipeDuraton ()
		{
			return this.swipeDuration;
		}

		public float GetSwipeFinalDuration ()
		{
			return this.swipeFinalDuration;
		}

		public float GetSwipeAngle ()
		{
			return this.swipeAngle;	
		}

		public float GetSwipeSpeed ()
		{
			return this.swipeSpeed;
		}

		public float GetSwipeOffset ()
		{
			return this.swipeOffset;
		}

		public void CalculateSwipeDistance ()
		{
			this.swipeDistance = Vector3.Distance (this.touchPoint, this.releasePoint);
		}

		/// <summary>
		/// Atan2 takes x before y, so the angle is measured from straight up: up is 0, right 90,
		/// left -90, straight down 180 or -180; e.g. dx 100 and dy 100 give 45.
		/// </summary>
		public void CalculateSwipeAngle ()
		{			
			float xDistance = this.releasePoint.x - this.touchPoint.x;
			float yDistance = this.releasePoint.y - this.touchPoint.y;
			float angle = Mathf.Atan2 (xDistance, yDistance);
			this.swipeAngle = angle * Mathf.Rad2Deg;	
		}

		/// <summary>
		/// Horizontal strength depends only on where the release point lies relative to screen
		/// center, from -100 at the left edge to 100 at the right; e.g. width 1000 and release x
		/// 750 give 50.
		/// </summary>
		public void CalculateSwipeStrength (float _screenX, float _screenY, float _minStreshold)
		{
			//Must identify a direction
			if (this.releasePoint.x > _screenX / 2f) {
				//To the right
				this.swipeStrength.x = (this.releasePoint.x - (_screenX / 2f)) / (_screenX / 2f) * 100;
			} else {
				//To the left
				this.swipeStrength.x = -((_screenX / 2f - this.releasePoint.x) / (_screenX / 2f)) * 100;
			}

			//Identify which range of the angle so that we can reduce the power of the swipe distance (y axis)		
			if (Mathf.Abs (this.swipeAngle) < 45f) {
				// Near-vertical swipes get a smaller divisor, so short straight swipes still reach
				// high power; e.g. a threshold of 0.5 gives an offset of 0.5 at angle 0 and 0.75
				// at 22.5, and angles of 45 or more give 1.
				float maxOffsetRatio = 1f - _minStreshold;
				this.swipeOffset = _minStreshold + (maxOffsetRatio * (Mathf.Abs (this.swipeAngle) / 45f));
			} else {
				this.swipeOffset = 1;
			}

			// Swipe length as a percentage of screen height, divided by the offset and not
			// clamped; e.g. distance 400, height 1000 and offset 0.5 give 80.
			this.swipeStrength.y = this.swipeDistance / (_screenY * this.swipeOffset) * 100f;
		}

		public void CalculateFinalDuration ()
		{
			// Needs SetSwipeDuration to have stored the start time first; with the default 0, the
			// result is the whole of Time.time.
			this.swipeFinalDuration = Time.time - this.swipeDuration;
		}
	}

	public enum SwipeType
	{
		NONE,
		NORTH_LONG,
		NORTH_SHORT,
		SOUTH_LONG,
		SOUTH_SHORT
	}

	public enum DoubleSwipeType
	{
		NONE,
		NORTH_WEST,
		NORTH_EAST,
		SOUTH_WEST,
		SOUTH_EAST
	}

	#endregion

	#region private fields

	private int chanceToOut = 10;

	private float screenX;
	private float screenY;
	private float screenRatio;
	private float swipeTrailWidth;
	/// <summary>
	/// Added to the swipe angle in ProcessInputData, so the sine there equals the cosine of the
	/// angle.
	/// </summary>
	private float angleOffset = 90;

	/// <summary>
	/// Maps "Touch_" plus the touch index to that touch's MouseFollower.
	/// </summary>
	private Hashtable mouseFollowerScriptList;

	private SwipeType swipeType;

	//Input trigger
	private bool canSwipe = true;
	private bool enableSwipe = false;
	private bool enableSwipeTrail = false;
	private bool isPlayerInputEnabled = false;
	private bool isDoubleSwipe = false;

	//Input delegates
	public Action<Vector3> OnTap;
	public Action OnSwipeComplete;
	public Action OnDoubleSwipeComplete;

	/// <summary>
	/// Finger count seen by the touch swipe tracker; more than one turns the next processed swipe
	/// into a double swipe.
	/// </summary>
	private int touchCount;

	/// <summary>
	/// Index 0 holds the first finger's swipe and index 1 the second's; ProcessInputData and
	/// RunTouchRandomInput read index 0.
	/// </summary>
	private List<SwipeData> swipeDataList;

	#endregion

	public static float minAngle;
	public static float maxAngle = 90f;
	
	public static float smashMinAngle;
	public static float smashMaxAngle = 45f;

	public float northLongRatio;
	public float southLongRatio;

	/// <summary>
	/// Set while a press moves and cleared when the swipe ends.
	/// </summary>
	private bool isSwiping = false;

	#region unity methods

	void Awake ()
	{
		this.Initialize ();
	}

	// Update is called once per frame
	void Update ()
	{
		this.RunInput ();
	}

	#endregion

	#region public methods

	/// <summary>
	/// Screen size is cached once, so later resolution or orientation changes are not seen; the
	/// trail width scales with aspect ratio, e.g. 1920 by 1080 gives about 35.6.
	/// </summary>
	public void Initialize ()
	{
		this.canSwipe = true;
		this.isPlayerInputEnabled = false;
		this.mouseFollowerScriptList = new Hashtable ();

		this.screenX = Screen.width;
		this.screenY = Screen.height;
		this.screenRatio = screenX / screenY;
		this.swipeTrailWidth = this.screenRatio * 20;

		this.swipeDataList = new List<SwipeData> ();
	}

	public void RunInput ()
	{
		if (this.isPlayerInputEnabled) {
			// Only one or two simultaneous touches are handled; with three or more, both followers
			// and swipe tracking skip that frame.
			if ((Input.touchCount > 0) && (Input.touchCount < 3)) {
				for (int i = 0; i < Input.touchCount; i++) {
					Touch touch = Input.touches [i];

					//Mouse follower related code
					this.mouseFollowerComponent = this.GetMouseFollowerByTouchIndex (i);

					// The follower was fetched just above, so Moved and Ended act on the one
					// created when this touch index began; a missing entry gives null, hence the
					// checks.
					switch (touch.phase) {
					case TouchPhase.Began:
						this.CreateNewMouseFollower (i, touch.position);
						break;

					case TouchPhase.Moved:
						if (this.mouseFollowerComponent != null) {
							this.mouseFollowerComponent.UpdatePosition (this.uiCameraRef, touch.position);
						}
						break;

					case TouchPhase.Ended:
						if (this.mouseFollowerComponent != null) {
							this.mouseFollowerComponent.StopUpdate ();
						}
						break;
					}
				}
			}

			// Both run every frame while input is enabled, even with no touches.
			this.RunTap ();
			this.RunSwipeInputWithTouch ();
		}
	}

	public void RunTap ()
	{
		// RunInput calls this before the swipe update, so on the frame a swipe ends the flag is
		// still set and the release is not reported as a tap.
		if (this.isSwiping) {
			return;
		}

		// Fires on release of the primary mouse button, with the world point under the cursor.
		if (Input.GetMouseButtonUp (0) && this.OnTap != null) {
			this.OnTap (this.ScreentoWorldPosition ());
		}
	}

	/// <summary>
	/// Mouse version of the swipe tracker; RunInput calls only the touch version.
	/// </summary>
	public void RunSwipeInputWithMouse ()
	{
		if (this.enableSwipe == false)
			return;

		//KEY: Z - double swipe test (TEST)
		if (Input.GetKeyUp (KeyCode.Z)) {
			// The Z key simulates a double swipe: one record from the origin to (0, 900) with
			// isDoubleSwipe set, processed at once.
			this.swipeDataList.Clear ();
			this.swipeDataList.Add (new SwipeData (Vector3.zero));
			this.swipeDataList [0].SetReleasePoint (new Vector3 (0, 900, 0));
			this.isDoubleSwipe = true;
			this.ProcessSwipeData (this.swipeDataList [0], this.swipeDataList [0].GetReleasePoint ());
		}

		//Start swipe point (TOUCH BEGIN)
		if (Input.GetMouseButtonDown (0) && this.canSwipe) {
			this.swipeDataList.Clear ();
			this.swipeDataList.Add (new SwipeData (Input.mousePosition));
			this.swipeDataList [0].SetSwipeDuration (Time.time);
			this.canSwipe = false;
		}

		//Swipe duration (TOUCH MOVED)
		if (Input.GetMouseButton (0)) {
			this.isSwiping = true;

			if (this.swipeDataList.Count == 0) {
				this.swipeDataList.Add (new SwipeData (Input.mousePosition));
			}
			if (this.swipeDataList.Count > 0 && this.canSwipe) {
				this.swipeDataList [0].SetSwipeDuration (Time.time);
				this.canSwipe = false;
			}
		}

		//Detect if touch ended
		if (!this.canSwipe) {
			// While a swipe is open, the release point follows the cursor every frame, and the
			// swipe ends on button release or once elapsed time reaches swipeMaxTime.
			this.swipeDataList [0].SetReleasePoint (Input.mousePosition);
			this.swipeDataList [0].CalculateFinalDuration ();

			//Forcing swipe end
			if (Input.GetMouseButtonUp (0) || this.swipeDataList [0].GetSwipeFinalDuration () >= this.swipeMaxTime) {
				this.isSwiping = false;

				//If single tap, just return can swipe to true
				if (this.swipeDataList [0].GetReleasePoint () == this.swipeDataList [0].GetTouchPoint ()) {
					// Only an exact match of press and release points counts as a tap; any
					// movement goes on to ProcessSwipeData, where swipeMinDistance filters it.
					this.canSwipe = true;
					return;
				}

				//Process swipe if the user swipe the ball actually
				this.ProcessSwipeData (this.swipeDataList [0], Input.mousePosition);

				//Reset input controller (further reset will be controlled by game manager)
				this.canSwipe = true;
			}
		} else {
			this.canSwipe = true;
		}
	}

	public void RunTouchRandomInput ()
	{
		// Integer Range excludes the upper bound, so the value is 1 to 4 and every case sets a
		// type.
		int random = UnityEngine.Random.Range (1, 5);
		switch (random) {
		case 1:
			this.swipeType = SwipeType.NORTH_LONG;
			break;

		case 2:
			this.swipeType = SwipeType.NORTH_SHORT;
			break;

		case 3:
			this.swipeType = SwipeType.SOUTH_LONG;
			break;

		case 4:
			this.swipeType = SwipeType.SOUTH_SHORT;
			break;
		}

		// Strength components are 0 to 99 and the angle is -90 to 89; swipeDataList must already
		// hold an entry at index 0, or this throws.
		this.swipeDataList [0].SetSwipeStrength (
			new Vector3 (
				UnityEngine.Random.Range (0, 100),
				UnityEngine.Random.Range (0, 100), 0));
		this.swipeDataList [0].SetSwipeAngle (UnityEngine.Random.Range (-90, 90));
		this.canSwipe = true;

		if (this.OnSwipeComplete != null) {
			this.OnSwipeComplete ();
		}
	}

	public void RunSwipeInputWithTouch ()
	{
		// Resetting every frame keeps a swipe that was open when swipes were disabled from
		// carrying over once they are enabled again.
		if (this.enableSwipe == false) {
			this.canSwipe = true;
			this.isSwiping = false;
			return;
		}

		if ((Input.touchCount > 0) && (Input.touchCount < 3)) {
			int i = 0;

			// Saved for ProcessSwipeData, which treats more than one finger as a double swipe.
			this.touchCount = Input.touchCount;

			for (; i < Input.touchCount; i++) {
				Touch touch = Input.touches [i];
	
				switch (touch.phase) {
				case TouchPhase.Began:
					// The first finger's Began starts a fresh swipe; a later finger's Began
					// appends its own record only when the list length equals its index.
					if (this.canSwipe && i == 0) {
						this.swipeDataList.Clear ();
						this.swipeDataList.Add (new SwipeData (touch.position));
						this.swipeDataList [i].SetSwipeDuration (Time.time);
						this.canSwipe = false;
					} else if (this.swipeDataList.Count == i) {
						this.swipeDataList.Add (new SwipeData (touch.position));
						this.swipeDataList [i].SetSwipeDuration (Time.time);
					}
					break;

				case TouchPhase.Stationary:
					break;

				case TouchPhase.Moved:
					this.isSwiping = true;

					// A touch first seen already moving gets a record here, so the index is valid
					// below.
					if (this.swipeDataList.Count == i) {
						this.swipeDataList.Add (new SwipeData (touch.position));
					}

					if (this.canSwipe) {
						this.swipeDataList [i].SetSwipeDuration (Time.time);
						this.canSwipe = false;
					}
					break;

				case TouchPhase.Ended:
					break;
				}

				// Each finger's release point and elapsed time are refreshed from its own touch
				// while a swipe is open.
				if (!this.canSwipe) {
					this.swipeDataList [i].SetReleasePoint (touch.position);
					this.swipeDataList [i].CalculateFinalDuration ();

					//Forcing swipe end
					if (touch.phase == TouchPhase.Ended || this.swipeDataList [i].GetSwipeFinalDuration () >= this.swipeMaxTime) {
						this.isSwiping = false;

						//If single tap, just return can swipe to true
						if (this.swipeDataList [i].GetReleasePoint () == this.swipeDataList [i].GetTouchPoint ()) {
							this.canSwipe = true;
							// Returns from the whole method, so the remaining fingers are not
							// checked this frame.
							return;
						}

						//Process swipe if the user swipe the ball actually
						this.ProcessSwipeData (this.swipeDataList [i], touch.position);

						//Reset input controller (further reset will be controlled by game manager)
						this.canSwipe = true;
					}
				} else {
					this.canSwipe = true;
				}
			}
		}	
	}

	public void EnableSwipe ()
	{
		this.enableSwipe = true;
	}

	public void DisableSwipe ()
	{
		this.enableSwipe = false;
	}

	public void SetIsPlayerInputEnabled (bool isEnabled)
	{
		this.isPlayerInputEnabled = isEnabled;

		if (isEnabled) {
			this.canSwipe = true;
		}
	}

	public Vector3 ScreentoWorldPosition ()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		Vector3 pos = Vector3.zero;
		// Only bit 15 is set, so the ray hits only colliders on layer 15, within 100 units.
		LayerMask courtMask = 1 << 15;
		RaycastHit hit;

		if (Physics.Raycast (ray, out hit, 100f, courtMask.value)) {
			pos = hit.point;
		}

		// Vector3.zero also comes back when nothing is hit, so a miss cannot be told apart from a
		// hit at the origin.
		return pos;
	}

	#endregion

	#region private methods

	public void ProcessSwipeData (SwipeData _swipeData, Vector3 _currentPos)
	{
		// Swipes shorter than swipeMinDistance are dropped without a callback, and swipeType keeps
		// its earlier value.
		_swipeData.CalculateSwipeDistance ();

		//If swipe happen in enough distance
		if (_swipeData.GetSwipeDistance () >= this.swipeMinDistance) {
			//Determining the vertical swipe direction (optimizing on strength)
			//North
			if (_currentPos.y > _swipeData.GetTouchPoint ().y) {
				//North Long
				if (_swipeData.GetSwipeDistance () >= Screen.height * this.northLongRatio) {
					// Example: height 1000 and northLongRatio 0.4 make swipes of 400 pixels or
					// more NORTH_LONG; a swipe with no vertical movement matches neither branch
					// and leaves swipeType unchanged.
					this.swipeType = SwipeType.NORTH_LONG;
				} else {
					//North Short
					this.swipeType = SwipeType.NORTH_SHORT;
				}															
			}
			//South
			else if (_currentPos.y < _swipeData.GetTouchPoint ().y) {
				//South Long
				if (_swipeData.GetSwipeDistance () >= Screen.height * this.southLongRatio) {
					this.swipeType = SwipeType.SOUTH_LONG;
				}	else {
					//South Short
					this.swipeType = SwipeType.SOUTH_SHORT;
				}
			}

			_swipeData.CalculateSwipeAngle ();

			//Adjusting for south to make it on the north,
			//so that we can directly get the correct angle 
			//according current bug of the angle offset
			if (this.swipeType == SwipeType.SOUTH_LONG || this.swipeType == SwipeType.SOUTH_SHORT) {
				if (_swipeData.GetSwipeAngle () > 0) {					
					_swipeData.SetSwipeAngle (180f - _swipeData.GetSwipeAngle ());
				} else {				
					_swipeData.SetSwipeAngle (-180f - _swipeData.GetSwipeAngle ());
				}
			}

			// Must follow the angle adjustment, because the strength offset is chosen from the
			// adjusted angle.
			_swipeData.CalculateSwipeStrength (this.screenX, this.screenY, this.swipeMinStreshold);

			//	Checking if double swipe happen by detecting if there is more than two fingers that touched the screen
			//	If the touch count is more than 2 means we can assume that it is a double swipe
			//	If not, check whether if using simulator to detect double swipe
			if (this.touchCount > 1 || this.isDoubleSwipe == true) {
				if (this.OnDoubleSwipeComplete != null) {
					this.OnDoubleSwipeComplete ();
				}
				this.isDoubleSwipe = false;
				this.touchCount = 0;
			} else {
				if (this.OnSwipeComplete != null) {
					this.OnSwipeComplete ();
				}
			}
		}
	}

	/// <summary>
	/// Maps the swipe at index 0 to a target on the ground plane; _posSign flips both axes for the
	/// other side, and y is always 0.
	/// </summary>
	public Vector3 ProcessInputData (Vector3 _playerPos, Bounds _courtBound, float _netOffset, int _posSign)
	{
		float newPosX = 0;
		float newPosZ = 0;

		//Restrict the swipe power from 0~ 1
		float swipeStrengthY = this.swipeDataList [0].GetSwipeStrength ().y / 100; 

		// The angle over 90 gives -1 to 1 across the court width; e.g. center x 0, extents x 5,
		// angle 45 and _posSign 1 add 5 to the player's x.
		newPosX = _playerPos.x + ((Mathf.Abs (_courtBound.center.x) + Mathf.Abs (_courtBound.extents.x)) * (this.swipeDataList [0].GetSwipeAngle () / 90f)) * 2f * _posSign;
		// The sine of angle plus 90 equals its cosine, so straight swipes reach furthest; e.g.
		// angle 0, strength y 80, center z 0, extents z 10 and _netOffset 1 give 9 before the
		// sign.
		newPosZ = _netOffset + ((Mathf.Abs (_courtBound.center.z) + Mathf.Abs (_courtBound.extents.z)) * swipeStrengthY * Mathf.Sin ((this.swipeDataList [0].GetSwipeAngle () + this.angleOffset) * Mathf.Deg2Rad));
		newPosZ *= _posSign;

		return new Vector3 (newPosX, 0, newPosZ);
	}

	/// <summary>
	/// A new touch at an index replaces the follower stored under that index key, and its trail
	/// tapers from swipeTrailWidth to zero.
	/// </summary>
	private void CreateNewMouseFollower (int touchIndex, Vector3 touchPosition)
	{
		GameObject mouseFollowerInstance = Instantiate (this.mouseFollowerRef.gameObject) as GameObject;
		TrailRenderer trailRenderer = mouseFollowerInstance.GetComponent<TrailRenderer> ();

		trailRenderer.startWidth = this.swipeTrailWidth;
		trailRenderer.endWidth = 0;

		MouseFollower mouseFollowerComponent = mouseFollowerInstance.GetComponent<MouseFollower> ();
		mouseFollowerComponent.UpdatePosition (this.uiCameraRef, touchPosition);
		mouseFollowerComponent.OnDestroyCallbackFunctions += this.OnMouseFollowerDestroyed;

		this.mouseFollowerScriptList ["Touch_" + touchIndex] = mouseFollowerComponent;
	}

	private void OnMouseFollowerDestroyed (MouseFollower mouseFollowerComponent)
	{
		this.mouseFollowerScriptList.Remove (mouseFollowerComponent);
	}

	private MouseFollower GetMouseFollowerByTouchIndex (int touchIndex)
	{
		// A Hashtable returns null for a missing key, so an index with no follower gives null.
		return this.mouseFollowerScriptList ["Touch_" + touchIndex] as MouseFollower;
	}

	#endregion

	#region auto-generated accessor methods

	public SwipeType MSwipeType {
		get {
			return this.swipeType;
		}
		set {
			this.swipeType = value;
		}
	}

	public List<SwipeData> SwipeDataList {
		get {
			return this.swipeDataList;
		}
		set {
			this.swipeDataList = value;
		}
	}

	#endregion

	//Misc methods
	public bool GetIsPlayerInputEnabled ()
	{
		return this.isPlayerInputEnabled;
	}

	public bool GetEnableSwipe ()
	{
		return this.enableSwipe;
	}

	/// <summary>
	/// Leaves the list empty, so ProcessInputData and RunTouchRandomInput need a new swipe recorded
	/// before they are called.
	/// </summary>
	public void Reset ()
	{
		this.canSwipe = true;
		this.swipeDataList.Clear ();
		this.swipeType = SwipeType.NONE;
	}

}
