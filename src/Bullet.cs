/*
 * Moves forward at speed and deactivates after 2 seconds; disabling cancels the timer, so each
 * pooled reuse starts it again.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	
	public float speed;	
	void OnEnable()
	{
		Invoke("Destroy", 2);	
	}
	
	void Update () 
	{
		transform.position += transform.forward * speed * Time.deltaTime;
	}
	
	void Destroy()
	{
		gameObject.SetActive(false);
	}
	void OnDisable()
	{
		CancelInvoke("Destroy");		
	}
}
