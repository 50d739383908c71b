/*
 * Pairs a 2D position with an Edge; it holds data only.
 */
using UnityEngine;
 
namespace Telbevex.SpriteDeformerTools {
    /** EdgeDivider */
	public class EdgeDivider  {
		//! Members
		public Edge edge;
		public Vector2 position;


		//! Constructor
		public EdgeDivider() { }

		public EdgeDivider(Vector2 position, Edge edge) {
			this.position = position;
			this.edge = edge;
		}
	}
}
