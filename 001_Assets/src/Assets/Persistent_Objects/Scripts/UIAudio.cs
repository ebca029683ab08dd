/*
 * Forwards UI and scene events to the shared AudioManager, each handler playing one fixed clip on
 * a fixed channel. Awake requests the manager's instance before any event handler runs. The
 * corridor sound is the only one set to loop; it stays on the DIALOUGUE channel until OffCorridor
 * stops that channel.
 */
using UnityEngine;

public class UIAudio : MonoBehaviour
{
	void Awake()
	{
        AudioManager.GetInstance();
    }

	public void OnButtonClicked()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.UI, "button_click_3");
	}

	public void OnUITransition()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "UI_Transition");
	}

	public void OnMessageBoxSpawn()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "MessageBox_Spawn");
	}

	public void OnCameraPan()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.UI, "Camera_Pan");
	}

	public void OnClothDoorClose()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS2, "Cloth_Door_Close");
	}

	public void OnClothDoorOpen()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS2, "Cloth_Door_Open");
	}

	public void OnWoodenDoorClose()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS2, "Wooden_Door_Close");
	}

	public void OnWoodenDoorOpen()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS2, "Wooden_Door_Open");
	}

	public void OnCorridor()
	{
		// Uses the PlayAudio overload with a float before the clip name, then turns looping on for
		// the same channel, so the order matters: looping applies to the clip just started.
		AudioManager.GetInstance().PlayAudio(ChannelType.DIALOUGUE, 0.3f , "Corridor_Audio");
		AudioManager.GetInstance().SetLoop(true, ChannelType.DIALOUGUE);
	}

	public void OffCorridor()
	{
		AudioManager.GetInstance().StopAudio(ChannelType.DIALOUGUE);
	}

	public void OnAddJSCoin()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS2, "JS_Coin");
	}

	public void OnAddJSGold()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS2, "JS_Gold");
	}
}
