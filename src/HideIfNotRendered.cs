/*
 * While this renderer is off screen for every camera, the parent car's driving and AI scripts are
 * switched off and its rigidbody is made kinematic; all three are switched back when it becomes
 * visible again.
 */
using UnityEngine;

public class HideIfNotRendered : MonoBehaviour
{
    private CarControl _carControl;
    private AiControl _aiControl;

    void Awake()
    {
        _carControl = transform.parent.gameObject.GetComponent<CarControl>();
        _aiControl = transform.parent.gameObject.GetComponent<AiControl>();
    }

    void OnBecameVisible()
    {
        _carControl.enabled = true;
        _aiControl.enabled = true;
        _aiControl._rigidBody.isKinematic = false;
    }

    void OnBecameInvisible()
    {
        _carControl.enabled = false;
        _aiControl.enabled = false;
        _aiControl._rigidBody.isKinematic = true;
    }
}
