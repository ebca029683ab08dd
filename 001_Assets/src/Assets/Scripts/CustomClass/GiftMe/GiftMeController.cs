using UnityEngine;

public class GiftMeController : MonoBehaviour {

}
