using UnityEngine;

public class SnapToGrid
{
}
