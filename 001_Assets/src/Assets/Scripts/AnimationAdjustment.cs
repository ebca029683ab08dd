/*
 * Supplies the per-clip lookup data and geometry helpers that a character uses to line up a shot
 * animation with the ball. CaptureDirection turns two positions into a bearing from 0 to 360 in
 * which 0 points across z = 0 from the player's own half. getBallvsPlayerPosition sorts that
 * bearing into eight sectors, while CaptureDistance and getCourtPositionType give the distance to
 * the ball and a depth band measured from z = 0. Three switch tables share the same animation clip
 * names as keys: one gives where the ball should sit relative to the character during that clip,
 * one gives how long the clip takes to reach contact (scaled by the speed of the CharAnimator on
 * the same GameObject), and one gives a numeric id. ConvertPositionOffset turns a table offset
 * around for a character standing on the positive-z half. The static instance and charAnimator are
 * both set in Awake, so the lookups are usable only after that has run.
 */
using UnityEngine;

/// <summary>
/// The animation adjustment takes the position of the ball and the direction of the ball when
/// the character is playing a shot, and adjusts the character so the ball gets hit in a good position.
/// </summary>
public class AnimationAdjustment : MonoBehaviour {
	
	/// <summary>
	/// Static handle assigned in Awake with no check for an existing value, so with several of
	/// these components in a scene it refers to whichever ran Awake last, and it stays null until
	/// one has run.
	/// </summary>
	public static AnimationAdjustment instance;

	/// <summary>
	/// The time saved by CaptureLaunchTime.
	/// </summary>
	public float inputDelayTime;

	/// <summary>
	/// Read only by GetHitBallTime for the animator speed; it is filled once in Awake from the same
	/// GameObject, so a CharAnimator must sit next to this component for the time lookup to work.
	/// </summary>
	private CharAnimator charAnimator;

	/// <summary>
	/// Awake runs before any Start, so other scripts can safely read instance from their Start; the
	/// order of Awake calls across different objects is not fixed, so reading instance from another
	/// object's Awake may find it unset.
	/// </summary>
	void Awake() {
		instance = this;
		charAnimator = GetComponent<CharAnimator>();
	}

	/// <summary>
	/// Returns the horizontal bearing from main to target in degrees, with y ignored. For a player
	/// on the negative-z half, 0 points toward +z and 90 toward +x; for a player on the positive
	/// half the bearing is turned by 180 so that 0 again points across z = 0. The result is meant
	/// for getBallvsPlayerPosition.
	/// </summary>
	public float CaptureDirection(Vector3 main ,Vector3 target){
		
		// Atan2 receives the x difference first and the z difference second, so the angle is
		// measured from +z toward +x. For example, a target 1 ahead in z and 1 toward +x gives 45,
		// and a target directly behind in z gives 180. Before the corrections below, the raw value
		// lies between -180 and 180.
		var angle = (Mathf.Atan2(target.x - main.x , target.z - main.z) * 180 / Mathf.PI);
		
		// A player on the positive-z half faces -z, so turning the bearing by 180 gives both
		// halves the same front. Example: main (0,0,5) and target (0,0,4) give atan2(0,-1) = 180,
		// which becomes 0, meaning front. A main exactly at z = 0 is handled as being on the
		// negative half here.
		if(main.z > 0) angle -= 180;
	
		// After the shift the angle can fall as low as -360, and adding 360 once brings it back
		// into 0 to 360. Without this step, getBallvsPlayerPosition would put every negative angle
		// in the front sector, because its front test catches anything below 22.5.
		angle = ConvertToPositiveAngle (angle);
		
		// Example on the negative half: main (0,0,-5) and target (1,0,-4) give 45 and need no
		// correction. Example on the positive half: main (0,0,5) and target (-1,0,4) give
		// atan2(-1,-1) = -135, then -315, then 45. So a target on the player's front-right reads
		// the same on both halves.
		return angle;
		
	}

	public float CaptureDistance(Vector3 main , Vector3 target ){
		
		var distance = Vector3.Distance(target ,main);	
		return distance;
	}

	/// <summary>
	/// Converts to positive angle.
	/// </summary>
	/// <returns>The to positive angle.</returns>
	/// <param name="angle">Angle.</param>
	private float ConvertToPositiveAngle(float angle)
	{
		// Adds 360 only once, so any input below -360 would stay negative. CaptureDirection is the
		// only caller in this class and never passes anything lower. Zero and positive values,
		// even those above 360, pass through unchanged.
		if (angle < 0)
			angle += 360;
		return angle;
	}
	
	/// <summary>
	/// Gets the court position type.
	/// </summary>
	/// <returns>Court position type.</returns>
	/// <param name="zPos">Z position of the ball hit.</param>
	/// <param name="playerZPos">Player z position.</param>
	public int getCourtPositionType (float zPos, float playerZPos){
		// 0 is left when the hit point falls in none of the bands. That happens when it lies more
		// than 8 units from z = 0, lies on the other side of z = 0 from the player, or is not a
		// number.
		int type = 0;
		// The sign of the player's z picks which half's bands are tested, and a player exactly at
		// z = 0 takes the positive-half branch. The bands are distances from z = 0 of about 0 to
		// 2, 1.5 to 4.5 and 4 to 8, with every bound inclusive.
		if (playerZPos < 0) {
			// The bands overlap between 1.5 and 2 and between 4 and 4.5, and the first test that
			// matches wins. So a hit at -1.8 gives 1 rather than 2, a hit at -4.2 gives 2 rather
			// than 3, -2 gives 1, and -8 gives 3.
			if (zPos <= 0 && zPos >= -2)
				type = 1;
			else if (zPos <= -1.5f && zPos >= -4.5f)
				type = 2;
			else if (zPos <= -4f && zPos >= -8f)
				type = 3;
		} else {
			// Same tests with the signs flipped and the same first-match rule. For a player at z
			// 5: a hit at 3 gives 2, a hit at 4.5 gives 2, a hit at 8.5 gives 0, and any negative
			// hit point gives 0.
			if (zPos >= 0 && zPos <= 2)
				type = 1;
			else if (zPos >= 1.5f && zPos <= 4.5f)
				type = 2;
			else if (zPos >= 4 && zPos <= 8)
				type = 3;	
		}


		// Only 0, 1, 2 or 3 can come back, and the band number grows with distance from z = 0.
		return type;
	}

