/*
 * Joins two SpritePoint objects as an edge and finds the nearest point on it in sprite
 * coordinates.
 */
using UnityEngine;

namespace Telbevex.SpriteDeformerTools {
    /** Edge */
	[System.Serializable]
	public class Edge  {
    	//! Members
		public SpritePoint point1, point2;


		//! Constructor
		public Edge (SpritePoint p1, SpritePoint p2) {
			point1 = p1;
			point2 = p2;
		}

	
    	//! Assistance
		
		/** Get Closes */
		public Vector2 GetClosest(Vector2 point){
			Vector2 d = point2.spritePosition - point1.spritePosition;
			float x1 = d.x*d.x+d.y*d.y;
			// The projection is divided by the squared length x1 and clamped, keeping the result
			// between the two ends.
			float t = Mathf.Clamp01( ((point.x - point1.spritePosition.x)*d.x + (point.y-point1.spritePosition.y)*d.y)/x1 );
			return point1.spritePosition + t*d ;
		}
		
		
		/** Contains Point */
		public bool ContainsPoint(SpritePoint p) {
			// Casting to object compares references, so only the same two instances match, even if
			// SpritePoint defines its own ==.
			return (object)p==(object)point1 || (object)p==(object)point2;
		}

	}
}
