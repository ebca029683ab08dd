/*
 * Turns crowd reactions into calls on the shared AudioManager. Each reaction plays a named clip on
 * an environment channel, often picked at random, then starts a timed fade-out of that channel so
 * the cue dies away without an explicit stop. The idle murmur runs on the background environment
 * channel and can loop.
 */
using UnityEngine;

public class AudienceController : MonoBehaviour {

	private float audioVolume = 1.0f;

	void Awake(){
		// Creates the audio manager and its channels as soon as this object wakes, rather than on
		// the first reaction.
		AudioManager.GetInstance();
	}

	public void AudienceAudioFadeOut(float _duration, ChannelType _chnlType)
	{
		AudioManager.GetInstance().FadeOut(_duration , _chnlType);
	}

	public void AudienceIdleTalkLow(bool _loopControl = true)
	{
		AudioManager.GetInstance ().PlayAudio(ChannelType.ENVIRONMENT_BG, "Audience_Idle_Talk_Low_1");
		// Loop is set after play, so it changes the source that is already playing and is stored
		// in the channel for later plays.
		AudioManager.GetInstance().SetLoop(_loopControl, ChannelType.ENVIRONMENT_BG);
	}

	public void AudienceIdleTalkHigh()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_2, "Audience_Idle_Talk_High");
		AudienceAudioFadeOut(9.0f, ChannelType.ENVIRONMENT_2);
	}

	public void AudienceClappingStick()
	{
		int _rngClapstk = Random.Range (0, 10);
		// The int overload of Random.Range excludes 10, so 0 to 9 gives five evens and five odds
		// and each clip has an even chance; for example 7 gives 1 and plays the second stick.
		_rngClapstk = _rngClapstk % 2;
		if (_rngClapstk == 0) {
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_2, "Audience_Plastic_Clapping_Stick_1");
		}
		
		else if(_rngClapstk == 1){
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_2, "Audience_Plastic_Clapping_Stick_2");
		}

		AudienceAudioFadeOut(5.0f, ChannelType.ENVIRONMENT_2);
	}										

	public void AudienceShoutWin()
	{
		int _rngClaps = Random.Range (0,10);
		// Each remainder from 0 to 4 comes from two of the ten values, so all five shouts are
		// equally likely; for example 8 gives 3 and plays the first win shout.
		_rngClaps = _rngClaps % 5;
		
		if (_rngClaps == 0) {
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_1, "Audience_Rally_Cheers_1");
		}
		
		else if (_rngClaps == 1) {
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_1, "Audience_Rally_Cheers_2");
		}
		
		else if (_rngClaps == 2) {
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_1, "Audience_Rally_Cheers_3");
		}
		
		else if (_rngClaps == 3) {
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_1, "Audience_Shout_Win_1");
		}
		
		else if (_rngClaps == 4) {
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_1, "Audience_Shout_Win_2");
		}

		AudienceAudioFadeOut(7.0f, ChannelType.ENVIRONMENT_1);
	}

	public void AudienceShoutLose()
	{
		int _rngClaps = Random.Range (0,10);
		_rngClaps %= 2;
		
		if (_rngClaps == 0) {
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_1, "Audience_Shout_Lose_1");
		}
		
		else if (_rngClaps == 1) {
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_1, "Audience_Shout_Lose_2");
		}

		AudienceAudioFadeOut(7.0f, ChannelType.ENVIRONMENT_1);
	}

	public void AudienceShoutIdle()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_1, "Audience_Shout_Idle");
		AudienceAudioFadeOut(7.0f, ChannelType.ENVIRONMENT_1);
	}

	public void AudienceShoutSmash()
	{
		int _rngClaps = Random.Range(0,10);
		_rngClaps %= 2;
		
		if (_rngClaps == 0) {	
			// This channel is separate, so a smash does not replace a win or lose shout playing on
			// ENVIRONMENT_1.
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_SUPERSHOT, "Audience_Smash");
		}
		
		else if (_rngClaps == 1) {		
			AudioManager.GetInstance().PlayAudio(ChannelType.ENVIRONMENT_SUPERSHOT, "crowd_excited");
		}

		AudienceAudioFadeOut(6.0f, ChannelType.ENVIRONMENT_SUPERSHOT);
	}

	public void AudienceStopAudio()
	{
		// Stops every channel the manager owns, not only the audience ones.
		AudioManager.GetInstance().StopAudio();
	}

	public void AudienceAudioSetLoop(bool _control, ChannelType _channelType)
	{
		AudioManager.GetInstance().SetLoop(_control, _channelType);
	}
}
