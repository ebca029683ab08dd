/*
 * Loads every effect prefab from Resources once, when the first instance wakes, and keeps it in a
 * field. The character's country then picks which aura, hit and trail prefab each spawn call uses.
 * GetAllCharacterCountryForPrewarm collects the prefabs for up to four countries and removes
 * repeats. It places copies far off-screen for assetGPULoaderScript, then turns the render camera
 * off two seconds later and empties the list. Each unpaused frame, Update eases Time.timeScale
 * toward near-zero or 1 and moves the current aura onto its target. GetCharacterCountry must run
 * before AuraInit or SparkInit_SS, and Start must find the ball before the thruster or any attack
 * spark is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FXManager: MonoBehaviour
{
	/// <summary>
	/// Shared instance, set by the first object that wakes; any later one destroys its own
	/// GameObject.
	/// </summary>
	public static FXManager instance;

	/// <summary>
	/// Holds default(Country) until GetCharacterCountry is called, and is read by the switch in
	/// AuraInit and in SparkInit_SS.
	/// </summary>
	private Country characterCountry;

	/// <summary>
	/// Must be set before prewarming, since PreLoadEffect and DisableRenderCam call it.
	/// </summary>
	public AssetGPULoader assetGPULoaderScript;
	/// <summary>
	/// Filled by SetBallTarget. ThrusterInit and the country branches of SparkInit_SS parent
	/// objects to it, so those need it non-null.
	/// </summary>
	private GameObject targetBall;

	/// <summary>
	/// Read each unpaused frame by CheckForNormalSlowMo to choose the timeScale target.
	/// </summary>
	public bool toggleSlowmo;
	private bool toggleAuraFollow;
	/// <summary>
	/// SmoothDamp velocity carried from frame to frame and shared by the ease-in and ease-out
	/// branches.
	/// </summary>
	private float speed;

	//Effect prefabs
	private GameObject fireBallBasePrefab;
	private GameObject lightningBallBasePrefab;
	private GameObject arcaneMissileBasePrefab;
	private GameObject iceBallBasePrefab;
	private GameObject holyMissileBasePrefab;
	private GameObject greenFireBallBasePrefab;
	private GameObject rainbowBallBasePrefab;
	private GameObject chaosMissilePrefab;
	private GameObject darknessWormPrefab;
	private GameObject fireballAPrefab;
	private GameObject iceballAPrefab;
	private GameObject lightballAPrefab;
	private GameObject lightballBPrefab;
	private GameObject thrusterPrefab;
	/// <summary>
	/// Created once by ThrusterInit and parented to the ball; ShowThruster and HideThruster only
	/// switch its emission.
	/// </summary>
	private GameObject trailObj;	//Thruster effect
	/// <summary>
	/// Set by an attack SparkInit_SS. While it is non-null, ShowThruster leaves the regular
	/// thruster off.
	/// </summary>
	private GameObject supershotTrailObj;

	private GameObject sacredGroundPrefab;
	private GameObject visionBuffPrefab;

	/// <summary>
	/// Collects the loaded projectile, aura and hit prefabs. The thruster, the four ball prefabs
	/// and lightningSparkPrefab are loaded without being added.
	/// </summary>
	private ArrayList particlesList = new ArrayList();
	/// <summary>
	/// Filled by UpdatePrewarmList, then de-duplicated and instantiated by PreLoadEffect.
	/// DisableRenderCam swaps it for an empty list.
	/// </summary>
	private ArrayList prewarmList = new ArrayList();

	//Aura prefabs
	private GameObject MagicAura_B_Runic_Orange_Prefab;
	private GameObject MagicAura_B_Runic_Blue_Prefab;
	private GameObject MagicAura_D_Runic_Purple_Prefab;
	private GameObject MagicAura_C_Blue_Prefab;
	private GameObject MagicAura_B_Runic_Prefab;
	private GameObject MagicAura_A_Green_Prefab;
	private GameObject MagicAura_C_Green_Prefab;
	private GameObject MagicAura_A_Pink_Prefab;
	private GameObject DarkMagicAura_A_Prefab;
	private GameObject MagicAura_D_Runic_Yellow_Prefab;
	private GameObject MagicAura_A_Blue_Prefab;
	private GameObject MagicAura_C_Prefab;

	/// <summary>
	/// The most recently created aura, moved each frame by CheckForSupershotSlowMo while
	/// toggleAuraFollow is set.
	/// </summary>
	private GameObject auraEffect;
	private GameObject targetObj;		//To follow the target

	//Spark prefabs
	private GameObject lightningSparkPrefab;
	private GameObject fireExplosionBasePrefab;
	private GameObject lightningExplosionBasePrefab;
	private GameObject arcaneExplosionBasePrefab;
	private GameObject iceExplosionBasePrefab;
	private GameObject holyExplosionBasePrefab;
	private GameObject greenFireExplosionBasePrefab;
	private GameObject rainbowExplosionBasePrefab;
	private GameObject chaosExplosionPrefab;
	private GameObject blackHoleBasePrefab;
	private GameObject hitFireAPrefab;
	private GameObject hitIceAPrefab;
	private GameObject hitLightAPrefab;
	private GameObject hitLightBPrefab;
	private GameObject hitSmashEffect;

	/// <summary>
	/// Each instance assigned here is scheduled for destruction two seconds after it is made.
	/// </summary>
	private GameObject hitEffect;		//Collision effect upon hitting shuttlecock

	/// <summary>
	/// Start makes it fully transparent; FlashInEffect and FlashOutEffect change only its alpha.
	/// </summary>
	public GameObject transPlane;
	
	/// <summary>
	/// Alpha step per frame, so a fade from 0 to past 1 takes about ten frames.
	/// </summary>
	private float alphaOffset = 0.1f;
	private float fadeTime;

	private bool isPaused;
	
	void Awake() 
	{
		// Unity's bool conversion treats a destroyed instance as false, so a new object can take
		// over once the old one is gone.
		if (instance) 
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		
		// Loading here fills the prefab fields before Start, where ThrusterInit needs the thruster
		// prefab.
		InitPrefabs();
	}
	
	void Start()
	{
		// Must come before ThrusterInit, which parents the thruster to targetBall.
		SetBallTarget();

		toggleSlowmo = false;
		isPaused = false;

		if (targetBall != null) 
			ThrusterInit ();

		transPlane.renderer.material.color = new Color(255, 255, 255, 0);
	}
	
	void Update() 
	{
		// While paused, timeScale keeps its current value and the aura stops following its target.
		if(!isPaused)
		{
			CheckForNormalSlowMo();
			CheckForSupershotSlowMo();
		}
	}
	
	/// <summary>
	/// Resources.Load returns null for a path it cannot find. The matching field is then null, and
	/// any later Instantiate of that field fails.
	/// </summary>
	private void InitPrefabs()
	{
		//Thruster
		thrusterPrefab = Resources.Load("Prefabs/Effects/thruster", typeof(GameObject)) as GameObject;
		
		//Fireball Effects
		fireBallBasePrefab = Resources.Load("Prefabs/Effects/Particles/Projectile/fireBallBase", typeof(GameObject)) as GameObject;
		particlesList.Add (fireBallBasePrefab);
		//Lightning Effects
		lightningBallBasePrefab = Resources.Load("Prefabs/Effects/Particles/Projectile/lightningBallBase", typeof(GameObject)) as GameObject;
		particlesList.Add (lightningBallBasePrefab);
		//Arcane Effects
		arcaneMissileBasePrefab = Resources.Load("Prefabs/Effects/Particles/Projectile/arcaneMissileBase", typeof(GameObject)) as GameObject;
		particlesList.Add (arcaneMissileBasePrefab);
		//Ice Effects
		iceBallBasePrefab = Resources.Load("Prefabs/Effects/Particles/Projectile/iceBallBase", typeof(GameObject)) as GameObject;
		particlesList.Add (iceBallBasePrefab);
		//Holy Effects
		holyMissileBasePrefab = Resources.Load("Prefabs/Effects/Particles/Projectile/holyMissileBase", typeof(GameObject)) as GameObject;
		particlesList.Add (holyMissileBasePrefab);
		//Green Fire Effects
		greenFireBallBasePrefab = Resources.Load("Prefabs/Effects/Particles/Projectile/greenFireBallBase", typeof(GameObject)) as GameObject;
		particlesList.Add (greenFireBallBasePrefab);
		//Rainbow Effects
		rainbowBallBasePrefab = Resources.Load("Prefabs/Effects/Particles/Projectile/RainbowBallBase", typeof(GameObject)) as GameObject;
		particlesList.Add (rainbowBallBasePrefab);
		//Chaos Effects
		chaosMissilePrefab = Resources.Load("Prefabs/Effects/Particles/Projectile/ChaosMissile", typeof(GameObject)) as GameObject;
		particlesList.Add (chaosMissilePrefab);
		//Darkness Effects
		darknessWormPrefab = Resources.Load("Prefabs/Effects/Particles/Projectile/DarknessWorm", typeof(GameObject)) as GameObject;
		particlesList.Add (darknessWormPrefab);
		
		// These four ball prefabs are used only by the JAPAN, SOUTHKOREA, RUSSIA and SPAIN
		// branches.
		fireballAPrefab = Resources.Load("Prefabs/Effects/CFX3/Fire/CFX3_Fireball_A", typeof(GameObject)) as GameObject;
		iceballAPrefab = Resources.Load("Prefabs/Effects/CFX3/Ice/CFX3_Iceball_A", typeof(GameObject)) as GameObject;
		lightballAPrefab = Resources.Load("Prefabs/Effects/CFX3/Light/CFX3_Lightball_A", typeof(GameObject)) as GameObject;
		lightballBPrefab = Resources.Load("Prefabs/Effects/CFX3/Light/CFX3_Lightball_B", typeof(GameObject)) as GameObject;
		
		//Aura Effects
		sacredGroundPrefab = Resources.Load("Prefabs/Effects/Particles/Ritual/sacredGround", typeof(GameObject)) as GameObject;
		particlesList.Add (sacredGroundPrefab);
		visionBuffPrefab = Resources.Load("Prefabs/Effects/Particles/visionBuff", typeof(GameObject)) as GameObject;
		particlesList.Add (visionBuffPrefab);
		//Fire Magic Aura
		MagicAura_B_Runic_Orange_Prefab = Resources.Load("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_B_Runic (Orange)", typeof(GameObject)) as GameObject;
		particlesList.Add (MagicAura_B_Runic_Orange_Prefab);
		//Lighting Magic Aura
		MagicAura_B_Runic_Blue_Prefab = Resources.Load("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_B_Runic (Blue)", typeof(GameObject)) as GameObject;
		particlesList.Add (MagicAura_B_Runic_Blue_Prefab);
		//Arcane Magic Aura
		MagicAura_D_Runic_Purple_Prefab = Resources.Load("Prefabs/Effects/CFX3/Magic Misc/CFX3_MagicAura_D_Runic (Purple)", typeof(GameObject)) as GameObject;
		particlesList.Add (MagicAura_D_Runic_Purple_Prefab);
		//Ice Magic Aura
		MagicAura_C_Blue_Prefab = Resources.Load("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_C (Blue)", typeof(GameObject)) as GameObject;
		particlesList.Add (MagicAura_C_Blue_Prefab);
		//Holy Magic Aura
		MagicAura_B_Runic_Prefab = Resources.Load("Prefabs/Effects/CFX3/Magic Misc/CFX3_MagicAura_B_Runic", typeof(GameObject)) as GameObject;
		particlesList.Add (MagicAura_B_Runic_Prefab);
		//Green Fire Magic Aura
		MagicAura_A_Green_Prefab = Resources.Load("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_A (Green)", typeof(GameObject)) as GameObject;
		particlesList.Add (MagicAura_A_Green_Prefab);
		//Rainbow Magic Aura
		MagicAura_C_Green_Prefab = Resources.Load("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_C (Green)", typeof(GameObject)) as GameObject;
		particlesList.Add (MagicAura_C_Green_Prefab);
		//Chaos Magic Aura
		MagicAura_A_Pink_Prefab = Resources.Load("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_A (Pink)", typeof(GameObject)) as GameObject;
		particlesList.Add (MagicAura_A_Pink_Prefab);
		//Darkness Magic Aura
		DarkMagicAura_A_Prefab = Resources.Load("Prefabs/Effects/CFX3/Magic Dark/CFX3_DarkMagicAura_A", typeof(GameObject)) as GameObject;
		particlesList.Add (DarkMagicAura_A_Prefab);
		
		MagicAura_D_Runic_Yellow_Prefab = Resources.Load("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_D_Runic (Yellow)", typeof(GameObject)) as GameObject;
		particlesList.Add (MagicAura_D_Runic_Yellow_Prefab);
		MagicAura_A_Blue_Prefab = Resources.Load("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_A (Blue)", typeof(GameObject)) as GameObject;
		particlesList.Add (MagicAura_A_Blue_Prefab);
		MagicAura_C_Prefab = Resources.Load("Prefabs/Effects/CFX3/Magic Misc/CFX3_MagicAura_C", typeof(GameObject)) as GameObject;
		particlesList.Add (MagicAura_C_Prefab);
		
		//Spark Effects
		lightningSparkPrefab = Resources.Load("Prefabs/Effects/Particles/Lightning Spark", typeof(GameObject)) as GameObject;
		fireExplosionBasePrefab = Resources.Load("Prefabs/Effects/Particles/fireExplosionBase", typeof(GameObject)) as GameObject;
		particlesList.Add (fireExplosionBasePrefab);
		lightningExplosionBasePrefab = Resources.Load("Prefabs/Effects/Particles/lightningExplosionBase", typeof(GameObject)) as GameObject;
		particlesList.Add (lightningExplosionBasePrefab);
		arcaneExplosionBasePrefab = Resources.Load("Prefabs/Effects/Particles/arcaneExplosionBase", typeof(GameObject)) as GameObject;
		particlesList.Add (arcaneExplosionBasePrefab);
		iceExplosionBasePrefab = Resources.Load("Prefabs/Effects/Particles/iceExplosionBase", typeof(GameObject)) as GameObject;
		particlesList.Add (iceExplosionBasePrefab);
		holyExplosionBasePrefab = Resources.Load("Prefabs/Effects/Particles/holyExplosionBase", typeof(GameObject)) as GameObject;
		particlesList.Add (holyExplosionBasePrefab);
		greenFireExplosionBasePrefab = Resources.Load("Prefabs/Effects/Particles/greenFireExplosionBase", typeof(GameObject)) as GameObject;
		particlesList.Add (greenFireExplosionBasePrefab);
		rainbowExplosionBasePrefab = Resources.Load("Prefabs/Effects/Particles/RainbowExplosionBase", typeof(GameObject)) as GameObject;
		particlesList.Add (rainbowExplosionBasePrefab);
		chaosExplosionPrefab = Resources.Load("Prefabs/Effects/Particles/ChaosExplosion", typeof(GameObject)) as GameObject;
		particlesList.Add (chaosExplosionPrefab);
		blackHoleBasePrefab = Resources.Load("Prefabs/Effects/Particles/blackHoleBase", typeof(GameObject)) as GameObject;
		particlesList.Add (blackHoleBasePrefab);
		hitFireAPrefab = Resources.Load("Prefabs/Effects/CFX3/Fire/CFX3_Hit_Fire_A_Air", typeof(GameObject)) as GameObject;
		particlesList.Add (hitFireAPrefab);
		hitIceAPrefab = Resources.Load("Prefabs/Effects/CFX3/Ice/CFX3_Hit_Ice_A_Air", typeof(GameObject)) as GameObject;
		particlesList.Add (hitIceAPrefab);
		hitLightAPrefab = Resources.Load("Prefabs/Effects/CFX3/Light/CFX3_Hit_Light_A_Air", typeof(GameObject)) as GameObject;
		particlesList.Add (hitLightAPrefab);
		hitLightBPrefab = Resources.Load("Prefabs/Effects/CFX3/Light/CFX3_Hit_Light_B_Air", typeof(GameObject)) as GameObject;
		particlesList.Add (hitLightBPrefab);
		hitSmashEffect = Resources.Load("Prefabs/Effects/CFX3/Misc/Color Variants/CFX3_Hit_Misc_A (Orange)", typeof(GameObject)) as GameObject;
		particlesList.Add (hitSmashEffect);
	}
	
	/// <summary>
	/// Adds to prewarmList, without clearing it, the aura, hit and trail prefabs that AuraInit and
	/// SparkInit_SS would use for a country. Countries that share a set add the same prefabs again,
	/// and GetAllCharacterCountryForPrewarm removes the repeats afterwards.
	/// </summary>
	private void UpdatePrewarmList(Country c)
	{
		switch(c)
		{
		case Country.MALAYSIA:
			prewarmList.Add (MagicAura_B_Runic_Orange_Prefab);
			prewarmList.Add (fireExplosionBasePrefab);
			prewarmList.Add (fireBallBasePrefab);
			break;
		case Country.CHINA:
		case Country.LI_NING_1:
			prewarmList.Add (MagicAura_B_Runic_Blue_Prefab);
			prewarmList.Add (lightningExplosionBasePrefab);
			prewarmList.Add (lightningBallBasePrefab);
			break;
		case Country.SINGAPORE:
			prewarmList.Add (MagicAura_D_Runic_Purple_Prefab);
			prewarmList.Add (arcaneExplosionBasePrefab);
			prewarmList.Add (arcaneMissileBasePrefab);
			break;
		case Country.DENMARK:
			prewarmList.Add (MagicAura_C_Blue_Prefab);
			prewarmList.Add (iceExplosionBasePrefab);
			prewarmList.Add (iceBallBasePrefab);
			break;
		case Country.ENGLAND:
		case Country.THAILAND:
			prewarmList.Add (MagicAura_B_Runic_Prefab);
			prewarmList.Add (holyExplosionBasePrefab);
			prewarmList.Add (holyMissileBasePrefab);
			break;
		case Country.FRANCE:
		case Country.USA:  
			prewarmList.Add (MagicAura_A_Green_Prefab);
			prewarmList.Add (greenFireExplosionBasePrefab);
			prewarmList.Add (greenFireBallBasePrefab);
			break;
		case Country.GERMANY:
		case Country.VIETNAM:
			prewarmList.Add (MagicAura_C_Green_Prefab);
			prewarmList.Add (rainbowExplosionBasePrefab);
			prewarmList.Add (rainbowBallBasePrefab);
			break;
		case Country.INDIA:
			prewarmList.Add (MagicAura_A_Pink_Prefab);
			prewarmList.Add (chaosExplosionPrefab);
			prewarmList.Add (chaosMissilePrefab);
			break;
		case Country.INDONESIA:
		case Country.LI_NING_2:
			prewarmList.Add (DarkMagicAura_A_Prefab);
			prewarmList.Add (blackHoleBasePrefab);
			prewarmList.Add (darknessWormPrefab);
			break;
		// JAPAN and SPAIN both add MagicAura_D_Runic_Yellow_Prefab, so prewarming both puts it in
		// the list twice before de-duplication.
		case Country.JAPAN:
			prewarmList.Add (MagicAura_D_Runic_Yellow_Prefab);
			prewarmList.Add (hitFireAPrefab);
			prewarmList.Add (fireballAPrefab);
			break;
		case Country.SOUTHKOREA:
			prewarmList.Add (MagicAura_A_Blue_Prefab);
			prewarmList.Add (hitIceAPrefab);
			prewarmList.Add (iceballAPrefab);
			break;
		case Country.RUSSIA:
			prewarmList.Add (MagicAura_C_Prefab);
			prewarmList.Add (hitLightAPrefab);
			prewarmList.Add (lightballAPrefab);
			break;
		case Country.SPAIN:
			prewarmList.Add (MagicAura_D_Runic_Yellow_Prefab);
			prewarmList.Add (hitLightBPrefab);
			prewarmList.Add (lightballBPrefab);
			break;
		// Reached for Country.NONE, the default for unused parameters of
		// GetAllCharacterCountryForPrewarm, and for any country not listed above.
		default:
			prewarmList.Add (sacredGroundPrefab);
			prewarmList.Add (lightningSparkPrefab);
			break;
		}
	}
	
	private void PreLoadEffect()
	{
		Shader.WarmupAllShaders();
		
		foreach(GameObject particle in prewarmList)
		{
			// Each copy is placed at (999, 999, 999), away from the play area, and handed to the
			// GPU loader. Nothing here destroys these copies.
			GameObject tempObj = (GameObject)Instantiate(particle, new Vector3(999, 999, 999), Quaternion.identity);
			assetGPULoaderScript.PreLoadObject(tempObj);
		}
		
		// Invoke calls by method name, so renaming DisableRenderCam breaks this. Its two-second
		// delay runs on scaled time, so slow motion stretches it.
		Invoke ("DisableRenderCam", 2.0f);
	}
	
	private void DisableRenderCam()
	{
		assetGPULoaderScript.DisableRenderCam();

		// A fresh list means a later prewarm only loads the countries it is given.
		prewarmList = new ArrayList();
	}
	
	/// <summary>
	/// SmoothDamp steps by the scaled Time.deltaTime. Near the 0.001 target each step is tiny, so
	/// easing back toward 1 starts slowly and speeds up as timeScale rises.
	/// </summary>
	private void CheckForNormalSlowMo()
	{
		if(toggleSlowmo)
		{
			Time.timeScale = Mathf.SmoothDamp(Time.timeScale, 0.001f, ref speed, 0.01f);
		}
		else
		{
			// This branch runs every unpaused frame while toggleSlowmo is false, so timeScale set
			// anywhere else is pulled back toward 1.
			Time.timeScale = Mathf.SmoothDamp(Time.timeScale, 1.0f, ref speed, 0.01f);
			// Snaps the last stretch to exactly 1: for example, 0.92 becomes 1.0 instead of
			// creeping upward. Every frame after that keeps it at 1.
			if (Time.timeScale > 0.9)
				RemoveSlowMo();
		}
	}
	
	private void CheckForSupershotSlowMo()
	{
		// Copies position each frame without parenting, so targetObj must stay alive while
		// following is on, or reading its transform throws.
		if(toggleAuraFollow && auraEffect != null)
		{	//To follow target character
			auraEffect.transform.position = targetObj.transform.position;
		}
	}
	
	/// <summary>
	/// Keeps the first copy of each entry in its original order: JAPAN plus SPAIN gives 6 entries
	/// plus hitSmashEffect, 7 in all, and returns 6. Contains makes the check quadratic, and the
	/// foreach cast requires every item to be a GameObject or null.
	/// </summary>
	private ArrayList RemoveDuplicatesInArray(ArrayList thisArray)
	{
		ArrayList tempArray = new ArrayList ();
		foreach (GameObject item in thisArray)
		{
			if (!tempArray.Contains (item))
				tempArray.Add (item);
		}
		
		return tempArray;
	}
	
	/// <summary>
	/// Turns on the time slowdown and camera burst 1 together; SlowMoDisabled undoes both.
	/// </summary>
	public void SlowMoEnabled()
	{
		toggleSlowmo = true;
		CameraManager.instance.OnBurst(1);
	}
	
	public void SlowMoDisabled()
	{
		toggleSlowmo = false;
		CameraManager.instance.OffBurst(1);
	}

	/// <summary>
	/// Only changes camera burst 2; timeScale is not touched.
	/// </summary>
	public void SuperSlowMoEnabled()
	{
		CameraManager.instance.OnBurst(2);
	}

	public void SuperSlowMoDisabled()
	{
		CameraManager.instance.OffBurst(2);
	}

	/// <summary>
	/// Does not clear toggleSlowmo, so if it is still true the next frame eases timeScale back
	/// down.
	/// </summary>
	public void RemoveSlowMo()
	{
		Time.timeScale = 1.0f;
	}
	
	/// <summary>
	/// Needs targetBall and thrusterPrefab non-null. Parenting makes the trail move with the ball,
	/// and it starts with emission off.
	/// </summary>
	public void ThrusterInit()
	{
		trailObj = (GameObject)Instantiate(thrusterPrefab, targetBall.transform.position, Quaternion.identity);
		trailObj.transform.parent = targetBall.transform;

		HideThruster ();
	}

	public void ShowThruster()
	{
		if (supershotTrailObj == null)
		{
			// Uses the legacy particleEmitter component, so the thruster prefab must have one.
			trailObj.particleEmitter.emit = true;
		}
	}

	public void HideThruster()
	{
		trailObj.particleEmitter.emit = false;

		// The supershot trail lasts one more second. Until Unity destroys it, the field still
		// compares non-null and ShowThruster keeps the regular thruster off.
		if (supershotTrailObj != null)
			Destroy(supershotTrailObj, 1);
	}

	
	/// <summary>
	/// Raises the target's own transform by 0.01 on each call, so three calls lift it by 0.03 in
	/// total. An attack aura is picked by characterCountry; otherwise the vision buff is used. The
	/// aura is placed at the raised position without a parent, and whether it then follows is
	/// decided by isFollowingTarget.
	/// </summary>
	public void AuraInit(GameObject target, bool isAttack, bool isFollowingTarget)
	{	//Create aura on the target
		target.transform.position = new Vector3(target.transform.position.x, target.transform.position.y+0.01f, target.transform.position.z);
		
		if(isAttack)	//To define what kind of aura should be for how and what character
		{
			switch(characterCountry)
			{
			case Country.MALAYSIA:
				auraEffect = (GameObject)Instantiate(MagicAura_B_Runic_Orange_Prefab, target.transform.position, Quaternion.identity);
				break;
			case Country.CHINA:
			case Country.LI_NING_1:
			case Country.LI_NING_2:
				auraEffect = (GameObject)Instantiate(MagicAura_B_Runic_Blue_Prefab, target.transform.position, Quaternion.identity);
				break;
			case Country.SINGAPORE:
				auraEffect = (GameObject)Instantiate(MagicAura_D_Runic_Purple_Prefab, target.transform.position, Quaternion.identity);
				break;
			case Country.DENMARK:
				auraEffect = (GameObject)Instantiate(MagicAura_C_Blue_Prefab, target.transform.position, Quaternion.identity);
				break;
			case Country.ENGLAND:
			case Country.THAILAND:
				auraEffect = (GameObject)Instantiate(MagicAura_B_Runic_Prefab, target.transform.position, Quaternion.identity);
				break;
			case Country.FRANCE:
			case Country.USA:  
				auraEffect = (GameObject)Instantiate(MagicAura_A_Green_Prefab, target.transform.position, Quaternion.identity);
				break;
			case Country.GERMANY:
			case Country.VIETNAM:
				auraEffect = (GameObject)Instantiate(MagicAura_C_Green_Prefab, target.transform.position, Quaternion.identity);
				break;
			case Country.INDIA:
				auraEffect = (GameObject)Instantiate(MagicAura_A_Pink_Prefab, target.transform.position, Quaternion.identity);
				break;
			case Country.INDONESIA:
				auraEffect = (GameObject)Instantiate(DarkMagicAura_A_Prefab, target.transform.position, Quaternion.identity);
				break;
			case Country.JAPAN:
				auraEffect = (GameObject)Instantiate(MagicAura_D_Runic_Yellow_Prefab, target.transform.position, Quaternion.identity);
				break;
			case Country.SOUTHKOREA:
				auraEffect = (GameObject)Instantiate(MagicAura_A_Blue_Prefab, target.transform.position, Quaternion.identity);
				break;
			case Country.RUSSIA:
				auraEffect = (GameObject)Instantiate(MagicAura_C_Prefab, target.transform.position, Quaternion.identity);
				break;
			case Country.SPAIN:
				auraEffect = (GameObject)Instantiate(MagicAura_D_Runic_Yellow_Prefab, target.transform.position, Quaternion.identity);
				break;
			// Countries with no branch, including NONE, get the sacred ground effect.
			default:
				auraEffect = (GameObject)Instantiate(sacredGroundPrefab, target.transform.position, Quaternion.identity);
				break;
			}
		}
		else
		{
			auraEffect = (GameObject)Instantiate(visionBuffPrefab, target.transform.position, Quaternion.identity);
		}
		
		// Stored even when following is off, and only read by CheckForSupershotSlowMo while
		// toggleAuraFollow is true.
		targetObj = target;
		
		if(isFollowingTarget)
			toggleAuraFollow = true;
		else
			toggleAuraFollow = false;
	}
	
	/// <summary>
	/// For an attack, spawns the country's explosion at targetPos and a trail at the ball's
	/// position; the country branches therefore need targetBall. The default branch spawns only the
	/// spark and leaves supershotTrailObj as it was. A non-attack call removes the trail and spawns
	/// a spark. In every path hitEffect is destroyed after two seconds.
	/// </summary>
	public void SparkInit_SS(Vector3 targetPos, bool isAttack)
	{
		if(isAttack)
		{	//To define what kind of effect should be for how and what character
			switch(characterCountry)
			{
			case Country.MALAYSIA:
				hitEffect = (GameObject)Instantiate(fireExplosionBasePrefab, targetPos, Quaternion.identity);
				supershotTrailObj = (GameObject)Instantiate(fireBallBasePrefab, targetBall.transform.position, Quaternion.identity);
				break;
			case Country.CHINA:
			case Country.LI_NING_1:
			case Country.LI_NING_2:
				hitEffect = (GameObject)Instantiate(lightningExplosionBasePrefab, targetPos, Quaternion.identity);
				supershotTrailObj = (GameObject)Instantiate(lightningBallBasePrefab, targetBall.transform.position, Quaternion.identity);
				break;
			case Country.SINGAPORE:
				hitEffect = (GameObject)Instantiate(arcaneExplosionBasePrefab, targetPos, Quaternion.identity);
				supershotTrailObj = (GameObject)Instantiate(arcaneMissileBasePrefab, targetBall.transform.position, Quaternion.identity);
				break;
			case Country.DENMARK:
				hitEffect = (GameObject)Instantiate(iceExplosionBasePrefab, targetPos, Quaternion.identity);
				supershotTrailObj = (GameObject)Instantiate(iceBallBasePrefab, targetBall.transform.position, Quaternion.identity);
				break;
			case Country.ENGLAND: 
			case Country.THAILAND:
				hitEffect = (GameObject)Instantiate(holyExplosionBasePrefab, targetPos, Quaternion.identity);
				supershotTrailObj = (GameObject)Instantiate(holyMissileBasePrefab, targetBall.transform.position, Quaternion.identity);
				break;
			case Country.FRANCE:
			case Country.USA:  
				hitEffect = (GameObject)Instantiate(greenFireExplosionBasePrefab, targetPos, Quaternion.identity);
				supershotTrailObj = (GameObject)Instantiate(greenFireBallBasePrefab, targetBall.transform.position, Quaternion.identity);
				break;
			case Country.GERMANY:
			case Country.VIETNAM:  
				hitEffect = (GameObject)Instantiate(rainbowExplosionBasePrefab, targetPos, Quaternion.identity);
				supershotTrailObj = (GameObject)Instantiate(rainbowBallBasePrefab, targetBall.transform.position, Quaternion.identity);
				break;
			case Country.INDIA:
				hitEffect = (GameObject)Instantiate(chaosExplosionPrefab, targetPos, Quaternion.identity);
				supershotTrailObj = (GameObject)Instantiate(chaosMissilePrefab, targetBall.transform.position, Quaternion.identity);
				break;
			case Country.INDONESIA:
				hitEffect = (GameObject)Instantiate(blackHoleBasePrefab, targetPos, Quaternion.identity);
				supershotTrailObj = (GameObject)Instantiate(darknessWormPrefab, targetBall.transform.position, Quaternion.identity);
				break;
			case Country.JAPAN:
				hitEffect = (GameObject)Instantiate(hitFireAPrefab, targetPos, Quaternion.identity);
				supershotTrailObj = (GameObject)Instantiate(fireballAPrefab, targetBall.transform.position, Quaternion.identity);
				break;
			case Country.SOUTHKOREA:
				hitEffect = (GameObject)Instantiate(hitIceAPrefab, targetPos, Quaternion.identity);
				supershotTrailObj = (GameObject)Instantiate(iceballAPrefab, targetBall.transform.position, Quaternion.identity);
				break;
			case Country.RUSSIA:
				hitEffect = (GameObject)Instantiate(hitLightAPrefab, targetPos, Quaternion.identity);
				supershotTrailObj = (GameObject)Instantiate(lightballAPrefab, targetBall.transform.position, Quaternion.identity);
				break;
			case Country.SPAIN:
				hitEffect = (GameObject)Instantiate(hitLightBPrefab, targetPos, Quaternion.identity);
				supershotTrailObj = (GameObject)Instantiate(lightballBPrefab, targetBall.transform.position, Quaternion.identity);
				break;
			default:
				hitEffect = (GameObject)Instantiate(lightningSparkPrefab, targetPos, Quaternion.identity);
				break;
			}

			// Parenting keeps the trail moving with the ball until HideThruster or a non-attack
			// call destroys it.
			if (supershotTrailObj != null)
				supershotTrailObj.transform.parent = targetBall.transform;
		}
		else
		{
			// Unity finishes destruction at the end of the frame, after which ShowThruster can
			// emit the regular thruster again.
			Destroy (supershotTrailObj);
			hitEffect = (GameObject)Instantiate(lightningSparkPrefab, targetPos, Quaternion.identity);
		}
		
		Destroy(hitEffect, 2.0f);
	}
	
	public void SparkInit_Smash(Vector3 targetPos)
	{	//Create spark base on where the position of ball
		hitEffect = (GameObject)Instantiate(hitSmashEffect, targetPos, Quaternion.identity);
		Destroy(hitEffect, 2.0f);
	}
	
	/// <summary>
	/// Coroutine that raises alpha by alphaOffset each frame from 0 until it passes 1.0, keeping
	/// the colour channels. It runs roughly ten frames and ends with alpha slightly above 1.
	/// Because it resumes every frame, it keeps running during slow motion.
	/// </summary>
	public IEnumerator FlashInEffect()
	{
		float alphaValue = 0f;
		transPlane.renderer.material.color = new Color(transPlane.renderer.material.color.r, transPlane.renderer.material.color.g, transPlane.renderer.material.color.b, 0f);
		
		while(transPlane.renderer.material.color.a <= 1.0f)
		{
			alphaValue += alphaOffset;
			transPlane.renderer.material.color = new Color(transPlane.renderer.material.color.r, transPlane.renderer.material.color.g, transPlane.renderer.material.color.b, alphaValue);
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Mirror of FlashInEffect: alpha falls from 1 by 0.1 per frame until it drops below 0, so it
	/// ends slightly negative.
	/// </summary>
	public IEnumerator FlashOutEffect()
	{
		float alphaValue = 1f;
		transPlane.renderer.material.color = new Color(transPlane.renderer.material.color.r, transPlane.renderer.material.color.g, transPlane.renderer.material.color.b, 1f);
		
		while(transPlane.renderer.material.color.a >= 0f)
		{
			alphaValue -= alphaOffset;
			transPlane.renderer.material.color = new Color(transPlane.renderer.material.color.r, transPlane.renderer.material.color.g, transPlane.renderer.material.color.b, alphaValue);
			yield return null;
		}
	}
	
	public void GetCharacterCountry(Country c)
	{
		// Must be set before AuraInit or SparkInit_SS, since both choose prefabs from it.
		characterCountry = c;
	}
	
	public void SetBallTarget()
	{
		// A slash-separated name makes GameObject.Find match that exact hierarchy path. It returns
		// null if no active object matches.
		targetBall = GameObject.Find("Shuttlecock/Ball/Shuttlecock");
	}
	
	/// <summary>
	/// Unused parameters default to Country.NONE, which adds the default pair. For example, a call
	/// with only MALAYSIA queues the three fire prefabs, sacredGround, lightningSpark and
	/// hitSmashEffect once each after de-duplication.
	/// </summary>
	public void GetAllCharacterCountryForPrewarm(Country _country1 = Country.NONE, Country _country2 = Country.NONE, Country _country3 = Country.NONE, Country _country4 = Country.NONE)
	{
		UpdatePrewarmList(_country1);
		UpdatePrewarmList(_country2);
		UpdatePrewarmList(_country3);
		UpdatePrewarmList(_country4);
		
		// Smash hits can occur for any character, so this prefab is added whatever countries are
		// passed.
		prewarmList.Add (hitSmashEffect);
		
		// Without this, a prefab shared by two countries would be instantiated and preloaded
		// twice.
		prewarmList = RemoveDuplicatesInArray(prewarmList);
		
		PreLoadEffect();
	}

	public void PauseSFX()
	{
		// Stops only the per-frame easing and following; timeScale and toggleSlowmo stay as they
		// are.
		isPaused = true;
	}

	public void ResumeSFX()
	{
		isPaused = false;
	}

	public void RemoveVignettingEffect()
	{
		// Turns off burst 1 without changing toggleSlowmo, unlike SlowMoDisabled.
		CameraManager.instance.OffBurst(1);
	}
}
