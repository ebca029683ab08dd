using UnityEngine;

public class MouseFollower : MonoBehaviour
{
}
