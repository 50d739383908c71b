/*
 * Projects a point onto an infinite line, or onto the segment between two points.
 */
using UnityEngine;

namespace Telbevex.GeometryMath
{
	public class Line3d
	{
		//! Assistance

		/** Closes Point in Line */
		public static Vector3 closestPointInLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
		{
			Vector3 lineDirection = lineEnd - lineStart;
			// t is the projection divided by the squared length; for a zero-length line the dot is
			// 0, so lineStart is returned.
			float t = Vector3.Dot(point - lineStart, lineDirection);
			if (lineDirection.sqrMagnitude > 0f) t /= lineDirection.sqrMagnitude;
			return lineStart + lineDirection * t;
		}

		/** Closes Point in Segment */
		public static Vector3 closestPointInSegment(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
		{
			Vector3 lineDirection = lineEnd - lineStart;
			float t = Vector3.Dot(point - lineStart, lineDirection);
			if (lineDirection.sqrMagnitude > 0f) t /= lineDirection.sqrMagnitude;
			// With start (0,0,0), end (2,0,0) and point (3,1,0), t is 1.5, giving (3,0,0) on the
			// line, but clamps to 1 here, giving (2,0,0).
			t = Mathf.Clamp01(t);
			return lineStart + lineDirection * t;
		}
	}
}
