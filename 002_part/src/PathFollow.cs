using UnityEngine;

/// <summary>
/// Marks a platform that moves along a path.
/// </summary>
public class PathFollow : MonoBehaviour
{
}
