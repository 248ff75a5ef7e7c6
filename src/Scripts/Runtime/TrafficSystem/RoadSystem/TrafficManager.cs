/*
 * Central registry of road connectivity. Each Intersection reports its entry and exit splines,
 * which fill two spline-to-intersection maps. These maps also define the network for the other
 * queries: path finding and closest-spline or closest-point lookups only see splines that some
 * intersection lists as an entry or exit. The path search runs Dijkstra's algorithm over
 * individual SplinePoints. It links neighbours along a spline and, from an entry spline, every
 * point of each of its exits.
 */
using System.Collections.Generic;
using System.Linq;
using _Project.Scripts.Runtime.TrafficSystem.RoadSystem.SplineSystem;
using UnityEngine;

namespace _Project.Scripts.Runtime.TrafficSystem.RoadSystem
{
	 public class TrafficManager : MonoBehaviour
	 {
		 /// <summary>
		 /// Assignment overwrites, so a spline listed by several intersections keeps only the last
		 /// one registered.
		 /// </summary>
		 private Dictionary<Spline, Intersection> _entryIntersections = new ();
		 private Dictionary<Spline, Intersection> _exitIntersections = new ();

		 public void AddIntersectionData(Intersection intersection, List<IntersectionConnection> connections)
		 {
			 foreach (IntersectionConnection conn in connections)
			 {
				 _entryIntersections[conn.Entry] = intersection;

				 foreach (Spline exit in conn.Exit)
				 {
					 _exitIntersections[exit] = intersection;
				 }
			 }
		 }
         
		 /// <summary>
		 /// Null for a road that is not an entry of any junction, such as a dead-end despawn road.
		 /// </summary>
		 public Intersection GetEntryIntersectionForSpline(Spline spline)
		 {
			 return _entryIntersections.TryGetValue(spline, out Intersection intersection) ? intersection : null;
		 }
		 
	    /// <summary>
	    /// Returns the points from start to end inclusive, or null when end cannot be reached. The
	    /// cost of each link is the straight-line distance between its two points. Every point of
	    /// every registered spline starts at float.MaxValue with no predecessor.
	    /// </summary>
	    public List<SplinePoint> GetShortestPathPoints(SplinePoint start, SplinePoint end)
	    {
		    List<Spline> allSplines = _entryIntersections.Keys.Union(_exitIntersections.Keys).ToList();
		    Dictionary<SplinePoint, float> distances = new Dictionary<SplinePoint, float>();
	        Dictionary<SplinePoint, SplinePoint> previous = new Dictionary<SplinePoint, SplinePoint>();
	        List<SplinePoint> queue = new List<SplinePoint>();

	        foreach (Spline spline in allSplines)
	        {
		        foreach (SplinePoint point in spline.splinePoints)
		        {
			        distances[point] = float.MaxValue;
			        previous[point] = null;
		        }
	        }

	        distances[start] = 0;
	        queue.Add(start);

	        while (queue.Count > 0)
	        {
		        // The queue is a plain list sorted again on each pop, so the cheapest known point
		        // is expanded next.
		        SplinePoint current = queue.OrderBy(point => distances[point]).First();
		        queue.Remove(current);

		        // Follows the previous links back to start, which has no predecessor, inserting at
		        // the front so the result runs from start to end.
		        if (current == end)
		        {
			        List<SplinePoint> path = new List<SplinePoint>();
			        while (current != null)
			        {
				        path.Insert(0, current);
				        current = previous[current];
			        }
			        return path;
		        }

		        // Finds the spline that owns the point by scanning every registered spline. A
		        // point found in several arrays uses the first match.
		        Spline currentSpline = allSplines.First(spline => spline.splinePoints.Contains(current));
		        int currentIndex = System.Array.IndexOf(currentSpline.splinePoints, current);
		        List<SplinePoint> neighbors = new List<SplinePoint>();

		        // Moves between adjacent points work in both directions, so a route can run
		        // backwards along a road.
		        if (currentIndex > 0)
			        neighbors.Add(currentSpline.splinePoints[currentIndex - 1]);
		        if (currentIndex < currentSpline.splinePoints.Length - 1)
			        neighbors.Add(currentSpline.splinePoints[currentIndex + 1]);

		        // From an entry spline, every point of every exit is linked from any point on the
		        // entry, not only its last point. The cost is the straight distance between them.
		        if (_entryIntersections.TryGetValue(currentSpline, out Intersection intersection) && intersection != null)
		        {
			        foreach (Spline exitSpline in intersection.GetAllConnections()
				                 .Where(connection => connection.Entry == currentSpline)
				                 .SelectMany(connection => connection.Exit))
			        {
				        neighbors.AddRange(exitSpline.splinePoints);
			        }
		        }

		        foreach (SplinePoint neighbor in neighbors)
		        {
			        // Relaxation example: a current point at distance 4 with a neighbour 3 units
			        // away gives 7. This replaces the neighbour's value only if its stored value
			        // was higher.
			        float alt = distances[current] + Vector3.Distance(current.Position, neighbor.Position);
			        if (alt < distances[neighbor])
			        {
				        distances[neighbor] = alt;
				        previous[neighbor] = current;
				        if (!queue.Contains(neighbor))
				        {
					        queue.Add(neighbor);
				        }
			        }
		        }
	        }

	        return null;
	    }
	    
        /// <summary>
        /// Reduces the point path to the ordered list of distinct splines it passes through, using
        /// each point's Spline found in Awake. Returns null when there is no path.
        /// </summary>
        public List<Spline> GetShortestPathSplines(SplinePoint start, SplinePoint end)
        {
            List<SplinePoint> pathPoints = GetShortestPathPoints(start, end);
            if (pathPoints == null)
            {
                return null;
            }
            List<Spline> pathSplines = new List<Spline>();

            foreach (SplinePoint point in pathPoints)
            {
                if (!pathSplines.Contains(point.Spline))
                {
                    pathSplines.Add(point.Spline);
                }
            }
            return pathSplines;
        }
        
		 /// <summary>
		 /// Returns the spline that owns the registered point nearest to the position. It measures
		 /// to points only, not along segments, and returns null when nothing is registered.
		 /// </summary>
		 public Spline GetClosestSpline(Vector3 position)
		 {
			 float minDistance = float.MaxValue;
			 Spline closestSpline = null;

			 foreach (Spline spline in _entryIntersections.Keys.Union(_exitIntersections.Keys))
			 {
				 foreach (SplinePoint point in spline.splinePoints)
				 {
					 float distance = Vector3.Distance(position, point.Position);
					 if (distance < minDistance)
					 {
						 minDistance = distance;
						 closestSpline = spline;
					 }
				 }
			 }
			 return closestSpline;
		 }

		 /// <summary>
		 /// Same search as GetClosestSpline, but returns the nearest registered point itself. Ties
		 /// keep the first point found.
		 /// </summary>
		 public SplinePoint GetClosestSplinePoint(Vector3 position)
		 {
			 float minDistance = float.MaxValue;
			 SplinePoint closestPoint = null;

			 foreach (Spline spline in _entryIntersections.Keys.Union(_exitIntersections.Keys))
			 {
				 foreach (SplinePoint point in spline.splinePoints)
				 {
					 float distance = Vector3.Distance(position, point.Position);
					 if (distance < minDistance)
					 {
						 minDistance = distance;
						 closestPoint = point;
					 }
				 }
			 }
			 return closestPoint;
		 }
	 }
}
