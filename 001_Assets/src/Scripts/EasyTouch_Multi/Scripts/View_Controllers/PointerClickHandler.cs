/*
 * Treats a press and release on this UI element as either a tap or a drag. The pointer position is
 * stored on press and compared with the position on release. A move of more than dragOffset (50
 * pixels) raises OnEndDragEventCallback plus one direction callback; a shorter move raises
 * OnPointerUpCallback. When IsEnable is false, both handlers return without recording positions or
 * invoking anything.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PointerClickHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public System.Action	OnPointerClickCallback;
	public System.Action	OnPointerDownCallback;
	public System.Action	OnPointerUpCallback;
	public System.Action	OnEndDragEventCallback;
  public System.Action	OnDragtoRight;
  public System.Action	OnDragtoLeft;

  private Vector3	beginPos;
	private Vector3	currPos;
	private Vector3	endPos;
	private bool 	isScrolling;
	private bool 	isEnable = true;
	private float dragOffset = 50f;

	#region Interface Methods
	public void OnPointerDown (PointerEventData eventData)
	{
		if (!isEnable)
			return;

		beginPos = Input.mousePosition;
		if (OnPointerDownCallback != null) {
			OnPointerDownCallback.Invoke ();
		}
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		if (!isEnable)
			return;
		
		endPos = Input.mousePosition;

		// For example, a press at (100, 200) and a release at (180, 210) are about 80.6 pixels
		// apart, which is more than 50. That counts as a drag and calls OnDragtoRight. When the x
		// values are equal, neither direction fires.
		if ((Vector3.Distance (endPos, beginPos)) > dragOffset) {
			isScrolling = true;
		}
		
		if (!isScrolling) {
			if (OnPointerUpCallback != null) {
				OnPointerUpCallback.Invoke ();
			}
		} else {
			if (OnEndDragEventCallback != null) {
				OnEndDragEventCallback.Invoke ();
			}

			if ((endPos.x > beginPos.x) && (OnDragtoRight != null)) 
      {
        OnDragtoRight.Invoke();
      } 
      else if ((endPos.x < beginPos.x) && (OnDragtoLeft != null)) 
      {
        OnDragtoLeft.Invoke();
      }
      
      // Resetting the flag lets the next press start out as a tap again.
      isScrolling = false;
		}
	}
	#endregion

	#region Setter and Getter	
	public bool IsEnable {
		set {
			isEnable = value;
		}
		get {
			return isEnable;
		}
	}
	#endregion
}
