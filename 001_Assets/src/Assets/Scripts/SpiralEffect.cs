using UnityEngine;

public class SpiralEffect : MonoBehaviour
{
}
