/*
 * Drives the credits screen: it loops the credits music, picks the title text by game version,
 * runs the CreditScrolling clip at 3× or normal speed, and on quit stops the music, sets
 * IsJoinedGame and returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditView : MonoBehaviour {

	public Animation creditAnimation;
    public Text gameTitle;
    
    void Start()
    {
    	AudioManager.GetInstance().SetLoop(true, ChannelType.BACKGROUND);
		AudioManager.GetInstance().PlayAudio(ChannelType.BACKGROUND, "CreditBgm");
		SetGameTitleName();
    }

    void SetGameTitleName()
    {
    	if(DataManager.Instance.JumpSmashVersion == JumpSmashVersion.ASTRO)
        {
            gameTitle.text = LanguageManager.Instance.GetText("jumpsmash_astro");
        }
        else
        {
            gameTitle.text = LanguageManager.Instance.GetText("jumpsmash");
        }
    }

    public void SpeedUpAnimation()
    {
    	if(creditAnimation != null)
    	{
    		creditAnimation["CreditScrolling"].speed = 3f;
    	}
    }

    public void StopSpeedUpAnimation()
    {
    	if(creditAnimation != null)
    	{
    		creditAnimation["CreditScrolling"].speed = 1f;
    	}
    }

    public void QuitCredit()
    {
    	AudioManager.GetInstance().SetLoop(false, ChannelType.BACKGROUND);
		AudioManager.GetInstance().StopAudio(ChannelType.BACKGROUND);
    	// Set before leaving the scene, so the menu sees the flag when it loads.
    	DataManager.Instance.IsJoinedGame = true;
    	SceneManager.GetInstance().BackToMenu();
    }
}
