using UnityEngine;

public static class RendererExtensions
{
	/// Determines if a visual of a renderer is within a camera's view frustum.
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
	{
		var planes = GeometryUtility.CalculateFrustumPlanes(camera);
		// Tests the world-space bounding box, so a renderer counts as visible whenever its box
		// touches the frustum.
		return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}
}
