using UnityEngine;

public class Indication : MonoBehaviour
{
}
