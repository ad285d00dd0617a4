/*
 * Points its Canvas at the main camera once in Start and then disables itself.
 */
using UnityEngine;

public class SetCanvasCamera : MonoBehaviour
{
   void Start()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
        enabled = false;
    }
}