	/// <summary>
	/// Gets the ball position offset (where the other player was in the animation), depending on the animation clip 
	/// that was played. The offset is used to calculate where the ball should be moved to so that it's in
	/// the position of the other player in the clip.
	/// </summary>
	/// <returns>The ball position offset.</returns>
	/// <param name="animationClipName">Animation clip name.</param>
	public Vector3 GetBallPositionOffset(string animationClipName){
		
		Vector3 offset = new Vector3();
		// Exact, case-sensitive match on the clip name. A misspelt or renamed clip, or a null
		// name, falls through to default and yields a zero offset with no error. The offsets are
		// stored for the negative-z half: ConvertPositionOffset leaves them as they are there and
		// turns them around for a character on the positive half.
		switch (animationClipName) {
		// The same clip names key GetHitBallTime and GetHitAnimationType. Adding a clip means
		// adding a case to all three tables, otherwise any table that lacks it returns its default
		// of zero offset, zero time or id 0.
		case "backhand_left_highshot_1step":
			// Example across the three tables: this name yields (-1.431402, 2.354078, -0.09616655)
			// here, 0.8 s in GetHitBallTime, and id 2 in GetHitAnimationType.
			offset = new Vector3(-1.431402f, 2.354078f, -0.09616655f);
			break;
		case "backhand_left_lowshot_1step":
			offset = new Vector3(-2.340818f, 0.5700297f, -0.5575029f);
			break;
		case "backhand_left_midshot_1step":
			offset = new Vector3(-1.602373f, 1.957519f, -0.3583676f);
			break;
		case "counter_default_01":
			offset = new Vector3(-0.1724266f, 0.9645407f, 0.3224648f);
			break;
		case "side_right_highhit_normal":
			offset = new Vector3(0.9007708f, 1.892799f, 0.1896076f);
			break;
		case "side_backright45_midhit_n_n":
			offset = new Vector3(1.39272f, 1.164401f, -0.93091f);
			break;
		case "rushsave_backright45_1s":
			offset = new Vector3(2.064355f, 0.4657273f, -2.300336f);
			break;
		case "side_left_highhit_n":
			offset = new Vector3(-1.379031f, 1.603719f, -0.09277898f);
			break;
		case "side_left_midhit_n":
			offset = new Vector3(-1.379031f, 0.9317991f, 0.1673703f);
			break;
		case "side_left_lowhit_n":
			offset = new Vector3(-1.713675f, 0.9317991f, -0.2474772f);
			break;
		case "bendsave_front_lowhit_n_n":
			offset = new Vector3(-0.2285434f, 0.9561418f, 1.89668f);
			break;
		case "bendsave_front_midhit_n_n":
			offset = new Vector3(-0.4502524f, 1.322501f, 0.7907492f);
			break;
		case "bendsave_front_highhit_n_1":
			offset = new Vector3(0.01873207f, 1.924905f, 1.588207f);
			break;
		case "bendsave_front_highhit_n_2":
			offset = new Vector3(-0.1562663f, 1.924905f, 3.819436f);
			break;
		case "bendsave_left45_midhit_n_n":
			offset = new Vector3(-1.468336f, 0.9010013f, 1.213981f);
			break;
		case "bendsave_right45_midhit_n_n":
			offset = new Vector3(1.50397f, 1.10745f, 0.9892555f);
			break;
		case "bendsave_right45_midhit_high_n":
			offset = new Vector3(1.496466f, 0.7247179f, 1.00426f);
			break;
		case "bendsave_right45_highhit_n_n":
			offset = new Vector3(1.46762f, 1.199044f, 1.00003f);
			break;
		case "side_right_lowhit_n":
			offset = new Vector3(2.045734f, 0.8109869f, -0.1461239f);
			break;
		case "side_right_midhit_n":
			offset = new Vector3(1.750329f, 1.163603f, 0.2102471f);
			break;
		case "overhead_backright45_clear_1s":
			offset = new Vector3(0.7173865f, 2.573148f, -1.579726f);
			break;
		case "overhead_backright45_clear":
			offset = new Vector3(0.8517546f, 2.736712f, -0.4355516f);
			break;
		case "bendsave_left45_midhit_high_n":
			offset = new Vector3(-1.343745f, 1.321295f, 1.372402f);
			break;
		case "bendsave_left45_highhit_n_n":
			offset = new Vector3(-1.656348f, 1.293066f, 0.9261386f);
			break;
		case "overhead_backright45_clear_2s":
			offset = new Vector3(3.256536f, 2.276545f, -1.865002f);
			break;
		case "overhead_backleft45_clear_1s":
			offset = new Vector3(-1.567265f, 2.428078f, -1.477481f);
			break;
		case "overhead_backleft45_clear_2s":
			offset = new Vector3(-3.484798f, 2.706469f, -2.457025f);
			break;
		case "overhead_backleft45_clear":
			offset = new Vector3(-1.289898f, 2.508825f, -1.197641f);
			break;
		case "overhead_back_clear_highhit":
			offset = new Vector3(-0.3352612f, 2.495814f, -0.4124297f);
			break;
		case "overhead_back_clear_lowhit":
			offset = new Vector3(-0.2633964f, 2.755261f, -0.6206534f);
			break;
		case "side_backright45_midhit_n_1s":
			offset = new Vector3(1.955876f, 1.424046f, -1.89832f);
			break;
		case "counter_front_midhit02_high":
			offset = new Vector3(-0.0804112f, 1.427775f, 0.1241836f);
			break;
		case "counter_front_midhit02_normal":
			offset = new Vector3(-0.1442347f, 1.283059f, 0.09033751f);
			break;
		case "counter_default_02":
			offset = new Vector3(0.0885973f, 1.108413f, -0.1533256f);
			break;
		case "counter_default_03":
			offset = new Vector3(-0.1201536f, 1.460661f, 0.4951878f);
			break;
		case "jump_smash_center":
			offset = new Vector3(-0.5171308f, 3.156778f, 0.2936927f);
			break;
		case "jump_smash_back_1s":
			offset = new Vector3(-0.7424773f, 2.954221f, -1.211263f);
			break;
		case "jump_smash_back_2s":
			offset = new Vector3(-0.5249224f, 3.101716f, -1.830741f);
			break;
		case "jump_smash_backright45_1s":
			offset = new Vector3(0.785756f, 3.062523f, -1.238477f);
			break;
		case "rushsave_backleft45_1s":
			offset = new Vector3(-1.622773f, 0.9656651f, -1.810655f);
			break;
		case "rushsave_backleft45_2s":
			offset = new Vector3(-3.868038f, 0.9811265f, -3.692053f);
			break;
		case "rushsave_backright45_2s":
			offset = new Vector3(3.008037f, 0.4176424f, -3.716115f);
			break;
		case "rushsave_back_1s":
			offset = new Vector3(0.2366101f, 1.258564f, -3.449633f);
			break;
		case "rushsave_back_2s":
			offset = new Vector3(0.3918664f, 1.293066f, -4.100847f);
			break;
		case "flappingsave_left90":
			offset = new Vector3(-1.939065f, 0.5838757f, 0.7626444f);
			break;
		case "flappingsave_right90":
			offset = new Vector3(1.973902f, 0.7474298f, 0.7936883f);
			break;
		case "flappingsave_n_left":
			offset = new Vector3(-1.187271f, 0.6410021f, 0.9184705f);
			break;
		case "flappingsave_n_right":
			offset = new Vector3(1.402457f, 0.705464f, 0.6847838f);
			break;
		case "overhead_backleft45_smash_n":
			offset = new Vector3(-1.053326f, 2.675349f, -1.413987f);
			break;
		case "overhead_backright45_smash_n":
			offset = new Vector3(1.116724f, 2.604142f, -0.7006305f);
			break;
		case "jump_smash_backleft45_1s":
			offset = new Vector3(-1.687336f, 3.112469f, -1.155831f);
			break;
		case "jump_smash_backleft45_2s":
			offset = new Vector3(-3.401918f, 3.112469f, -1.859633f);
			break;
		case "jump_smash_backright45_2s":
			offset = new Vector3(1.512032f, 3.058292f, -1.962256f);
			break;
		case "side_right_lowhit_1s_n":
			offset = new Vector3(2.273685f, 0.9451808f, 0.469332f);
			break;
		case "side_right_lowhit_2s_n":
			offset = new Vector3(3.290517f, 0.9965731f, 0.5157791f);
			break;
		case "bendsave_right45_midhit_h_1s":
			offset = new Vector3(1.905259f, 0.8378358f, 2.124478f);
			break;
		case "bendsave_right45_midhit_h_2s":
			offset = new Vector3(3.592304f, 0.8134185f, 3.754494f);
			break;
		case "bendsave_right45_midhit_n_1s":
			offset = new Vector3(1.916693f, 0.8443114f, 2.129659f);
			break;
		case "bendsave_right45_midhit_n_2s":
			offset = new Vector3(3.611028f, 0.9370362f, 3.718625f);
			break;
		case "side_backright45_midhit_n_2s":
			offset = new Vector3(2.84956f, 1.444695f, -2.831008f);
			break;
		case "side_right_highhit_n_1s":
			offset = new Vector3(2.53939f, 1.886369f, 0.05478835f);
			break;
		case "side_right_highhit_n_2s":
			offset = new Vector3(3.394758f, 1.886369f, 0.2060917f);
			break;
		case "side_right_midhit_n_1s":
			offset = new Vector3(2.052597f, 1.045375f, 0.2735109f);
			break;
		case "side_right_midhit_n_2s":
			offset = new Vector3(3.822179f, 1.312376f, 0.9523928f);
			break;
		case "bendsave_left45_midhit_high_1s":
			offset = new Vector3(-2.110368f, 0.8953388f, 1.479657f);
			break;
		case "bendsave_left45_midhit_high_2s":
			offset = new Vector3(-3.885622f, 1.054792f, 3.362721f);
			break;
		case "bendsave_left45_midhit_n_1s":
			offset = new Vector3(-2.126323f, 1.166885f, 1.546052f);
			break;
		case "bendsave_left45_midhit_n_2s":
			offset = new Vector3(-3.867342f, 1.166885f, 3.767617f);
			break;
		case "bendsave_left45_highhit_n_1s":
			offset = new Vector3(-1.827886f, 1.221578f, 1.189376f);
			break;
		case "bendsave_left45_highhit_n_2s":
			offset = new Vector3(-2.458292f, 1.221578f, 2.670097f);
			break;
		case "bendsave_left45_lowhit_h_n":
			offset = new Vector3(-1.26588f, 0.8671224f, 1.289991f);
			break;
		case "bendsave_left45_lowhit_h_1s":
			offset = new Vector3(-2.300414f, 0.326523f, 1.462675f);
			break;
		case "bendsave_left45_lowhit_h_2s":
			offset = new Vector3(-2.878864f, 0.5454964f, 2.652948f);
			break;
		case "bendsave_left45_lowhit_n_n":
			offset = new Vector3(-1.175945f, 0.5267935f, 1.267657f);
			break;
		case "bendsave_left45_lowhit_n_1s":
			offset = new Vector3(-2.258302f, 0.3077181f, 1.556286f);
			break;
		case "bendsave_left45_lowhit_n_2s":
			offset = new Vector3(-2.878694f, 0.5393359f, 2.662409f);
			break;
		case "bendsave_front_highhit_n_n":
			offset = new Vector3(-0.1371897f, 1.900229f, 0.8017019f);
			break;
		case "bendsave_front_midhit_high_n":
			offset = new Vector3(-0.2520127f, 1.013515f, 0.9288464f);
			break;
		case "bendsave_front_midhit_high_1s":
			offset = new Vector3(-0.5059407f, 1.003088f, 1.762886f);
			break;
		case "bendsave_front_midhit_high_2s":
			offset = new Vector3(-0.5412641f, 1.302162f, 3.994543f);
			break;
		case "bendsave_front_midhit_n_1s":
			offset = new Vector3(-0.4405448f, 1.195071f, 1.539132f);
			break;
		case "bendsave_front_midhit_n_2s":
			offset = new Vector3(-0.312608f, 1.298116f, 4.133716f);
			break;
		case "bendsave_front_lowhit_high_n":
			offset = new Vector3(0.2838608f, 0.6086079f, 1.850231f);
			break;
		case "bendsave_front_lowhit_high_1s":
			offset = new Vector3(0.1995654f, 0.761412f, 3.156811f);
			break;
		case "bendsave_front_lowhit_high_2s":
			offset = new Vector3(-0.3275921f, 0.4921032f, 4.566384f);
			break;
		case "bendsave_front_lowhit_n_1s":
			offset = new Vector3(0.02469377f, 0.451425f, 2.953988f);
			break;
		case "bendsave_front_lowhit_n_2s":
			offset = new Vector3(-0.3877477f, 0.8365601f, 4.543099f);
			break;
		case "bendsave_right45_highhit_n_1s":
			offset = new Vector3(2.132322f, 1.061679f, 2.126299f);
			break;
		case "bendsave_right45_highhit_n_2s":
			offset = new Vector3(3.722448f, 1.401261f, 3.704852f);
			break;
		case "bendsave_right45_lowhit_high_n":
			offset = new Vector3(1.258878f, 0.6437732f, 1.227517f);
			break;
		case "bendsave_right45_lowhit_high_1s":
			offset = new Vector3(1.803726f, 0.4197198f, 2.740448f);
			break;
		case "bendsave_right45_lowhit_high_2s":
			offset = new Vector3(3.475334f, 0.4197198f, 4.176677f);
			break;
		case "bendsave_right45_lowhit_n_n":
			offset = new Vector3(1.167709f, 0.732314f, 1.23763f);
			break;
		case "bendsave_right45_lowhit_n_1s":
			offset = new Vector3(1.975024f, 0.3720021f, 2.605739f);
			break;
		case "bendsave_right45_lowhit_n_2s":
			offset = new Vector3(3.630396f, 0.334547f, 4.004241f);
			break;
		case "side_backright45_highhit_n_n":
			offset = new Vector3(1.244809f, 1.840644f, -0.7675245f);
			break;
		case "side_backright45_highhit_n_1s":
			offset = new Vector3(1.620349f, 1.881535f, -1.768291f);
			break;
		case "side_backright45_highhit_n_2s":
			offset = new Vector3(2.763674f, 1.819645f, -2.484905f);
			break;
		case "side_backright45_lowhit_n_n":
			offset = new Vector3(1.584144f, 0.3387741f, -0.8080239f);
			break;
		case "side_backright45_lowhit_n_1s":
			offset = new Vector3(1.921731f, 0.6743317f, -1.404895f);
			break;
		case "side_backright45_lowhit_n_2s":
			offset = new Vector3(3.272961f, 0.7967118f, -2.454139f);
			break;
		case "overhead_back_clear_1s":
			offset = new Vector3(0.1560265f, 2.668487f, -1.753579f);
			break;
		case "overhead_back_clear_2s":
			offset = new Vector3(0.1495178f, 2.775578f, -2.159594f);
			break;
		case "overhead_left90_clear_leftleg":
			offset = new Vector3(-0.9834844f, 2.726149f, -0.05228758f);
			break;
		case "overhead_left90_clear_1s":
			offset = new Vector3(-1.734529f, 2.737386f, -0.1740411f);
			break;
		case "overhead_left90_clear_2s":
			offset = new Vector3(-3.183459f, 2.737386f, -0.159574f);
			break;
		case "overhead_right90_clear_n":
			offset = new Vector3(0.3885868f, 3.026907f, -0.4267973f);
			break;
		case "overhead_right90_clear_1s":
			offset = new Vector3(1.10041f, 3.026907f, -0.3266194f);
			break;
		case "overhead_right90_clear_2s":
			offset = new Vector3(3.004742f, 3.100717f, -0.2280905f);
			break;
		case "backhand_left_highshot_2step":
			offset = new Vector3(-2.737637f, 2.204344f, -0.1446921f);
			break;
		case "backhand_left_midshot_2step":
			offset = new Vector3(-3.170565f, 1.724943f, -0.3256902f);
			break;
		case "backhand_left_lowshot_2step":

			offset = new Vector3(-3.699958f, 0.4365417f, 0.2292156f);
			break;
		case "overhead_left90_smash_n":
			offset = new Vector3(-1.00804f, 2.649849f, 0.2245633f);
			break;
		case "overhead_left90_smash_1s":
			offset = new Vector3(-1.891046f, 2.76447f, -0.1490158f);
			break;
		case "overhead_left90_smash_2s":
			offset = new Vector3(-3.182366f, 2.778419f, -0.04386645f);
			break;
		case "overhead_backleft45_smash_1s":
			offset = new Vector3(-1.716843f, 2.819981f, -1.083915f);
			break;
		case "overhead_backleft45_smash_2s":
			offset = new Vector3(-2.861713f, 2.804868f, -2.444157f);
			break;
		case "overhead_back_smash_1s":
			offset = new Vector3(-0.2862852f, 2.930523f, -1.551338f);
			break;
		case "overhead_back_smash_2s":
			offset = new Vector3(-0.2025102f, 3.041574f, -2.04035f);
			break;
		case "overhead_right90_smash_n":
			offset = new Vector3(0.164553f, 2.892656f, 0.2341458f);
			break;
		case "overhead_right90_smash_1s":
			offset = new Vector3(1.261541f, 2.943977f, -0.2630272f);
			break;
		case "overhead_right90_smash_2s":
			offset = new Vector3(3.074523f, 2.943977f, -0.2105413f);
			break;
		case "overhead_backright45_smash_1s":
			offset = new Vector3(1.951939f, 2.872863f, -2.342417f);
			break;
		case "overhead_backright45_smash_2s":
			offset = new Vector3(2.709043f, 2.878102f, -2.611313f);
			break;
		case "net_smash_forehand_fl45_n":
			offset = new Vector3(-1.385613f, 2.589277f, 1.15701f);
			break;
		case "net_smash_forehand_fl45_1s":
			offset = new Vector3(-1.591562f, 2.589277f, 2.222799f);
			break;
		case "net_smash_forehand_fl45_2s":
			offset = new Vector3(-3.553952f, 2.545455f, 3.935271f);
			break;
		case "net_smash_forehand_front_n":
			offset = new Vector3(-0.1006458f, 1.968819f, 1.626373f);
			break;
		case "net_smash_forehand_front_1s":
			offset = new Vector3(-0.09611428f, 2.152252f, 3.662780f);
			break;
		case "net_smash_forehand_front_2s":
			offset = new Vector3(-0.09163773f, 2.219399f, 4.307400f);
			break;
		case "net_smash_forehand_fr45_n":
			offset = new Vector3(0.9844172f, 2.535771f, 1.228499f);
			break;
		case "net_smash_forehand_fr45_1s":
			offset = new Vector3(1.658468f, 2.606311f, 2.179485f);
			break;
		case "net_smash_forehand_fr45_2s":
			offset = new Vector3(3.253783f, 2.671603f, 4.232317f);
			break;
		case "backhand_bl45_highshot_1step":
			offset = new Vector3(-1.404868f, 2.282317f, -1.483425f);
			break;
		case "backhand_bl45_midshot_1step":
			offset = new Vector3(-1.735007f, 1.965503f, -1.429956f);
			break;
		case "backhand_bl45_lowshot_1step":
			offset = new Vector3(-2.013236f, 0.4792322f, -1.539987f);
			break;
		case "counter_crossleft_lowhit":
			offset = new Vector3(-0.1499443f, 0.79805f, 0.2344693f);
			break;
		case "counter_right_lowhit_hook":
			offset = new Vector3(0.3554635f, 0.6668384f, 0.3316631f);
			break;
		case "overhead_back_smash_n":
			offset = new Vector3(-0.4979543f, 2.700081f, -1.075746f);
			break;
		case "forehand_clock_method_shots_1":
			offset = new Vector3(0.3718726f , 1.99898f , 0.5998508f);
			break;
		case "forehand_clock_method_shots_2":
			offset = new Vector3(0.8336456f , 1.669334f , 0.6778941f);
			break;
		case "forehand_clock_method_shots_3":
			offset = new Vector3(1.083566f , 1.024329f , 0.8410159f);
			break;
		case "forehand_clock_method_shots_4":
			offset = new Vector3(1.011193f , 0.517251f , 0.9032512f);
			break;
		case "forehand_clock_method_shots_5":
			offset = new Vector3(0.606627f , 0.3257562f , 0.8924628f);
			break;
		case "backhand_clock_method_shots_6":
			offset = new Vector3(-0.1832092f , 0.302047f , 0.5081738f);
			break;
		case "backhand_clock_method_shots_7":
			offset = new Vector3(-0.7129521f , 0.3956238f , 0.3827676f);
			break;
		case "backhand_clock_method_shots_8":
			offset = new Vector3(-1.034773f , 0.7741069f , 0.4373211f);
			break;
		case "backhand_clock_method_shots_9":
			offset = new Vector3(-1.175342f , 1.138494f , 0.4431147f);
			break;
		case "backhand_clock_method_shots_10":
			offset = new Vector3(-0.8820319f , 1.756557f , 0.5387261f);
			break;
		case "backhand_clock_method_shots_11":
			offset = new Vector3(-0.408437f , 2.145582f , 0.4726073f);
			break;
		case "backhand_clock_method_shots_mid":
			offset = new Vector3(-0.3143819f , 0.9382344f , 0.8215871f);
			break;
		// The five fail clips store a zero offset, the same value default gives, so for them this
		// table offers no ball position to line up with.
		case "fail_bendsave_left90":
			offset = new Vector3(0 , 0 ,0 );
			break;
		case "fail_bendsave_left45":
			offset = new Vector3(0 , 0 ,0 );
			break;
		case "fail_bendsave_center":
			offset = new Vector3(0 , 0 ,0 );
			break;
		case "fail_bendsave_right45":
			offset = new Vector3(0 , 0 ,0 );
			break;
		case "fail_bendsave_right90":
			offset = new Vector3(0 , 0 ,0 );
			break;
		// Reached by every name not listed above, including null.
		default:
			offset = Vector3.zero;
			break;
		}
		// Vector3 is a struct, so the caller gets its own copy and can change it without affecting
		// later lookups.
		return offset;
	}

