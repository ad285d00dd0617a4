using UnityEngine;

/// <summary>
/// A car model shown in the garage, with the stats its bars show (each 0..1) and its gun's name.
/// </summary>
public class ViewCar : MonoBehaviour
{
    public float acceleration;
    public float topSpeed;
    public float handling;
    public float armor;
    public string gunName;
}
