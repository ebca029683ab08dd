/*
 * Animates two scene props frame by frame as coroutines: a door that swings about its vertical
 * axis between 0 and 120 degrees, and a curtain whose depth scale shrinks from 1 to 0.3 and grows
 * back. Awake finds both objects and the audio component by name and publishes the instance
 * statically. Each public method restarts the matching coroutine, and the two open flags tell each
 * loop when to stop and which direction comes next.
 */
using UnityEngine;
using System.Collections;

public class PropsManager : MonoBehaviour 
{
	//Declaration
	public static PropsManager instance;
	private GameObject door;
	private GameObject curtain;

	private bool doorIsOpened;
	private bool curtainIsOpened;
	
	private UIAudio uiAudio;
	
	
	//Function
	private void Awake()
	{
		// Each Awake overwrites the static reference, so the last PropsManager to wake is the one
		// reached through instance.
		instance = this;

		door = GameObject.Find("door_1");
		curtain = GameObject.Find("curtain_2");
		
		// GameObject.Find returns null when no active object has the name, so door_1, curtain_2
		// and UIAudio must exist when this runs.
		uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
	}
	
	void Start () 
	{
		doorIsOpened = false;
		curtainIsOpened = false;
	}
	
	void Update () 
	{
	}
	
	//====================================================================
	// USER METHOD
	//====================================================================
	IEnumerator OpenDoor()
	{	
		uiAudio.OnWoodenDoorOpen();
		
		// At 3 degrees per frame, opening from 0 takes 40 frames to reach 120, where the angle is
		// clamped; if already open, the loop is skipped and only the sound plays.
		while(!doorIsOpened)
		{
			//rotate
			door.transform.eulerAngles = new Vector3(0, door.transform.eulerAngles.y + 3, 0);
			
			if(door.transform.eulerAngles.y >= 120)
			{
				doorIsOpened = true;
				door.transform.eulerAngles = new Vector3(0, 120, 0);
			}
			
			yield return null;
		}
	}
	
	IEnumerator CloseDoor()
	{	
		while(doorIsOpened)
		{
			//rotate
			door.transform.eulerAngles = new Vector3(0, door.transform.eulerAngles.y - 3, 0);
			
			// eulerAngles reports 0 to 360, so a step just below 0 reads back near 357; the 350
			// check catches that wrap and snaps to 0.
			if(door.transform.eulerAngles.y <= 0 || door.transform.eulerAngles.y >= 350)
			{
				doorIsOpened = false;
				door.transform.eulerAngles = new Vector3(0, 0, 0);
			}
			yield return null;
		}

		uiAudio.OnWoodenDoorClose();
	}
	
	IEnumerator OpenCurtain()
	{
		uiAudio.OnClothDoorOpen();
		
		while(!curtainIsOpened)
		{
			// Shrinking by 0.025 per frame takes 28 frames to go from 1 to the 0.3 clamp; closing
			// reverses this.
			curtain.transform.localScale = new Vector3(1, 1, curtain.transform.localScale.z - 0.025f);
			
			if(curtain.transform.localScale.z <= 0.3f)
			{
				curtainIsOpened = true;
				curtain.transform.localScale = new Vector3(1, 1, 0.3f);
				
			}

			yield return null;			
		}

	}
	
	IEnumerator CloseCurtain()
	{
		while(curtainIsOpened)
		{
			curtain.transform.localScale = new Vector3(1, 1, curtain.transform.localScale.z + 0.025f);
			
			if(curtain.transform.localScale.z >= 1)
			{
				curtainIsOpened = false;
				curtain.transform.localScale = new Vector3(1, 1, 1);
			}
			
			yield return null;
		}

		uiAudio.OnClothDoorClose();
	}
	
	public void OpenLockerDoor()
	{
		// Stopping by name first keeps at most one copy of this routine running.
		StopCoroutine("OpenDoor");
		StartCoroutine("OpenDoor");
	}
	
	public void CloseLockerDoor()
	{
		StopCoroutine("CloseDoor");
		StartCoroutine("CloseDoor");
	}
	
	public void OpenRoomCurtain()
	{
		StopCoroutine("OpenCurtain");
		StartCoroutine("OpenCurtain");
	}
	
	public void CloseRoomCurtain()
	{
		StopCoroutine("CloseCurtain");
		StartCoroutine("CloseCurtain");
	}
}