	/// <summary>
	/// Gets the hit ball time. This is when the ball will be in the position specified by the offset.
	/// </summary>
	/// <returns>The hit ball time.</returns>
	/// <param name="clipName">Clip name.</param>
	public float GetHitBallTime(string clipName){
		
		// Base time in seconds at normal playback speed, counted from the start of the clip. Any
		// name not listed keeps 0.
		float TimeTillHitSec = 0f;
		
		switch (clipName) {
		case "jump_smash_center":	
			TimeTillHitSec = 0.8f;
			break;
		case "backhand_left_highshot_1step":
			TimeTillHitSec = 0.8f;
			break;
		case "backhand_left_lowshot_1step":
			TimeTillHitSec = 0.75f;
			break;
		case "backhand_left_midshot_1step":
			TimeTillHitSec = 0.8f;
			break;
		case "bendsave_left45_midhit_n_n":	
			TimeTillHitSec = 0.5f;
			break;
		case "bendsave_right45_midhit_n_n":	
			TimeTillHitSec = 0.5f;
			break;
		case "bendsave_front_lowhit_n_n":	
			TimeTillHitSec = 0.66f;
			break;
		case "bendsave_front_midhit_n_n":	
			TimeTillHitSec = 0.66f;
			break;
		case "bendsave_left45_midhit_high_n":	
			TimeTillHitSec = 0.5f;
			break;
		case "bendsave_right45_midhit_high_n":	
			TimeTillHitSec = 0.54f;
			break;
		case "counter_front_midhit02_high":	
			TimeTillHitSec = 0.25f;
			break;
		case "counter_front_midhit02_normal":	
			TimeTillHitSec = 0.21f;
			break;
		case "jump_smash_backright45_1s":	
			TimeTillHitSec = 0.9166667f;
			break;
		case "bendsave_left45_highhit_n_n":	
			TimeTillHitSec = 0.45f;
			break;
		case "bendsave_right45_highhit_n_n":	
			TimeTillHitSec = 0.625f;
			break;
		case "rushsave_back_1s":	
			TimeTillHitSec = 0.8866667f;
			break;
		case "rushsave_back_2s":	
			TimeTillHitSec = 0.94f;
			break;
		case "overhead_back_clear_highhit":	
			TimeTillHitSec = 1.25f;
			break;
		case "overhead_backright45_clear":	
			TimeTillHitSec = 0.7f;
			break;
		case "overhead_back_clear_lowhit":	
			TimeTillHitSec = 0.8f;
			break;
		case "counter_default_01":	
			TimeTillHitSec = 0.21f;
			break;
		case "side_left_highhit_n":	
			TimeTillHitSec = 0.375f;
			break;
		case "side_left_midhit_n":	
			TimeTillHitSec = 0.4f;
			break;
		case "side_left_lowhit_n":	
			TimeTillHitSec = 0.5f;
			break;	
		case "side_right_highhit_normal":	
			TimeTillHitSec = 0.46f;
			break;	
		case "side_right_midhit_n":	
			TimeTillHitSec = 0.45f;
			break;	
		case "side_right_lowhit_n":	
			TimeTillHitSec = 0.75f;
			break;	
		case "side_backright45_midhit_n_n":	
			TimeTillHitSec = 0.58f;
			break;
		case "side_backright45_lowhit_n_n":	
			TimeTillHitSec = 0.58f;
			break;
		case "side_backright45_midhit_n_1s":	
			TimeTillHitSec = 1.1f;
			break;
		case "counter_default_02":	
			TimeTillHitSec = 0.22f;
			break;
		case "counter_default_03":	
			TimeTillHitSec = 0.14f;
			break;
		case "jump_smash_back_1s":	
			TimeTillHitSec = 1.0533334f;
			break;
		case "jump_smash_back_2s":	
			TimeTillHitSec = 1.1066667f;
			break;
		case "rushsave_backright45_1s":	
			TimeTillHitSec = 0.75f;
			break;
		case "overhead_backright45_clear_1s":	
			TimeTillHitSec = 0.79f;
			break;
		case "overhead_backleft45_clear_1s":	
			TimeTillHitSec = 0.95f;
			break;
		case "overhead_backleft45_clear_2s":	
			TimeTillHitSec = 1.375f;
			break;
		case "overhead_backright45_clear_2s":	
			TimeTillHitSec = 2f;
			break;
		case "bendsave_front_highhit_n_1":	
			TimeTillHitSec = 1.16f;
			break;
		case "bendsave_front_highhit_n_2":	
			TimeTillHitSec = 1.375f;
			break;
		case "overhead_backleft45_clear":	
			TimeTillHitSec = 0.66f;
			break;
		case "rushsave_backleft45_1s":	
			TimeTillHitSec = 0.54f;
			break;
		case "rushsave_backleft45_2s":	
			TimeTillHitSec = 1.1066667f;
			break;
		case "rushsave_backright45_2s":	
			TimeTillHitSec = 0.6386667f;
			break;
		case "flappingsave_left90":	
			TimeTillHitSec = 0.36f;
			break;
		case "flappingsave_right90":	
			TimeTillHitSec = 0.328f;
			break;
		case "flappingsave_n_left":	
			TimeTillHitSec = 0.328f;
			break;
		case "flappingsave_n_right":	
			TimeTillHitSec = 0.328f;
			break;
		case "overhead_backleft45_smash_n":	
			TimeTillHitSec = 0.625f;
			break;
		case "overhead_backright45_smash_n":	
			TimeTillHitSec = 0.66f;
			break;
		case "jump_smash_backleft45_1s":
			TimeTillHitSec = 1f;
			break;
		case "jump_smash_backleft45_2s":
			TimeTillHitSec = 1.36f;
			break;
		case "jump_smash_backright45_2s":	
			TimeTillHitSec = 1.1666667f;
			break;
		case "side_right_lowhit_1s_n":	
			TimeTillHitSec = 0.625f;
			break;
		case "side_right_lowhit_2s_n":	
			TimeTillHitSec = 0.75f;
			break;
		case "bendsave_right45_midhit_h_1s":	
			TimeTillHitSec = 1.125f;
			break;
		case "bendsave_right45_midhit_h_2s":	
			TimeTillHitSec = 1.625f;
			break;
		case "bendsave_right45_midhit_n_1s":	
			TimeTillHitSec = 1.125f;
			break;
		case "bendsave_right45_midhit_n_2s":	
			TimeTillHitSec = 1.625f;
			break;
		case "side_backright45_midhit_n_2s":	
			TimeTillHitSec = 1f;
			break;
		case "side_right_highhit_n_1s":	
			TimeTillHitSec = 0.75f;
			break;
		case "side_right_highhit_n_2s":	
			TimeTillHitSec = 1f;
			break;
		case "side_right_midhit_n_1s":	
			TimeTillHitSec = 0.54f;
			break;
		case "side_right_midhit_n_2s":	
			TimeTillHitSec = 1.125f;
			break;
		case "bendsave_left45_midhit_high_1s":	
			TimeTillHitSec = 0.875f;
			break;
		case "bendsave_left45_midhit_high_2s":	
			TimeTillHitSec = 1.33f;
			break;
		case "bendsave_left45_midhit_n_1s":	
			TimeTillHitSec = 0.875f;
			break;
		case "bendsave_left45_midhit_n_2s":	
			TimeTillHitSec = 1.33f;
			break;
		case "bendsave_left45_highhit_n_1s":	
			TimeTillHitSec = 0.83f;
			break;
		case "bendsave_left45_highhit_n_2s":	
			TimeTillHitSec = 1.16f;
			break;
		case "bendsave_left45_lowhit_h_n":	
			TimeTillHitSec = 0.458f;
			break;
		case "bendsave_left45_lowhit_h_1s":	
			TimeTillHitSec = 0.9f;
			break;
		case "bendsave_left45_lowhit_h_2s":	
			TimeTillHitSec = 0.95f;
			break;
		case "bendsave_left45_lowhit_n_n":	
			TimeTillHitSec = 0.5f;
			break;
		case "bendsave_left45_lowhit_n_1s":	
			TimeTillHitSec = 0.91f;
			break;
		case "bendsave_left45_lowhit_n_2s":	
			TimeTillHitSec = 0.91f;
			break;
		case "bendsave_front_highhit_n_n":	
			TimeTillHitSec = 0.58f;
			break;
		case "bendsave_front_midhit_high_n":	
			TimeTillHitSec = 0.41f;
			break;
		case "bendsave_front_midhit_high_1s":	
			TimeTillHitSec = 1.04f;
			break;
		case "bendsave_front_midhit_high_2s":	
			TimeTillHitSec = 1.33f;
			break;
		case "bendsave_front_midhit_n_1s":	
			TimeTillHitSec = 1.04f;
			break;
		case "bendsave_front_midhit_n_2s":	
			TimeTillHitSec = 1.33f;
			break;
		case "bendsave_front_lowhit_high_n":	
			TimeTillHitSec = 0.625f;
			break;
		case "bendsave_front_lowhit_high_1s":	
			TimeTillHitSec = 1.16f;
			break;
		case "bendsave_front_lowhit_high_2s":	
			TimeTillHitSec = 1.375f;
			break;
		case "bendsave_front_lowhit_n_1s":	
			TimeTillHitSec = 1.125f;
			break;
		case "bendsave_front_lowhit_n_2s":	
			TimeTillHitSec = 1.375f;
			break;
		case "bendsave_right45_highhit_n_1s":	
			TimeTillHitSec = 1.125f;
			break;
		case "bendsave_right45_highhit_n_2s":	
			TimeTillHitSec = 1.583f;
			break;
		case "bendsave_right45_lowhit_high_n":	
			TimeTillHitSec = 0.5f;
			break;
		case "bendsave_right45_lowhit_high_1s":	
			TimeTillHitSec = 0.958f;
			break;
		case "bendsave_right45_lowhit_high_2s":	
			TimeTillHitSec = 1.25f;
			break;
		case "bendsave_right45_lowhit_n_n":	
			TimeTillHitSec = 0.5f;
			break;
		case "bendsave_right45_lowhit_n_1s":	
			TimeTillHitSec = 1.04f;
			break;
		case "bendsave_right45_lowhit_n_2s":	
			TimeTillHitSec = 1.33f;
			break;
		case "side_backright45_highhit_n_n":	
			TimeTillHitSec = 0.5f;
			break;
		case "side_backright45_highhit_n_1s":	
			TimeTillHitSec = 0.91f;
			break;
		case "side_backright45_highhit_n_2s":	
			TimeTillHitSec = 1f;
			break;
		case "side_backright45_lowhit_n_1s":	
			TimeTillHitSec = 0.91f;
			break;
		case "side_backright45_lowhit_n_2s":	
			TimeTillHitSec = 1f;
			break;
		case "overhead_back_clear_1s":	
			TimeTillHitSec = 0.83f;
			break;
		case "overhead_back_clear_2s":	
			TimeTillHitSec = 1.29f;
			break;
		case "overhead_left90_clear_leftleg":	
			TimeTillHitSec = 0.625f;
			break;
		case "overhead_left90_clear_1s":	
			TimeTillHitSec = 0.79f;
			break;
		case "overhead_left90_clear_2s":	
			TimeTillHitSec = 1.2f;
			break;
		case "overhead_right90_clear_n":	
			TimeTillHitSec = 0.66f;
			break;
		case "overhead_right90_clear_1s":	
			TimeTillHitSec = 0.79f;
			break;
		case "overhead_right90_clear_2s":	
			TimeTillHitSec = 1.375f;
			break;
		case "backhand_left_highshot_2step":	
			TimeTillHitSec = 1.2f;
			break;
		case "backhand_left_midshot_2step":	
			TimeTillHitSec = 1.2f;
			break;
		case "backhand_left_lowshot_2step":	
			TimeTillHitSec = 1.2f;	
			break;
		case "overhead_left90_smash_n":	
			TimeTillHitSec = 0.58f;
			break;
		case "overhead_left90_smash_1s":	
			TimeTillHitSec = 1.2f;
			break;
		case "overhead_left90_smash_2s":	
			TimeTillHitSec = 1.33f;
			break;
		case "overhead_backleft45_smash_1s":	
			TimeTillHitSec = 1f;
			break;
		case "overhead_backleft45_smash_2s":	
			TimeTillHitSec = 1.125f;
			break;
		case "overhead_back_smash_1s":	
			TimeTillHitSec = 0.7f;
			break;
		case "overhead_back_smash_2s":	
			TimeTillHitSec = 1.04f;
			break;
		case "overhead_right90_smash_n":	
			TimeTillHitSec = 0.54f;
			break;
		case "overhead_right90_smash_1s":	
			TimeTillHitSec = 1.25f;
			break;
		case "overhead_right90_smash_2s":	
			TimeTillHitSec = 1.41f;
			break;
		case "overhead_backright45_smash_1s":	
			TimeTillHitSec = 1.25f;
			break;
		case "overhead_backright45_smash_2s":	
			TimeTillHitSec = 1.29f;
			break;
		case "net_smash_forehand_fl45_n":	
			TimeTillHitSec = 0.7f;
			break;
		case "net_smash_forehand_fl45_1s":	
			TimeTillHitSec = 0.79f;
			break;
		case "net_smash_forehand_fl45_2s":	
			TimeTillHitSec = 1.2f;
			break;
		case "net_smash_forehand_front_n":	
			TimeTillHitSec = 0.41f;
			break;
		case "net_smash_forehand_front_1s":	
			TimeTillHitSec = 0.75f;
			break;
		case "net_smash_forehand_front_2s":	
			TimeTillHitSec = 0.95f;
			break;
		case "net_smash_forehand_fr45_n":	
			TimeTillHitSec = 0.58f;
			break;
		case "net_smash_forehand_fr45_1s":	
			TimeTillHitSec = 0.75f;
			break;
		case "net_smash_forehand_fr45_2s":	
			TimeTillHitSec = 1.2f;
			break;
		case "backhand_bl45_highshot_1step":	
			TimeTillHitSec = 0.95f;
			break;
		case "backhand_bl45_midshot_1step":	
			TimeTillHitSec = 0.95f;
			break;
		case "backhand_bl45_lowshot_1step":	
			TimeTillHitSec = 0.95f;	
			break;
		case "counter_crossleft_lowhit":	
			TimeTillHitSec = 0.16f;
			break;
		case "counter_right_lowhit_hook":	
			TimeTillHitSec = 0.29f;
			break;
		case "overhead_back_smash_n":	
			TimeTillHitSec = 0.66f;
			break;
		case "forehand_clock_method_shots_1":	
			TimeTillHitSec = 0.41f;
			break;
		case "forehand_clock_method_shots_2":	
			TimeTillHitSec = 0.45f;
			break;
		case "forehand_clock_method_shots_3":
			TimeTillHitSec = 0.45f;
			break;
		case "forehand_clock_method_shots_4":
			TimeTillHitSec = 0.41f;
			break;
		case "forehand_clock_method_shots_5":	
			TimeTillHitSec = 0.41f;
			break;
		case "backhand_clock_method_shots_6":	
			TimeTillHitSec = 0.41f;
			break;
		case "backhand_clock_method_shots_7":	
			TimeTillHitSec = 0.375f;
			break;
		case "backhand_clock_method_shots_8":	
			TimeTillHitSec = 0.375f;
			break;
		case "backhand_clock_method_shots_9":	
			TimeTillHitSec = 0.375f;
			break;
		case "backhand_clock_method_shots_10":
			TimeTillHitSec = 0.375f;
			break;
		case "backhand_clock_method_shots_11":
			TimeTillHitSec = 0.375f;
			break;	
		case "backhand_clock_method_shots_mid":	
			TimeTillHitSec = 0.458f;
			break;
		// The fail clips store 0 just like unknown names. Scaling by speed below leaves 0
		// unchanged, so callers get no lead time for these clips.
		case "fail_bendsave_left90":	
			TimeTillHitSec = 0f;
			break;
		case "fail_bendsave_left45":	
			TimeTillHitSec = 0f;
			break;
		case "fail_bendsave_center":	
			TimeTillHitSec = 0f;
			break;
		case "fail_bendsave_right45":	
			TimeTillHitSec = 0f;
			break;
		case "fail_bendsave_right90":	
			TimeTillHitSec = 0f;
			break;
		// A misspelt or renamed clip lands here silently and reports a zero wait, which looks the
		// same as a clip that hits at once.
		default:
			TimeTillHitSec = 0f;
			break;
			
		}

		// Turns the table time into real playback time at the animator's current speed. At speed 2
		// an entry of 0.8 s becomes 0.4 s, and at speed 0.5 it becomes 1.6 s. The speed is read at
		// the moment of the call, so a speed change made afterwards is not reflected in the time
		// already returned.
		float time = TimeTillHitSec * (1 / charAnimator.anim.speed);
		return time;
	}

