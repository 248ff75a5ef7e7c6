/*
 * A polyline road path made from an ordered array of SplinePoints. Every query measures distance
 * along the path by adding up straight segment lengths. Most lookups share one walk: move segment
 * by segment, adding to the distance travelled, until the requested distance falls inside a
 * segment. They then interpolate between, or pick from, that segment's endpoints, and use the last
 * point when the distance runs past the end. The results include positions, travel directions,
 * turning angles, speed limits and the path distance nearest to a world position.
 */
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem
{
    public class Spline : MonoBehaviour
    {
        public SplinePoint[] splinePoints;
        public int PointCount => splinePoints.Length;
        
        /// <summary>
        /// Adds up the straight-line lengths between consecutive points, giving 0 for zero or one
        /// point. For example, points at (0,0,0), (3,0,0) and (3,4,0) give 3 + 4 = 7.
        /// </summary>
        public float GetTotalDistance()
        {
            float totalDistance = 0f;
            int pointCount = PointCount;

            for (int i = 0; i < pointCount - 1; i++)
            {
                Vector3 point1 = splinePoints[i].Position;
                Vector3 point2 = splinePoints[i + 1].Position;
                totalDistance += Vector3.Distance(point1, point2);
            }
            return totalDistance;
        }

		public Vector3 GetPointAtDistance(float distance)
		{
			int pointCount = PointCount;
			// With zero or one point this returns Vector3.zero, not that point's position.
			if (pointCount <= 1)
			{
				return Vector3.zero;
			}
			float traveled = 0f;
			int lastIndex = pointCount - 1;
			for (int i = 0; i < pointCount - 1; i++)
			{
				Vector3 start = splinePoints[i].Position;
				Vector3 end = splinePoints[i + 1].Position;
				float segmentLength = Vector3.Distance(start, end);
				float remaining = distance - traveled;
				// Using the 3-then-4 path and distance 5: on the first segment 5 > 3, so travelled
				// becomes 3. On the second segment 2 ≤ 4, so t = 0.5 and the result is (3,2,0). A
				// negative distance lands on the first segment with a negative t, which Lerp
				// clamps to the start.
				if (remaining <= segmentLength)
				{
					float t = remaining / segmentLength;
					return Vector3.Lerp(start, end, t);
				}
				traveled += segmentLength;
			}
			return splinePoints[lastIndex].Position;
		}

		/// <summary>
		/// Returns the unit travel direction of the segment that contains the distance. With zero
		/// or one point it returns Vector3.up. Past the end it returns the last segment's
		/// direction.
		/// </summary>
		public Vector3 GetNormalAtDistance(float distance)
		{
			int pointCount = PointCount;
			if (pointCount <= 1)
			{
				return Vector3.up;
			}
			float traveled = 0f;
			int lastIndex = pointCount - 1;
			for (int i = 0; i < pointCount - 1; i++)
			{
				Vector3 start = splinePoints[i].Position;
				Vector3 end = splinePoints[i + 1].Position;
				float segmentLength = Vector3.Distance(start, end);
				float remaining = distance - traveled;
				if (remaining <= segmentLength)
				{
					return (end - start).normalized;
				}
				traveled += segmentLength;
			}
			return (splinePoints[lastIndex].Position - splinePoints[lastIndex - 1].Position).normalized;
		}

		/// <summary>
		/// Turning angle in degrees between the direction here and the direction one unit further
		/// on. It is 0 on a straight stretch, and 90 when the point one unit ahead lies on a
		/// segment at a right angle.
		/// </summary>
		public float GetCurvatureAtDistance(float distance)
		{
			Vector3 currentNormal = GetNormalAtDistance(distance);
			Vector3 nextNormal = GetNormalAtDistance(distance + 1f);
			return Vector3.Angle(currentNormal, nextNormal);
		}

		/// <summary>
		/// Brute-force search that samples each segment at t steps of 0.01. It returns the path
		/// distance of the closest sample, not its world distance, and returns 0 when there are
		/// fewer than two points.
		/// </summary>
		public float GetNearestPointToPosition(Vector3 position)
		{
			float minDistance = float.PositiveInfinity;
			float nearestDistance = 0f;
			float traveled = 0f;
			int pointCount = PointCount;
			for (int i = 0; i < pointCount - 1; i++)
			{
				Vector3 start = splinePoints[i].Position;
				Vector3 end = splinePoints[i + 1].Position;
				float segmentLength = Vector3.Distance(start, end);
				for (float t = 0f; t <= 1f; t += 0.01f)
				{
					Vector3 point = Vector3.Lerp(start, end, t);
					float pointDistance = Vector3.Distance(point, position);
					if (pointDistance < minDistance)
					{
						minDistance = pointDistance;
						// Turns the sample back into a path distance. For example, t = 0.5 on the
						// second segment of the 3-then-4 path gives 3 + 0.5 * 4 = 5.
						nearestDistance = traveled + t * segmentLength;
					}
				}
				traveled += segmentLength;
			}
			return nearestDistance;
		}

		/// <summary>
		/// Blends the speed limit linearly between the two points around the distance, so limits of
		/// 10 and 20 halfway along a segment give 15. Returns 0 for zero or one point.
		/// </summary>
		public float GetMaxSpeedAtDistance(float distance)
		{
			int pointCount = PointCount;
			if (pointCount <= 1)
			{
				return 0f;
			}
			float traveled = 0f;
			int lastIndex = pointCount - 1;
			for (int i = 0; i < pointCount - 1; i++)
			{
				SplinePoint currentPoint = splinePoints[i];
				SplinePoint nextPoint = splinePoints[i + 1];
				Vector3 start = currentPoint.Position;
				Vector3 end = nextPoint.Position;
				float segmentLength = Vector3.Distance(start, end);
				float remaining = distance - traveled;
				if (remaining <= segmentLength)
				{
					float t = remaining / segmentLength;
					return Mathf.Lerp(currentPoint.MaxSpeed, nextPoint.MaxSpeed, t);
				}
				traveled += segmentLength;
			}
			return splinePoints[lastIndex].MaxSpeed;
		}

		/// <summary>
		/// Returns a segment's end point once travelled plus that segment's length reaches the
		/// distance. A distance exactly on a point returns that point, distance 0 returns the
		/// second point rather than the first, and fewer than two points return null.
		/// </summary>
		public SplinePoint GetFirstPointAfterDistance(float distance)
		{
			int pointCount = PointCount;
			if (pointCount <= 1)
			{
				return null;
			}
			float traveled = 0f;
			int lastIndex = pointCount - 1;
			for (int i = 0; i < pointCount - 1; i++)
			{
				Vector3 start = splinePoints[i].Position;
				Vector3 end = splinePoints[i + 1].Position;
				float segmentLength = Vector3.Distance(start, end);
				if (traveled + segmentLength >= distance)
				{
					return splinePoints[i + 1];
				}
				traveled += segmentLength;
			}
			return splinePoints[lastIndex];
		}
    }
}
