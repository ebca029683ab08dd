using UnityEngine;

public class Fading : MonoBehaviour
{
}