	/// <summary>
	/// Turns a clip offset around for the character at thisTransform. On the negative-z half it is
	/// returned as it is. On the positive half, including z exactly 0, x and z are negated and the
	/// height is kept. Example: (-1.431402, 2.354078, -0.09616655) for a player at z 6 becomes
	/// (1.431402, 2.354078, 0.09616655).
	/// </summary>
	public Vector3 ConvertPositionOffset(Vector3 position , Transform thisTransform){
		if (thisTransform.position.z >= 0) {
			// Negating x and z together is a 180-degree turn about the vertical axis, not a
			// mirror. So an offset on the left of a player facing +z ends up on the left of a
			// player facing -z as well.
			position.x = -position.x;
			position.z = -position.z;
		}
		// position arrives as a copy of the caller's struct, so only the returned value carries
		// the change.
		return position;
	}
	
	/// <summary>
	/// Sorts a bearing from CaptureDirection into eight 45-degree sectors centred on 0, 45, 90 and
	/// so on, using the codes in the comment below. 0 is front, 90 is right and 270 is left.
	/// </summary>
	public int getBallvsPlayerPosition (float angle){
		
		// 1 = l
		// 2 = fl
		// 3 = f
		// 4 = fr
		// 5 = r
		// 6 = br
		// 7 = b
		// 8 = bl
		
		int type = 0;
		
		// Each lower bound is inclusive and each upper bound exclusive, so a value on a boundary
		// goes to the sector that follows it: 22.5 gives 4 and 67.5 gives 5. Front is the only
		// sector that spans 0, so it is tested with an or, and 350 and 10 both give 3. That test
		// also catches anything below 0 or at 360 and above, so every real number finds a sector
		// and only NaN leaves type at 0.
		if ((angle >= 247.5f && angle < 292.5f))
			type = 1;
		else if ((angle >= 292.5f && angle < 337.5f))
			type = 2;
		else if ((angle >= 337.5f || angle < 22.5f))
			type = 3;
		else if ((angle >= 22.5f && angle < 67.5f))
			type = 4;
		else if ((angle >= 67.5f && angle < 112.5f))
			type = 5;
		else if ((angle >= 112.5f && angle < 157.5f))
			type = 6;
		else if ((angle >= 157.5f && angle < 202.5f))
			type = 7;
		else if ((angle >= 202.5f && angle < 247.5f))
			type = 8;
		
		// Example: CaptureDirection from (0,0,-5) to (1,0,-4) gives 45, which returns 4. A target
		// straight toward +x from the same player gives 90, which returns 5.
		return type;
	}
	
