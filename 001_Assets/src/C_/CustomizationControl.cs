/*
 * Turns pointer input on this UI element into commands for the CustomizationCharacter on the
 * "Customization_Panel" object: horizontal drags rotate the character, a double click resets its
 * rotation, and a click made without dragging stops it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomizationControl : MonoBehaviour, IPointerClickHandler, IDragHandler, IBeginDragHandler
{
	private CustomizationCharacter customizationCharacter;
	private bool doubleClick;
	private float currentTime;
	private Vector2 previousPos = Vector2.zero;
	private Vector2 currentPos = Vector2.zero;

	private void	Awake()
	{
		customizationCharacter = GameObject.Find("Customization_Panel").GetComponent<CustomizationCharacter>();
	}

    #region IPointerClickHandler implementation
	/// <summary>
	/// A second click no more than 0.3 s after the stored one counts as a double click, e.g. 1.00
	/// then 1.25 gives 0.25; a later click starts a new pair instead.
	/// </summary>
	public void OnPointerClick (PointerEventData e)
	{
		float timeDiff = 0f;

		if (doubleClick == false)
		{
			currentTime = e.clickTime;
			doubleClick = true;
		}
		else
		{
			timeDiff = e.clickTime - currentTime;

			if (timeDiff <= 0.3)
			{
				//time diff between this click and the last 
				// this code happens when its within the good time
				doubleClick = false;
				customizationCharacter.ResetRotate();
			}
			else
			{
				currentTime = e.clickTime;
				doubleClick = true;
			}
		}

		if (e.dragging == false)
		{
			customizationCharacter.StopRotate();
		}
	}
    #endregion

    #region IDragHandler implementation
	public void OnDrag (PointerEventData e)
	{
		currentPos = e.position;
		float diff = currentPos.x - previousPos.x;

		// The sign of the horizontal move since the last drag event picks the direction, and moves
		// of 50 or more set the second flag; a move of exactly zero sends nothing.
		if (diff < 0 && diff > -50)
		{
			customizationCharacter.RotateCharacter(false, false);
		}
		else if (diff > 0 && diff < 50)
		{
			customizationCharacter.RotateCharacter(true, false);
		}
		else if (diff <= -50)
		{
			customizationCharacter.RotateCharacter(false, true);
		}
		else if (diff >= 50)
		{
			customizationCharacter.RotateCharacter(true, true);
		}

		previousPos = currentPos;
	}
    #endregion

	#region IBeginDragHandler implementation
	public void OnBeginDrag (PointerEventData e)
	{
		previousPos = e.position;
	}
	#endregion	
}
