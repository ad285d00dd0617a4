// Stand-in for the screen-bounds helper that XScaleModifayer calls (not part of this project).
using System;
using UnityEngine;

public static class PreviewScreenUtil
{
	// The screen rectangle, in pixels, that the object's scaled unit box covers through Camera.main.
	public static Rect getObjectBounds(GameObject go)
	{
		Vector3 half = go.transform.lossyScale / 2, c = go.transform.position;
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		for (int i = 0; i < 8; i++)
		{
			Vector3 corner = c + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
			Vector3 p = Camera.main.WorldToScreenPoint(corner);
			minX = Math.Min(minX, p.x); maxX = Math.Max(maxX, p.x);
			minY = Math.Min(minY, p.y); maxY = Math.Max(maxY, p.y);
		}
		return new Rect(minX, minY, maxX - minX, maxY - minY);
	}
}
