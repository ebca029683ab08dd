/*
 * Relays the Fading component's scene-finished signal to whoever subscribes to
 * OnSceneFinishedLoading, and forwards locker door and curtain commands to the shared
 * PropsManager. Start runs the attached Animator at double speed.
 */
using UnityEngine;

public class LockerRoomCinematicManager : MonoBehaviour {
	private PathManager pathManagerScript;
	private PropsManager propsManagerScript;	

	public Fading fadingScript;
	private Animator anim;

	public System.Action OnSceneFinishedLoading;

	void Start ()
	{
		anim = GetComponent<Animator>();
		anim.speed = 2f;

		pathManagerScript = PathManager.instance;
		propsManagerScript = PropsManager.instance;
		SetupDelegate();
	}

	private void SetupDelegate()
	{
		fadingScript.OnSceneFinished += OnSceneFinished;
	}

	#region Anim Functions
	void OpenDoor()
	{
		propsManagerScript.OpenLockerDoor();
	}

	void CloseDoor()
	{
		propsManagerScript.CloseLockerDoor();
	}

	void OpenCurtain()
	{
		propsManagerScript.OpenRoomCurtain();
	}

	void CloseCurtain()
	{
		propsManagerScript.CloseRoomCurtain();
	}
	#endregion
	
	public void OnSceneFinished()
	{
		// The null check skips the call when nobody has subscribed; LockerRoomManager subscribes
		// its FinishScene here.
		if(OnSceneFinishedLoading != null)
			OnSceneFinishedLoading();
	}
}