	/// <summary>
	/// Gets the hit animation type.
	/// </summary>
	/// <returns>The hit animation type.</returns>
	/// <param name="animationClipName">Animation clip name.</param>
	public int GetHitAnimationType(string animationClipName){
		
		// 0 is the result for any name not in the table, and no listed clip uses it.
		int type = 0;
		
		// Same exact, case-sensitive keys as the other two tables. The regular shots get ids from
		// 1 to 156, and the numbers are not contiguous. The ids are unrelated to the order of
		// cases in GetBallPositionOffset or GetHitBallTime.
		switch (animationClipName) {
		case "jump_smash_center":	
			type = 1;
			break;
		case "backhand_left_highshot_1step":
			type = 2;
			break;
		case "backhand_left_lowshot_1step":
			type = 3;
			break;
		case "backhand_left_midshot_1step":
			type = 4;
			break;
		case "bendsave_left45_midhit_n_n":	
			type = 6;
			break;
		case "bendsave_right45_midhit_n_n":	
			type = 7;
			break;
		case "bendsave_front_lowhit_n_n":	
			type = 8;
			break;
		case "bendsave_front_midhit_n_n":	
			type = 9;
			break;
		case "bendsave_left45_midhit_high_n":	
			type = 10;
			break;
		case "bendsave_right45_midhit_high_n":	
			type = 11;
			break;
		case "counter_front_midhit02_high":	
			type = 12;
			break;
		case "counter_front_midhit02_normal":	
			type = 13;
			break;
		case "jump_smash_backright45_1s":	
			type = 14;
			break;
		case "bendsave_left45_highhit_n_n":	
			type = 15;
			break;
		case "bendsave_right45_highhit_n_n":	
			type = 16;
			break;
		case "rushsave_back_1s":	
			type = 19;
			break;
		case "rushsave_back_2s":	
			type = 20;
			break;
		case "overhead_back_clear_highhit":	
			type = 21;
			break;
		case "overhead_backright45_clear":	
			type = 22;
			break;
		case "overhead_back_clear_lowhit":	
			type = 23;
			break;
		case "counter_default_01":	
			type = 24;
			break;
		case "side_left_highhit_n":	
			type = 25;
			break;
		case "side_left_midhit_n":	
			type = 26;
			break;
		case "side_left_lowhit_n":	
			type = 27;
			break;	
		case "side_right_highhit_normal":	
			type = 28;
			break;	
		case "side_right_midhit_n":	
			type = 29;
			break;	
		case "side_right_lowhit_n":	
			type = 30;
			break;	
		case "side_backright45_midhit_n_n":	
			type = 31;
			break;
		case "side_backright45_lowhit_n_n":	
			type = 32;
			break;
		case "side_backright45_midhit_n_1s":	
			type = 33;
			break;
		case "counter_default_02":	
			type = 34;
			break;
		case "counter_default_03":	
			type = 35;
			break;
		case "jump_smash_back_1s":	
			type = 36;
			break;
		case "jump_smash_back_2s":	
			type = 37;
			break;
		case "rushsave_backright45_1s":	
			type = 39;
			break;
		case "overhead_backright45_clear_1s":	
			type = 41;
			break;
		case "overhead_backleft45_clear_1s":	
			type = 42;
			break;
		case "overhead_backleft45_clear_2s":	
			type = 43;
			break;
		case "overhead_backright45_clear_2s":	
			type = 44;
			break;
		case "bendsave_front_highhit_n_1":	
			type = 45;
			break;
		case "bendsave_front_highhit_n_2":	
			type = 46;
			break;
		case "overhead_backleft45_clear":	
			type = 47;
			break;
		case "rushsave_backleft45_1s":	
			type = 48;
			break;
		case "rushsave_backleft45_2s":	
			type = 49;
			break;
		case "rushsave_backright45_2s":	
			type = 50;
			break;
		case "flappingsave_left90":	
			type = 51;
			break;
		case "flappingsave_right90":	
			type = 52;
			break;
		case "flappingsave_n_left":	
			type = 53;
			break;
		case "flappingsave_n_right":	
			type = 54;
			break;
		case "overhead_backleft45_smash_n":	
			type = 55;
			break;
		case "overhead_backright45_smash_n":	
			type = 56;
			break;
		case "jump_smash_backleft45_1s":
			type = 57;
			break;
		case "jump_smash_backleft45_2s":
			type = 58;
			break;
		case "jump_smash_backright45_2s":	
			type = 59;
			break;
		case "side_right_lowhit_1s_n":	
			type = 60;
			break;
		case "side_right_lowhit_2s_n":	
			type = 61;
			break;
		case "bendsave_right45_midhit_h_1s":	
			type = 62;
			break;
		case "bendsave_right45_midhit_h_2s":	
			type = 63;
			break;
		case "bendsave_right45_midhit_n_1s":	
			type = 64;
			break;
		case "bendsave_right45_midhit_n_2s":	
			type = 65;
			break;
		case "side_backright45_midhit_n_2s":	
			type = 66;
			break;
		case "side_right_highhit_n_1s":	
			type = 67;
			break;
		case "side_right_highhit_n_2s":	
			type = 68;
			break;
		case "side_right_midhit_n_1s":	
			type = 69;
			break;
		case "side_right_midhit_n_2s":	
			type = 70;
			break;
		case "bendsave_left45_midhit_high_1s":	
			type = 71;
			break;
		case "bendsave_left45_midhit_high_2s":	
			type = 72;
			break;
		case "bendsave_left45_midhit_n_1s":	
			type = 73;
			break;
		case "bendsave_left45_midhit_n_2s":	
			type = 74;
			break;
		case "bendsave_left45_highhit_n_1s":	
			type = 75;
			break;
		case "bendsave_left45_highhit_n_2s":	
			type = 76;
			break;
		case "bendsave_left45_lowhit_h_n":	
			type = 77;
			break;
		case "bendsave_left45_lowhit_h_1s":	
			type = 78;
			break;
		case "bendsave_left45_lowhit_h_2s":	
			type = 79;
			break;
		case "bendsave_left45_lowhit_n_n":	
			type = 80;
			break;
		case "bendsave_left45_lowhit_n_1s":	
			type = 81;
			break;
		case "bendsave_left45_lowhit_n_2s":	
			type = 82;
			break;
		case "bendsave_front_highhit_n_n":	
			type = 83;
			break;
		case "bendsave_front_midhit_high_n":	
			type = 84;
			break;
		case "bendsave_front_midhit_high_1s":	
			type = 85;
			break;
		case "bendsave_front_midhit_high_2s":	
			type = 86;
			break;
		case "bendsave_front_midhit_n_1s":	
			type = 87;
			break;
		case "bendsave_front_midhit_n_2s":	
			type = 88;
			break;
		case "bendsave_front_lowhit_high_n":	
			type = 89;
			break;
		case "bendsave_front_lowhit_high_1s":	
			type = 90;
			break;
		case "bendsave_front_lowhit_high_2s":	
			type = 91;
			break;
		case "bendsave_front_lowhit_n_1s":	
			type = 92;
			break;
		case "bendsave_front_lowhit_n_2s":	
			type = 93;
			break;
		case "bendsave_right45_highhit_n_1s":	
			type = 94;
			break;
		case "bendsave_right45_highhit_n_2s":	
			type = 95;
			break;
		case "bendsave_right45_lowhit_high_n":	
			type = 96;
			break;
		case "bendsave_right45_lowhit_high_1s":	
			type = 97;
			break;
		case "bendsave_right45_lowhit_high_2s":	
			type = 98;
			break;
		case "bendsave_right45_lowhit_n_n":	
			type = 99;
			break;
		case "bendsave_right45_lowhit_n_1s":	
			type = 100;
			break;
		case "bendsave_right45_lowhit_n_2s":	
			type = 101;
			break;
		case "side_backright45_highhit_n_n":	
			type = 102;
			break;
		case "side_backright45_highhit_n_1s":	
			type = 103;
			break;
		case "side_backright45_highhit_n_2s":	
			type = 104;
			break;
		case "side_backright45_lowhit_n_1s":	
			type = 105;
			break;
		case "side_backright45_lowhit_n_2s":	
			type = 106;
			break;
		case "overhead_back_clear_1s":	
			type = 107;
			break;
		case "overhead_back_clear_2s":	
			type = 108;
			break;
		case "overhead_left90_clear_leftleg":	
			type = 109;
			break;
		case "overhead_left90_clear_1s":	
			type = 110;
			break;
		case "overhead_left90_clear_2s":	
			type = 111;
			break;
		case "overhead_right90_clear_n":	
			type = 112;
			break;
		case "overhead_right90_clear_1s":	
			type = 113;
			break;
		case "overhead_right90_clear_2s":	
			type = 114;
			break;
		case "backhand_left_highshot_2step":	
			type = 115;
			break;
		case "backhand_left_midshot_2step":	
			type = 116;
			break;
		case "backhand_left_lowshot_2step":	
			type = 117;	
			break;
		case "overhead_left90_smash_n":	
			type = 118;
			break;
		case "overhead_left90_smash_1s":	
			type = 119;
			break;
		case "overhead_left90_smash_2s":	
			type = 120;
			break;
		case "overhead_backleft45_smash_1s":	
			type = 121;
			break;
		case "overhead_backleft45_smash_2s":	
			type = 122;
			break;
		case "overhead_back_smash_1s":	
			type = 123;
			break;
		case "overhead_back_smash_2s":	
			type = 124;
			break;
		case "overhead_right90_smash_n":	
			type = 125;
			break;
		case "overhead_right90_smash_1s":	
			type = 126;
			break;
		case "overhead_right90_smash_2s":	
			type = 127;
			break;
		case "overhead_backright45_smash_1s":	
			type = 128;
			break;
		case "overhead_backright45_smash_2s":	
			type = 129;
			break;
		case "net_smash_forehand_fl45_n":	
			type = 130;
			break;
		case "net_smash_forehand_fl45_1s":	
			type = 131;
			break;
		case "net_smash_forehand_fl45_2s":	
			type = 132;
			break;
		case "net_smash_forehand_front_n":	
			type = 133;
			break;
		case "net_smash_forehand_front_1s":	
			type = 134;
			break;
		case "net_smash_forehand_front_2s":	
			type = 135;
			break;
		case "net_smash_forehand_fr45_n":	
			type = 136;
			break;
		case "net_smash_forehand_fr45_1s":	
			type = 137;
			break;
		case "net_smash_forehand_fr45_2s":	
			type = 138;
			break;
		case "backhand_bl45_highshot_1step":	
			type = 139;
			break;
		case "backhand_bl45_midshot_1step":	
			type = 140;
			break;
		case "backhand_bl45_lowshot_1step":	
			type = 141;	
			break;
		case "counter_crossleft_lowhit":	
			type = 142;
			break;
		case "counter_right_lowhit_hook":	
			type = 143;
			break;
		case "overhead_back_smash_n":	
			type = 144;
			break;
		case "forehand_clock_method_shots_1":	
			type = 145;
			break;
		case "forehand_clock_method_shots_2":	
			type = 146;
			break;
		case "forehand_clock_method_shots_3":
			type = 147;
			break;
		case "forehand_clock_method_shots_4":
			type = 148;
			break;
		case "forehand_clock_method_shots_5":	
			type = 149;
			break;
		case "backhand_clock_method_shots_6":	
			type = 150;
			break;
		case "backhand_clock_method_shots_7":	
			type = 151;
			break;
		case "backhand_clock_method_shots_8":	
			type = 152;
			break;
		case "backhand_clock_method_shots_9":	
			type = 153;
			break;
		case "backhand_clock_method_shots_10":
			type = 154;
			break;
		case "backhand_clock_method_shots_11":
			type = 155;
			break;	
		case "backhand_clock_method_shots_mid":	
			type = 156;
			break;
		// The fail clips take ids 201 to 205, clear of the range used by the regular shots, so a
		// caller can tell them apart by comparing the id against 200. Their offset and time
		// entries are zero.
		case "fail_bendsave_left90":	
			type = 201;
			break;
		case "fail_bendsave_left45":	
			type = 202;
			break;
		case "fail_bendsave_center":	
			type = 203;
			break;
		case "fail_bendsave_right45":	
			type = 204;
			break;
		case "fail_bendsave_right90":	
			type = 205;
			break;
		// Unknown names, including null, end here.
		default:
			type = 0;
			break;
			
		}
		// Only an integer id comes back; the ball offset and the timing for the clip come from the
		// other two tables.
		return type;
	}
	
	/// <summary>
	/// Saves the current time.
	/// </summary>
	public void CaptureLaunchTime(){
		// Time.time is the scaled game time in seconds since play began. Each call overwrites the
		// previous value, and no method in this class reads inputDelayTime back.
		inputDelayTime = Time.time;
	}
}
