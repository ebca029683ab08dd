/*
 * Plays gameplay sounds through AudioManager, choosing among several clips at random so repeated
 * events vary. OnHitBall picks a clip set from a contact code, and floor hits layer a random
 * shoe-friction clip on the separate EFFECTS3 channel. Smashes and super-shot hits also make the
 * AudienceController, cached in Awake, shout. Super-shot charging plays on EFFECTS1, and
 * StopSuperShotChargeAudio stops that channel.
 */
using UnityEngine;

public class InGameAudio : MonoBehaviour
{
	/// <summary>
	/// Cached once in Awake and used by both smash handlers.
	/// </summary>
	private AudienceController audienceAudio;

	void Awake()
	{
		AudioManager.GetInstance();
		// Requires an active object named InGameAudio with an AudienceController; otherwise Find
		// returns null and Awake throws.
		this.audienceAudio = GameObject.Find("InGameAudio").GetComponent<AudienceController>();
	}

	/// <summary>
	/// _value selects the contact: 1 for ball on ball, 2 for ball on floor; any other value plays
	/// nothing.
	/// </summary>
	public void OnHitBall(int _value)
	{
		//ball on ball
		if(_value == 1)
		{
			// Integer Random.Range excludes its top, giving 4..14; modulo 6 yields 0, 1, 2, 4 and
			// 5 twice each and 3 once, so hit_normal_1 plays 1 time in 11.
			int rand = UnityEngine.Random.Range(4, 15);
			
			rand %= 6;
			
			if(rand == 0)
				AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "hit_soft");
			
			if(rand == 1)
				AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "hit_left");
			
			if(rand == 2)
				AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "hit_right");
			
			if(rand == 3)
				AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "hit_normal_1");
			
			if(rand == 4)
				AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "hit_normal_2");
			
			if(rand == 5)
				AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "hit_normal_3");
		}
		//ball on floor
		else if(_value == 2)
		{
			// 4..14 modulo 4 gives 0, 1 and 2 three times each and 3 twice, so hit_normal_3 plays
			// 2 times in 11; every branch adds shoe friction.
			int rand = UnityEngine.Random.Range(4, 15);
			
			rand %= 4;
			
			if(rand == 0)
			{
				AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "hit_hard");
				ShoeFriction();
			}
			
			if(rand == 1)
			{
				AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "hit_normal_1");
				ShoeFriction();
			}
			
			if(rand == 2)
			{
				AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "hit_normal_2");
				ShoeFriction();
			}
			
			if(rand == 3)
			{
				AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "hit_normal_3");
				ShoeFriction();
			}
		}
	}
	
	public void ShoeFriction()
	{
		// 0..9 modulo 5 gives each of the five clips exactly twice, so the choice is even.
		int rand = UnityEngine.Random.Range(0, 10);
		rand %= 5;
		
		if(rand == 0) AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS3, "shoe_friction_1");
		if(rand == 1) AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS3, "shoe_friction_2");
		if(rand == 2) AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS3, "shoe_friction_3");
		if(rand == 3) AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS3, "shoe_friction_4");
		if(rand == 4) AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS3, "shoe_friction_5");
	}
	
	public void OnSmashBall()
	{
		// 0..9 modulo 2 splits evenly between the two smash clips.
		int rand = UnityEngine.Random.Range(0, 10);
		rand %= 2;
		
		if(rand == 0) AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS2, "smash");
		if(rand == 1) AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS2, "supershot_hit");
		audienceAudio.AudienceShoutSmash();
	}

	public void OnHitNet()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "hit_net");
	}

	public void OnMissHit()
	{
		// 2..8 holds four even and three odd values, so miss_hit1 plays 4 times in 7.
		int rand = UnityEngine.Random.Range(2, 9);
		rand %= 2;
		
		if(rand == 0) AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "miss_hit1");
		if(rand == 1) AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "miss_hit2");
	}

	public void OnSuperShotHit()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS2, "hit_jump_smash");
		audienceAudio.AudienceShoutSmash();
	}

	public void OnSuperShotCharge()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS1, "supershot_charging");
	}

	public void OnBallIn()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS2, "in");
	}

	public void OnBallOut()
	{
		AudioManager.GetInstance().PlayAudio(ChannelType.EFFECTS2, "out");
	}

	public void StopSuperShotChargeAudio()
	{
		// Stops the whole EFFECTS1 channel, which the hit, net and miss sounds also use.
		AudioManager.GetInstance().StopAudio(ChannelType.EFFECTS1);
	}
}
