/*
 * Fires pooled bullets. Start instantiates bulletCount inactive bullets parented at bulletPos,
 * then after 1 second activates one every 0.1 seconds and triggers the Shot animation once. Each
 * shot reuses the first inactive bullet; if all are active, that tick fires nothing.
 */
using UnityEngine;
using System.Collections.Generic;
	public class BulletPool : MonoBehaviour
	{
	    
	    public GameObject bulletPrefab;
	    public Transform bulletPos;
	    public int bulletCount;
	    private List<GameObject> pool;
	    private Animator _animator;
	
	    void Start()
	    {
	        _animator = GetComponent<Animator>();
	        CreatePool();
	        InvokeRepeating("Shot", 1, 0.1f);
	        Invoke("ShotAnimation", 1);
	    }
	
	    void Shot()
	    {
	        for (int i = 0; i < pool.Count; i++)
	        {
	            if (!(pool[i].activeInHierarchy))
	            {
	                // Bullet moves in world space while it stays parented, so resetting the local
	                // pose returns it to bulletPos.
	                pool[i].transform.localPosition = Vector3.zero;
	                pool[i].transform.localRotation = Quaternion.identity;
	                pool[i].SetActive(true);
	                break;
	            }
	        }
	    }
	
	    private void CreatePool()
	    {
	        pool = new List<GameObject>();
	        for (int i = 0; i < bulletCount; i++)
	        {
	            GameObject bullet = (GameObject)Instantiate(bulletPrefab);
	            bullet.SetActive(false);
	            bullet.transform.parent = bulletPos;
	            bullet.transform.localPosition = Vector3.zero;
	            bullet.transform.localRotation = Quaternion.identity;
	            pool.Add(bullet);
	        }
	    }
	    
	    void ShotAnimation()
	    {
	        _animator.SetTrigger("Shot");
	    }
}
