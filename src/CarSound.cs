using UnityEngine;

/// <summary>
/// The car's sound; PlayerCar enables it only while sounds are on.
/// </summary>
public class CarSound : MonoBehaviour
{
}
