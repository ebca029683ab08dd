/*
 * Keeps a static instance and offers one coroutine per camera route. Each coroutine starts an
 * iTween move along a named iTweenPath with easeInOutQuad while turning toward a named look point,
 * then yields once and ends. The tween keeps running after that. Most return routes play the
 * entering path reversed, but the shop uses its own "Returning_Shop" path. LockerRoomManager
 * starts these by name on this instance.
 */
using UnityEngine;
using System.Collections;

public class PathManager : MonoBehaviour {
	public static PathManager instance;

	void Awake()
	{
		// Each Awake overwrites the field, so the last PathManager to wake is the one used.
		instance = this;
	}
	
	/// <summary>
	/// The look is a separate tween that starts 0.5 s in and lasts 3 s, so the camera keeps turning
	/// until about 3.5 s, after the 1.5 s move has ended.
	/// </summary>
	public IEnumerator Entering_Room_New(GameObject g)
	{
		iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPath("Entering_Room_New"), "time", 1.5f, "easetype", iTween.EaseType.easeInOutQuad));
		iTween.LookTo(g, iTween.Hash("looktarget", GameObject.Find("EnterLook_Point").transform, "looktime", 3f, "delay", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));

	   yield return null;
	}	

	public IEnumerator Entering_Customization(GameObject g)
	{
        iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPath("Entering_Customization"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad,"looktarget", GameObject.Find("Customization_Point").transform, "looktime", 1f));
		yield return null;
	}
	
	/// <summary>
	/// Runs the customization path backwards over 1 s while turning toward TV_Point over 3 s, so
	/// the turn outlasts the move.
	/// </summary>
	public IEnumerator Returning_From_Customization(GameObject g)
	{
		iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPathReversed("Entering_Customization"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad,"looktarget", GameObject.Find("TV_Point").transform, "looktime", 3f));
		yield return null;
	}

	public IEnumerator Entering_Shop(GameObject g)
	{
        iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPath("Entering_Shop"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "looktarget", GameObject.Find("Shop_Point").transform, "looktime", 1f));
		yield return null;
	}
	
	public IEnumerator Returning_From_Shop(GameObject g)
	{
		iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPath("Returning_Shop"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "looktarget", GameObject.Find("TV_Point").transform, "looktime", 1.5f));
		yield return null;
	}

	public IEnumerator Entering_Achievement(GameObject g)
	{
        iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPath("Entering_Achievement"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad,"looktarget", GameObject.Find("Achievement_Point").transform, "looktime", 1f));
		yield return null;
	}
	
	public IEnumerator Returning_From_Achievement(GameObject g)
	{
		iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPathReversed("Entering_Achievement"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad,"looktarget", GameObject.Find("TV_Point").transform, "looktime", 2f));
		yield return null;
	}

	public IEnumerator Entering_Training(GameObject g)
	{
        iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPath("Entering_Training"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad,"looktarget", GameObject.Find("Training_Point").transform, "looktime", 2f));
		yield return null;
	}
	
	public IEnumerator Returning_From_Training(GameObject g)
	{
		iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPathReversed("Entering_Training"), "time", 1f, "easetype", iTween.EaseType.easeInOutQuad,"looktarget", GameObject.Find("TV_Point").transform, "looktime", 2.5f));
		yield return null;
	}

	/// <summary>
	/// The longest move at 2 s; ExitLocker starts the fade 0.5 s into it.
	/// </summary>
	public IEnumerator Exiting_LockerRoom(GameObject g)
	{
        iTween.MoveTo(g, iTween.Hash("path", iTweenPath.GetPath("Exiting_LockerRoom"), "time", 2f, "easetype", iTween.EaseType.easeInOutQuad,"looktarget", GameObject.Find("ExitLook_Point").transform, "looktime", 1f));
		yield return null;
	}
}
