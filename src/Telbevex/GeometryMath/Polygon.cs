/*
 * Tests whether a 2D point lies inside a polygon given by its vertices in order.
 */
using UnityEngine;

namespace Telbevex.GeometryMath
{
    /** Polygon */
    public class Polygon
    {
        //! Assitance

        /** Is Belong */
        public static bool isBelong(Vector2[] polyPoints, Vector2 point)
        {
            var j = polyPoints.Length - 1;
            bool oddNodes = false;

            for (int i = 0; i < polyPoints.Length; i++)
            {
                // Even-odd crossing test: each edge from vertex j to i that straddles the point's
                // y, counted half-open so a shared vertex counts once, flips the result when it
                // crosses left of the point; the straddle check also keeps the divisor nonzero.
                if ((polyPoints[i].y <= point.y && point.y < polyPoints[j].y) ||
                    (polyPoints[j].y <= point.y && point.y < polyPoints[i].y))
                {
                    if (point.x > (polyPoints[j].x - polyPoints[i].x) * (point.y - polyPoints[i].y) / (polyPoints[j].y - polyPoints[i].y) + polyPoints[i].x)
                    {
                        oddNodes = !oddNodes;
                    }
                }
                j = i;
            }
            return oddNodes;
        }
    }
}
