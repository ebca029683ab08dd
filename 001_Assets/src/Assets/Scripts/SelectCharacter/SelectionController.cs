using UnityEngine;

public class SelectionController : MonoBehaviour
{
}
