/*
 * On any trigger contact, spawns explosion at the other object and deactivates that object.
 */
using UnityEngine;

public class BulletCollision : MonoBehaviour {
	
	public GameObject explosion;

	void OnTriggerEnter(Collider col)
	{
		Instantiate(explosion, col.transform.position, Quaternion.identity);
		col.gameObject.SetActive(false);
	}
}
