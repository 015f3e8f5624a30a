using System;
using System.Collections.Generic;

namespace Dollar.P
{
    /// <summary>
    /// This class represents a set of features relevant when manipulating gesture information, 
    /// including prior-to-recognition preprocessing.
    ///
    /// Such preprocessing includes: <a href="http://en.wikipedia.org/wiki/Resampling">resampling</a>, <a href="http://en.wikipedia.org/wiki/Unit_vector">scaling</a> and <a href="http://en.wikipedia.org/wiki/Translation_(geometry)">transposition</a>.
    /// </summary>
    public class PointCloudUtils
    {
        /// <summary>
        /// The private constructor keeps the class static-only.
        /// </summary>
        private PointCloudUtils()
        {
        }

        public static readonly PointCloudPoint ORIGIN = new PointCloudPoint(0, 0, 0);

        /// <summary>
        /// Translate a set of points to a given target point.
        /// </summary>
        /// <param name="points">any valid list of points to process.</param>
        /// <param name="pt">a valid target point.</param>
        /// <returns>the translated set of points.</returns>
        public static List<PointCloudPoint> translateTo(List<PointCloudPoint> points, PointCloudPoint pt)
        {
            // The centroid is moved onto pt, so passing ORIGIN centres the set at (0,0). Stroke
            // ids are kept.
            PointCloudPoint centroid = PointCloudUtils.centroid(points); // gets centroid coordinates
            List<PointCloudPoint> newpoints = new List<PointCloudPoint>();
            for (int i = 0; i < points.Count; i++)
            {
                PointCloudPoint p = points[i];
                double qx = p.getX() + pt.getX() - centroid.getX();
                double qy = p.getY() + pt.getY() - centroid.getY();
                newpoints.Add(new PointCloudPoint(qx, qy, p.getID()));
            }
            return newpoints;
        }

        /// <summary>
        /// Determine the centroid point of a set of points.
        /// </summary>
        /// <param name="points">any valid list of points.</param>
        /// <returns>the centroid point of that set.</returns>
        public static PointCloudPoint centroid(List<PointCloudPoint> points)
        {
            double cx = 0, cy = 0;
            for (int i = 0; i < points.Count; i++)
            {
                PointCloudPoint p = points[i];
                cx += p.getX();
                cy += p.getY();
            }
            // An empty list divides 0 by 0 and gives a NaN centroid.
            cx /= points.Count;
            cy /= points.Count;
            return new PointCloudPoint(cx, cy, 0);
        }

        /// <summary>
        /// Scale a set of points in a unit square.
        /// </summary>
        /// <param name="points">any valid set of point to scale.</param>
        /// <returns>the scaled set of points.</returns>
        public static List<PointCloudPoint> scale(List<PointCloudPoint> points)
        {
            double minX = Double.PositiveInfinity, maxX = Double.NegativeInfinity, minY = Double.PositiveInfinity,
                maxY = Double.NegativeInfinity;

            // Find min and max of X and Y
            for (int i = 0; i < points.Count; i++)
            {
                PointCloudPoint p = points[i];
                minX = Math.Min(minX, p.getX());
                minY = Math.Min(minY, p.getY());
                maxX = Math.Max(maxX, p.getX());
                maxY = Math.Max(maxY, p.getY());
            }

            // Both axes are divided by the larger side, keeping the aspect ratio. A 200×50 box
            // maps to x in [0,1] and y in [0,0.25]. If all points coincide, size is 0 and the
            // coordinates become NaN.
            double size = Math.Max(maxX - minX, maxY - minY);
            List<PointCloudPoint> newpoints = new List<PointCloudPoint>();
            for (int i = 0; i < points.Count; i++)
            {
                PointCloudPoint point = points[i];
                double qx = (point.getX() - minX) / size;
                double qy = (point.getY() - minY) / size;
                newpoints.Add(new PointCloudPoint(qx, qy, point.getID()));
            }
            return newpoints;
        }

