using UnityEngine;

/// <summary>
/// <para>Extending ScreenPlacement</para>
/// </summary>
public static class ScreenPlacementExtension
{
	#region GameObject
	/// <summary>
	/// Places the target GameObject to the specified position.
	/// The position will be used with the default values and the Camera.main.
	/// </summary>
	/// <param name="position"><see cref="ScreenPosition">Position</see>.</param>
	/// <param name="target">Target you would like to change.</param>
	public static void ScreenPlacement(this GameObject target, ScreenPosition position)
	{     
		// Overloads without a camera use Camera.main, so a camera tagged MainCamera must exist.
		DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main) ;
	}
	
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera) ;
	}
	
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge)
	{     
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main) ;
	}
	/// <summary>
	/// And offset will be used to offset the target GameObject by the defined offset in pixels.
	/// </summary>
	/// <param name="pixelsFromEdge">Offset.</param>
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera) ;
	}
	#endregion
	
	#region Transform
	/// <summary>
	/// Places the target GameObject to the specified position.
	/// The position will be used with the default values and the Camera.main.
	/// </summary>
	/// <param name="position"><see cref="ScreenPosition">Position</see>.</param>
	/// <param name="target">Target you would like to change.</param>
	public static void ScreenPlacement(this Transform target, ScreenPosition position)
	{     
		DoScreenPlacement(target, position, Vector2.zero, Camera.main) ;
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera)
	{
		DoScreenPlacement(target, position, Vector2.zero, renderingCamera) ;
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge)
	{     
		DoScreenPlacement(target, position, pixelsFromEdge, Camera.main) ;
	}
	/// <summary>
	/// And offset will be used to offset the target GameObject by the defined offset in pixels.
	/// </summary>
	/// <param name="pixelsFromEdge">Offset.</param>
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		DoScreenPlacement(target, position, pixelsFromEdge, renderingCamera) ;
	}
	#endregion
	
	/// <summary>
	/// <para>Does the screen placement. This is the (START)</para>
	/// </summary>
	private static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		// If position matches no case, the target is moved to the world origin.
		Vector3 tmpNewPosition = Vector3.zero ;
		// Distance along z from the camera to the target, used as the depth for ScreenToWorldPoint
		// so the target keeps its z. For example, a camera at z -10 and a target at z 0 give 10.
		// This assumes the camera looks along z without rotation.
		float tmpDistanceToCamera = -renderingCamera.transform.position.z + target.position.z ;
		
		switch (position)
		{
		// pixelsFromEdge.x counts inward from the nearest side edge. In the upper row, y counts
		// down from the top edge.
		case ScreenPosition.UpperLeft:		
			tmpNewPosition = renderingCamera.ScreenToWorldPoint(
				new Vector3(pixelsFromEdge.x, 
				            Screen.height - pixelsFromEdge.y, 
				            tmpDistanceToCamera)) ;
			break;
		// Screen.width / 2 is integer division, so odd widths round down: 1081 gives 540.
		case ScreenPosition.UpperMiddle:		
			tmpNewPosition = renderingCamera.ScreenToWorldPoint(
				new Vector3((Screen.width / 2) + pixelsFromEdge.x, 
				            Screen.height - pixelsFromEdge.y, 
				            tmpDistanceToCamera)) ;
			break;
		case ScreenPosition.UpperRight:		
			tmpNewPosition = renderingCamera.ScreenToWorldPoint(
				new Vector3(Screen.width - pixelsFromEdge.x, 
				            Screen.height - pixelsFromEdge.y, 
				            tmpDistanceToCamera)) ;
			break;
		// In the middle row, y is subtracted from half the height, so positive y moves the target
		// down.
		case ScreenPosition.Left:		
			tmpNewPosition = renderingCamera.ScreenToWorldPoint(
				new Vector3(pixelsFromEdge.x, 
				            (Screen.height / 2) - pixelsFromEdge.y, 
				            tmpDistanceToCamera)) ;
			break;	
		case ScreenPosition.Middle:		
			tmpNewPosition = renderingCamera.ScreenToWorldPoint(
				new Vector3((Screen.width / 2) + pixelsFromEdge.x, 
				            (Screen.height / 2) - pixelsFromEdge.y, 
				            tmpDistanceToCamera)) ;
			break;
		case ScreenPosition.Right:		
			tmpNewPosition = renderingCamera.ScreenToWorldPoint(
				new Vector3(Screen.width - pixelsFromEdge.x, 
				            (Screen.height / 2) - pixelsFromEdge.y, 
				            tmpDistanceToCamera)) ;
			break;
		// In the lower row, y counts up from the bottom edge.
		case ScreenPosition.LowerLeft:		
			tmpNewPosition = renderingCamera.ScreenToWorldPoint(
				new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, 
				            tmpDistanceToCamera)) ;
			break;
		case ScreenPosition.LowerMiddle:		
			tmpNewPosition = renderingCamera.ScreenToWorldPoint(
				new Vector3((Screen.width / 2) + pixelsFromEdge.x, pixelsFromEdge.y, 
				            tmpDistanceToCamera)) ;			
			break;
		case ScreenPosition.LowerRight:		
			tmpNewPosition = renderingCamera.ScreenToWorldPoint(
				new Vector3(Screen.width - pixelsFromEdge.x, pixelsFromEdge.y, 
				            tmpDistanceToCamera)) ;
			break;
		}
		
		// Only position is set. Rotation and scale are left as they were.
		target.transform.position = tmpNewPosition;
	}
}
