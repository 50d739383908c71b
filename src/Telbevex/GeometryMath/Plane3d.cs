/*
 * Describes a plane by a point and a rotation, intersects rays with it and expresses points in its
 * own axes.
 */
using UnityEngine;

namespace Telbevex.GeometryMath
{
	public struct Plane3d
	{
		//! Members

		/** Position */
		public Vector3 position;
		/** Normal */
		public Vector3 normal;

		/** Base vectors */
		public Vector3 upAxis, rightAxis;

		//! Constructor
		public Plane3d(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			normal = rotation * Vector3.forward;
			upAxis = rotation * Vector3.up;
			rightAxis = rotation * Vector3.right;
		}

		/** Ray Cast */
		public Vector3 rayCast(Ray ray)
		{
			// t solves dot(origin + t·direction − position, normal) = 0, so the result lies on the
			// plane; a negative t gives a point behind the ray origin.
			float t = -Vector3.Dot((ray.origin - position), normal) / Vector3.Dot(ray.direction, normal);
			return ray.origin + ray.direction * t;
		}

		/** Global to local */
		public Vector3 globalToLocal(Vector3 globalPosition)
		{
			Vector3 d = globalPosition - position;
			// Components are distances along rightAxis, upAxis and normal, so points on the plane
			// get a z of 0.
			return new Vector3(Vector3.Dot(d, rightAxis), Vector3.Dot(d, upAxis), Vector3.Dot(d, normal));
		}
	}
}
