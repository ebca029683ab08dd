using UnityEngine;

public class PlayerAvatarController : MonoBehaviour
{
}
