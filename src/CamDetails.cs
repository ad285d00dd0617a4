/// <summary>
/// Follow camera settings: how far behind and how high above the target it stays, and how far it sees.
/// </summary>
[System.Serializable]
public class CamDetails
{
    public float distance;
    public float height;
    public float farClipPlane;
}
