/*
 * Gives the clockwise angle in degrees from one 2D vector to another, from 0 up to 360.
 */
using UnityEngine;

namespace Telbevex.GeometryMath
{
	public static class Vector2Utillites
	{
		//! Assitance

		/** Angle From to */
		public static float AngleFromTo(Vector2 from, Vector2 to)
		{
			var angle = Vector2.Angle(from, to);

			// For (1,0) to (0,1), Angle is 90 and z is positive, so the result is 270.
			if (Vector3.Cross(from, to).z > 0)
			{
				angle = 360 - angle;
			}

			return angle;
		}
	}
}
