/*
 * Converts a world-space Bounds into a screen-space rectangle, or clamps a transform's position so
 * its bounds stay inside the camera view.
 */
using UnityEngine;

public static class PGPolyUtils {
		public static Rect BoundsToScreenRect(Bounds bounds, Camera cam = null)
		{
			if (cam == null)
				cam = Camera.main;

			Vector3 topLeft = cam.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.max.y, 0f));
			Vector3 bottomRight = cam.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y, 0f));

			// Flips y to a top-left screen origin; with a screen height of 1080 and a top-left y
			// of 800, the rect starts at y 280.
			return new Rect(topLeft.x, Screen.height - topLeft.y, bottomRight.x - topLeft.x, topLeft.y - bottomRight.y);
		}

		public static Vector3 BoundsToScreenClamp(Bounds bounds, Transform t, Camera cam = null)
		{
			if (cam == null)
				cam = Camera.main;

			var objSize = bounds.size;

			// The difference in world z is used as the viewport depth.
			var z = (t.position - cam.transform.position).z;
			// Insets each edge by half the object's size, so the whole object stays in view.
			var xMin = cam.ViewportToWorldPoint(new Vector3(0, 0, z)).x + objSize.x / 2;
			var xMax = cam.ViewportToWorldPoint(new Vector3(1, 0, z)).x - objSize.x / 2;
			var yMin = cam.ViewportToWorldPoint(new Vector3(0, 0, z)).y + objSize.y / 2;
			var yMax = cam.ViewportToWorldPoint(new Vector3(0, 1, z)).y - objSize.y / 2;
			// Returns the clamped position and leaves t unchanged; z is kept as it is.
			return new Vector3(Mathf.Clamp(t.position.x, xMin, xMax), Mathf.Clamp(t.position.y, yMin, yMax), t.position.z);
		}
}
