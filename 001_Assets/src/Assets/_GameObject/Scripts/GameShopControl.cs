/*
 * Turns pointer input on a UI element into commands for the linked GameShopManager: a double click
 * resets the character's rotation, a click that is not part of a drag stops it, and horizontal
 * drags rotate it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameShopControl : MonoBehaviour, IPointerClickHandler, IDragHandler, IBeginDragHandler
{

	public GameShopManager customizationCharacter;
	
	//Use to detect double click
	bool doubleClick = false;
	float currentTime = 0;

	//Use to determine pan direction
	private Vector2 previousPos = Vector2.zero;
	private Vector2 currentPos = Vector2.zero;

	void Awake ()
	{
		
	}
	
	public virtual void OnPointerClick (PointerEventData e)
	{
		float timeDiff = 0;

		if (!doubleClick) {
			currentTime = e.clickTime;

			//Use for detect double click
			doubleClick = true;
		} else {
			timeDiff = (e.clickTime - currentTime);			
			// Clicks within 0.3 seconds pair into a double click, and the flag then clears, so a
			// third quick click starts a new pair.
			if (timeDiff <= 0.3) {
			//Double click
				doubleClick = false;
				customizationCharacter.ResetRotate ();
			} else {
			//Still single click
				currentTime = e.clickTime;
				doubleClick = true;
			}
		}

		if (!e.dragging) {
			customizationCharacter.StopRotate ();
		}
	}
		
	public virtual void OnDrag (PointerEventData e)
	{
		currentPos = e.position;

		// Only horizontal movement since the last drag event counts; e.g. x going from 100 to 130
		// gives 30 and RotateCharacter(true, false), a step of 50 or more sets the second flag,
		// and zero calls nothing.
		float dragDirectionX = currentPos.x - previousPos.x;

		if (dragDirectionX < 0 && dragDirectionX > -50) {
			customizationCharacter.RotateCharacter (false, false);
		} else if (dragDirectionX > 0 && dragDirectionX < 50) {
			customizationCharacter.RotateCharacter (true, false);
		} else if (dragDirectionX <= -50) {
			customizationCharacter.RotateCharacter (false, true);
		} else if (dragDirectionX >= 50) {
			customizationCharacter.RotateCharacter (true, true);
		}

		previousPos = currentPos;
	}

	public virtual void OnBeginDrag (PointerEventData e)
	{
		// Seeds previousPos so the first drag step is measured from the press point.
		previousPos = e.position;
	}
}
