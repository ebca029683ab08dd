/*
 * Drives the linesman signal animations on a badminton court. InitLinemanAnimator finds ten
 * linesman objects by name, caches their Animator components in a fixed order and gives each the
 * same animator controller from Resources. Each Play_* method fires an in or out trigger on one
 * cached Animator by index. InitLinemanAnimation uses the hitter's side and the ball's landing
 * point to choose at most one linesman, then fires that linesman's trigger. InitLinemanAnimator
 * must run first, because every other method indexes into the list it fills.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayerTags;

public class LinemanController : MonoBehaviour {

	/// <summary>
	/// The order of the Add calls in InitLinemanAnimator fixes the indices: 0 to 4 are the player
	/// side (L, R, C, CL, CR) and 5 to 9 are the foe side in the same order. The Play_* methods
	/// rely on these indices.
	/// </summary>
	private List<Animator> linemanList = new List <Animator>();

	/// <summary>
	/// Trigger parameter names that the LinemanAnimator controller must define.
	/// </summary>
	private readonly string inSign = "InSign";
	private readonly string outSign = "OutSign";

	/// <summary>
	/// Landing-point thresholds in world units. A call is made only when the absolute x is above
	/// 2.0 or the absolute z is above 4.5.
	/// </summary>
	private float xFieldBound = 2.0f;
	private float zFieldBound = 4.5f;

	/// <summary>
	/// A GameObject.Find that returns null makes the GetComponent call on it throw, so all ten
	/// objects must exist in the scene. A second call appends ten more entries, but indices 0 to 9
	/// still point to the first ten.
	/// </summary>
	public void InitLinemanAnimator() {

		linemanList.Add(GameObject.Find ("linesman_L_player").GetComponent<Animator>());
		linemanList.Add(GameObject.Find ("linesman_R_player").GetComponent<Animator>());
		linemanList.Add(GameObject.Find ("linesman_C_player").GetComponent<Animator>());
		linemanList.Add(GameObject.Find ("linesman_CL_player").GetComponent<Animator>());
		linemanList.Add(GameObject.Find ("linesman_CR_player").GetComponent<Animator>());
		linemanList.Add(GameObject.Find ("linesman_L_foe").GetComponent<Animator>());
		linemanList.Add(GameObject.Find ("linesman_R_foe").GetComponent<Animator>());
		linemanList.Add(GameObject.Find ("linesman_C_foe").GetComponent<Animator>());
		linemanList.Add(GameObject.Find ("linesman_CL_foe").GetComponent<Animator>());
		linemanList.Add(GameObject.Find ("linesman_CR_foe").GetComponent<Animator>());

		foreach(Animator a in linemanList) {
			// Resources.Load runs once per linesman, so ten loads happen here, all using the same
			// path.
			a.runtimeAnimatorController = Resources.Load ("Animator/Characters/LinemanAnimator", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
		}
	}

	/// <summary>
	/// Before InitLinemanAnimator has run the list is empty, and this index throws
	/// ArgumentOutOfRangeException. The same holds for every Play_* method.
	/// </summary>
	public void Play_L_Player_In() {
		linemanList [0].SetTrigger (inSign);
	}

	public void Play_L_Player_Out() {
		linemanList [0].SetTrigger (outSign);
	}

	public void Play_R_Player_In() {
		linemanList [1].SetTrigger (inSign);
	}

	public void Play_R_Player_Out() {
		linemanList [1].SetTrigger (outSign);
	}

	public void Play_C_Player_In() {
		linemanList [2].SetTrigger (inSign);
	}

	public void Play_C_Player_Out() {
		linemanList [2].SetTrigger (outSign);
	}

	public void Play_CL_Player_In() {
		linemanList [3].SetTrigger (inSign);
	}
		
	public void Play_CL_Player_Out() {
		linemanList [3].SetTrigger (outSign);
	}

	public void Play_CR_Player_In() {
		linemanList [4].SetTrigger (inSign);
	}
		
	public void Play_CR_Player_Out() {
		linemanList [4].SetTrigger (outSign);
	}

	public void Play_L_Foe_In() {
		linemanList [5].SetTrigger (inSign);
	}

	public void Play_L_Foe_Out() {
		linemanList [5].SetTrigger (outSign);
	}


	public void Play_R_Foe_In() {
		linemanList [6].SetTrigger (inSign);
	}

	public void Play_R_Foe_Out() {
		linemanList [6].SetTrigger (outSign);
	}

	public void Play_C_Foe_In() {
		linemanList [7].SetTrigger (inSign);
	}

	public void Play_C_Foe_Out() {
		linemanList [7].SetTrigger (outSign);
	}

	public void Play_CL_Foe_In() {
		linemanList [8].SetTrigger (inSign);
	}

	public void Play_CL_Foe_Out() {
		linemanList [8].SetTrigger (outSign);
	}

	public void Play_CR_Foe_In() {
		linemanList [9].SetTrigger (inSign);
	}

	public void Play_CR_Foe_Out() {
		linemanList [9].SetTrigger (outSign);
	}

	void Update() {
	}

	/// <summary>
	/// Picks the side linesman when the ball lands wide in x and the centre linesman when it lands
	/// deep in z. The x test wins when both apply, and if neither applies no trigger fires. For
	/// example, a PLAYER hit landing at (3, 0, 1) with _inField true plays CR_Player_In. A landing
	/// at (1, 0, -5) plays C_Player_In, since 5 &gt; 4.5. A landing at (1, 0, 2) plays nothing.
	/// </summary>
	public void InitLinemanAnimation(PlayerType _hitter, Vector3 _ballDropPos, bool _inField) {
		float x, z;

		x = _ballDropPos.x;
		// Only z is made absolute, so the depth check does not depend on which end of the court
		// the ball lands.
		z = Mathf.Abs (_ballDropPos.z);

		// Both PLAYER and COPLAYER count as the player side. Every other PlayerType takes the foe
		// branch.
		if (_hitter == PlayerType.PLAYER || _hitter == PlayerType.COPLAYER) {
			if (Mathf.Abs (x) > xFieldBound) {
				if (x >= 0) {
					if (_inField) {
						Play_CR_Player_In ();
					} else {
						Play_CR_Player_Out ();
					}
				} else {
					if (_inField) {
						Play_CL_Player_In ();
					} else {
						Play_CL_Player_Out ();
					}
				}
			} else if (z > zFieldBound) {
				if (_inField) {
					Play_C_Player_In ();
				} else {
					Play_C_Player_Out ();
				}
			}
		} else {
			// On the foe side the sign of x maps the other way round: positive x selects CL and
			// negative x selects CR. For example, x = 3 plays a CL_Foe trigger.
			if (Mathf.Abs (x) > xFieldBound) {
				if (x >= 0) {
					if (_inField) {
						Play_CL_Foe_In ();
					} else {
						Play_CL_Foe_Out ();
					}
				} else {
					if (_inField) {
						Play_CR_Foe_In ();
					} else {
						Play_CR_Foe_Out ();
					}
				}
			} else if (z > zFieldBound) {
				if (_inField) {
					Play_C_Foe_In ();
				} else {
					Play_C_Foe_Out ();
				}
			}
		}
	}
}
