using UnityEngine;

public class TyperAnimationManager : MonoBehaviour
{
}
