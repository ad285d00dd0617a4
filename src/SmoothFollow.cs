/*
 * A chase camera. It stays distance behind the target's heading and height above it, easing
 * heading and height by their damping rates while the rest of the position follows at once. With
 * rotate off it looks at the target at its own height, which keeps the view level.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public GameObject arrow;
    public Transform target;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;
    public bool rotate;
    public static SmoothFollow Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        target = PlayerCar.Instance.transform;
    }

    void LateUpdate()
    {
        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // The lerp factor is damping times deltaTime. At 60 fps with rotationDamping 3, the camera
        // closes 5 percent of the heading gap each frame.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping*Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0f, currentRotationAngle, 0);
        transform.position = target.position;
        transform.position -= currentRotation * Vector3.forward * distance;
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        if (rotate)
            transform.LookAt(target);
        else
            transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
    }

    /// <summary>
    /// Applies a camera preset for distance, height and far clip plane.
    /// </summary>
    public void Set(CamDetails details)
    {
        distance = details.distance;
        height = details.height;
        camera.farClipPlane = details.farClipPlane;
    }
}
