/*
 * Scales the object uniformly toward a width of XMaxSize percent of the screen width, measured
 * with PreviewScreenUtil.getObjectBounds. It runs once in Awake and also every physics step unless
 * calulateStartOnly is set; scaleDownOnly leaves narrower objects unchanged.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour {	
	public bool scaleDownOnly, calulateStartOnly;
	
	public float XMaxSize = 10.0f;
	
	// Use this for initialization
	void Awake () {	
		Calculate();
	}
	
	void FixedUpdate () {
		if (calulateStartOnly)
			return;
		
		Calculate();
	}

	
	public void Calculate()
	{
		
		Rect r = PreviewScreenUtil.getObjectBounds(gameObject);
		
		// For example, XMaxSize 10 on an 800-pixel-wide screen gives 80, so a measured width of
		// 160 halves the scale.
		float maxSize = Screen.width / 100f * XMaxSize;
		
		if (r.width < maxSize && scaleDownOnly)
			return;
		
		float aspect = maxSize / r.width;
		
		transform.localScale *= aspect;
		
	}
	
}
