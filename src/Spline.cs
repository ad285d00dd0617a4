using UnityEngine;

/// <summary>
/// One path of the scene, listed in PathScript.Interfaces.
/// </summary>
public class Spline : MonoBehaviour
{
}
