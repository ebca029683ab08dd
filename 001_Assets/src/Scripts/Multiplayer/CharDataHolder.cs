using UnityEngine;

public class CharDataHolder : MonoBehaviour
{
}