        /// <summary>
        /// Determine the path length of a set of points.
        /// </summary>
        /// <param name="points">any valid set of points.</param>
        /// <returns>the corresponding path length.</returns>
        public static double pathLength(List<PointCloudPoint> points)
        {
            double length = 0.0;
            for (int i = 1; i < points.Count; i++)
            {
                PointCloudPoint point = points[i];
                PointCloudPoint previous = points[i - 1];
                // The jump between strokes is not counted in the length.
                if (point.getID() == previous.getID())
                {
                    length += PointCloudUtils.distance(previous, point);
                }
            }
            return length;
        }


        /// <summary>
        /// Resample any arbitrary set of points to a fixed number of points.
        /// </summary>
        /// <param name="points">any arbitrary, but valid list of points.</param>
        /// <param name="numPoints">any valid number of points.</param>
        /// <returns>the resampled set of points.</returns>
        public static List<PointCloudPoint> resample(List<PointCloudPoint> points, int numPoints)
        {
            // A copy takes the interpolated points, so the caller's list stays as it was.
            points = new List<PointCloudPoint>(points);
            // Samples are spaced evenly along the drawn length. With a length of 310 and 32
            // points, they fall every 10 units.
            double intervalLength = PointCloudUtils.pathLength(points) / (numPoints - 1);
            double currentAccuLength = 0.0;
            List<PointCloudPoint> newpoints = new List<PointCloudPoint>();
            PointCloudPoint currentPoint = points[0];
            // The first input point is always kept as the first sample.
            newpoints.Add(new PointCloudPoint(currentPoint.getX(), currentPoint.getY(), currentPoint.getID()));
            for (int i = 1; i < points.Count; i++)
            {
                PointCloudPoint point = points[i];
                PointCloudPoint previous = points[i - 1];
                // Across a stroke break no sample is placed, and the accumulated length carries
                // over into the next stroke.
                if (point.getID() == previous.getID())
                {
                    double d = PointCloudUtils.distance(previous, point);
                    if ((currentAccuLength + d) >= intervalLength)
                    {
                        // q is placed exactly where the interval runs out along the segment from
                        // previous to point.
                        double qx = previous.getX() + ((intervalLength - currentAccuLength) / d) * (point.getX() - previous.getX());
                        double qy = previous.getY() + ((intervalLength - currentAccuLength) / d) * (point.getY() - previous.getY());
                        PointCloudPoint q = new PointCloudPoint(qx, qy, point.getID());
                        newpoints.Add(q);
                        // append new point 'q'
                        points.Insert(i, q);
                        currentAccuLength = 0.0;
                        // avoid possible roundoff error
                    }
                    else
                    {
                        currentAccuLength += d;
                    }
                }
            }
            if (newpoints.Count == (numPoints - 1))
            {
                // sometimes we fall a rounding-error short of adding the last point, so add it if so
                currentPoint = points[points.Count - 1];
                newpoints.Add(new PointCloudPoint(currentPoint.getX(), currentPoint.getY(), currentPoint.getID()));
            }
            return newpoints;
        }

        /// <summary>
        /// Determine the path distance between two different sets of points.
        /// They MUST have the same number of points, though.
        /// </summary>
		/// <param name="pts1">a first valid set of points.</param> 
		/// <param name="pts2">a second valid set of points.</param> 
        /// <returns>the computed path distance.</returns>
        public static double pathDistance(List<PointCloudPoint> pts1, List<PointCloudPoint> pts2)
        {
            if (pts1.Count != pts2.Count)
            {
                throw new ArgumentException("Both arrays must be of same length");
            }
            double acuDist = 0.0;
            for (int i = 0; i < pts1.Count; i++)
            {
                acuDist += distance(pts1[i], pts2[i]);
            }
            return acuDist / pts1.Count;
        }

        /// <summary>
        /// Determine the distance between two different points.
        /// </summary>
		/// <param name="p1">any valid point.</param> 
		/// <param name="p2">any valid point.</param> 
        /// <returns>the computed geometrical distance.</returns>
        public static double distance(PointCloudPoint p1, PointCloudPoint p2)
        {
            double dx = p2.getX() - p1.getX();
            double dy = p2.getY() - p1.getY();
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
