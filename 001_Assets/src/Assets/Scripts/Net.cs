using UnityEngine;

// The net across the court: the ball measures its flight from it.
public class Net : MonoBehaviour
{
}
