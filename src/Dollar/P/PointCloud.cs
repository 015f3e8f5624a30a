using System;
using System.Collections.Generic;

namespace Dollar.P
{
    /// <summary>
    /// This class represents a point cloud, or a normalized gesture that has been prepared 
    /// to be analyzed by a PointCloudRecognizer.
    /// </summary>
    public class PointCloud
    {
        /// <summary>
        /// cloudDistance requires both clouds to have the same point count, so every compared cloud
        /// must be resampled to this value.
        /// </summary>
        public static readonly int NUM_POINTS = 32;

        private String _name;
        private List<PointCloudPoint> _points;
        private bool _isUnistroke = true;
        
        /// <summary>
        /// This constructor allows to build a point cloud from X and Y values of a set of points.
        /// </summary>
        /// <param name="name">the name of the corresponding gestural shape.</param> 
		/// <param name="X">an array of X coordinates that define a list of points.</param> 
		/// <param name="Y">an array of Y coordinates that define a list of points.</param> 
		/// <param name="ID">
		/// an array of integer IDs that determine which stroke each point in the list of points contained in X and Y comes from
		/// i.e. if point <code>i</code> comes from the second stroke of the gesture, <code>ID[i]</code> should be 2.
		/// </param>
		private PointCloud (String name, double[] X, double[] Y, int[] ID)
		{
			this._points = new List<PointCloudPoint>();
            for (int i = 0; i < X.Length; i++)
            {
                this._points.Add(new PointCloudPoint(X[i], Y[i], ID[i]));
            }
            this._name = name;

            // The cloud is a unistroke only if every point carries the same stroke ID as the
            // first.
            int currentStrokeId = _points[0].getID();
            for (int i = 1; i < _points.Count; i++ )
            {
                if (_points[i].getID() != currentStrokeId)
                {
                    _isUnistroke = false;
                    break;
                }
            }
		}
        
		/// <summary>
		/// This constructor handles proper creation of a point cloud:
		/// resampling to a static number of points, scaling the points so as to fit the unit square, and 
		/// translating all the points to the origin (0,0).
		/// </summary>
        /// <param name="name">the name of the corresponding gestural shape.</param> 
		/// <param name="points">a list of points that define a single stroke.</param> 
        public PointCloud(String name, List<PointCloudPoint> points)
        {
            // An empty name also throws ArgumentNullException.
            if ((name == null) || name.Equals(String.Empty))
            {
                throw new ArgumentNullException("name");
            }
            this._name = name;

            if ((points == null) || (points.Count < 2))
            {
                throw new ArgumentException("Point cloud points do not define a gesture of minimum length");
            }
            this._points = points;
            // The order matters: scaling is applied after resampling, and translation uses the
            // centroid of the scaled points, so the result is centred on (0,0) with its larger
            // side 1.
            this._points = PointCloudUtils.resample(_points, NUM_POINTS);
            this._points = PointCloudUtils.scale(_points);
            this._points = PointCloudUtils.translateTo(_points, PointCloudUtils.ORIGIN);

            int currentStrokeId = _points[0].getID();
            for (int i = 1; i < _points.Count; i++)
            {
                if (_points[i].getID() != currentStrokeId)
                {
                    _isUnistroke = false;
                    break;
                }
            }
        }

        /// <summary>
        /// Determine whether that point cloud contains a unistroke.
        /// </summary>
        /// <returns>true iff all points in the cloud have the same identifier</returns>
        public bool isUnistroke()
        {
            return _isUnistroke;
        }

        /// <summary>
        /// Determine first point in the cloud.
        /// </summary>
        /// <returns>the first one, index is 0.</returns>
        public PointCloudPoint getFirstPoint()
        {
            return this._points[0];
        }

        /// <summary>
        /// Determine last point in the cloud.
        /// </summary>
        /// <returns>the last one in the cloud.</returns>
        public PointCloudPoint getLastPoint()
        {
            return this._points[this._points.Count - 1];
        }

        /// <summary>
        /// Determine the name of that point cloud.
        /// </summary>
        /// <returns>the name of that point cloud.</returns>
        public String getName()
        {
            return this._name;
        }

        /// <summary>
        /// Determine all points defined in that point cloud.
        /// </summary>
        /// <returns>all points.</returns>
        public List<PointCloudPoint> getPoints()
        {
            return this._points;
        }

        /// <summary>
        /// Compute similarity between that point cloud and a reference point cloud.
        /// </summary>
        /// <param name="reference">a reference point cloud.</param> 
        /// <returns>a similarity score between 0 and 1.</returns>
        public double greedyMatch(PointCloud reference)
        {
            double n = this._points.Count;
            double e = 0.5;
            // With 32 points, step is floor(sqrt 32) = 5, so starts 0, 5, ..., 30 (7 starts) are
            // each tried in both directions.
            double step = Math.Floor(Math.Pow(n, 1.0 - e));
            double minimumDistance = Double.PositiveInfinity;
            for (double i = 0; i < n; i += step)
            {
                double dist1 = cloudDistance(reference, i);
                double dist2 = reference.cloudDistance(this, i);
                minimumDistance = Math.Min(minimumDistance, Math.Min(dist1, dist2));
            }
            return minimumDistance;
        }

        /// <summary>
        /// Determine the distance between that point cloud and another reference point cloud.
        /// </summary>
        /// <param name="reference">any reference point cloud.</param> 
        /// <param name="start">the index of the starting point.</param> 
        /// <returns>the computed distance.</returns>
        private double cloudDistance(PointCloud reference, double start)
        {
            List<PointCloudPoint> pts = this._points;
            List<PointCloudPoint> pts2 = reference._points;

            if (pts.Count != pts2.Count)
            {
                throw new ArgumentException("Both point clouds must contain the same number of points");
            }

            double numPoints = pts.Count;
            bool[] matched = new bool[(int)numPoints];

            for (double i = 0; i < numPoints; i++)
            {
                matched[(int)i] = false;
            }

            double sum = 0.0;
            double weight, dist;
            int pt2Index, j;
            double minimumDistance;
            double index;
            index = start;
            do
            {
                pt2Index = -1;
                minimumDistance = Double.PositiveInfinity;
                for (j = 0; j < matched.Length; j++)
                {
                    if (matched[j] == false)
                    {
                        dist = PointCloudUtils.distance(pts[(int)index], pts2[j]);
                        if (dist < minimumDistance)
                        {
                            minimumDistance = dist;
                            pt2Index = j;
                        }
                    }
                }
                // One point is marked per pass and there are n passes for n points, so an
                // unmatched point always remains and pt2Index is never -1 here.
                matched[pt2Index] = true;
                // The k-th point matched (k = 0..n-1) gets weight 1 - k/n. With n = 32, the first
                // weight is 1 and the last is 1/32, so early matches count most.
                weight = 1 - ((index - start + numPoints) % numPoints) / numPoints;
                sum += weight * minimumDistance;
                index = (index + 1) % numPoints;
            }
            while (index != start);
            return sum;
        }
    }
}
