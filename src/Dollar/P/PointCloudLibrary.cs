using System;
using System.Collections.Generic;

namespace Dollar.P
{
    /// <summary>
    /// This class represents a collection of point clouds over which a PointCloudRecognizer can analyze.
    /// 
    /// This library can handle both uninstroke gestures (any kind of gesture that start and finish at the 
    /// same point) and multistrokes. Be careful here, since a multistroke point cloud cannot mix unistrokes.
    /// This library is shared across an entire application. Use it as a singleton object over an application.
    /// </summary>
    public class PointCloudLibrary
    {
		/// <summary>
		/// This is the maximum endpoint distance allowed when testDirectionality is set. Clouds are
		/// scaled so their larger side is 1, so 0.3 is 30% of that side.
		/// </summary>
		private static double CLOSE_ENOUGH = 0.3;

        private List<PointCloud> _pointClouds = new List<PointCloud>();
        /// <summary>
        /// The shared instance is built lazily. clear() refills it instead of leaving it empty.
        /// </summary>
        private static PointCloudLibrary demoLibrary = null;

        /// <summary>
        /// This constructor initializes a point cloud library using a list of point clouds.
        /// </summary>
        /// <param name="pointClouds">the set of point clouds.</param>
        public PointCloudLibrary()
        {
        }
        /// <summary>
        /// The caller's list is stored as is, so later changes to it change the library.
        /// </summary>
        public PointCloudLibrary(List<PointCloud> pointClouds)
        {
            if (pointClouds == null)
            {
                throw new ArgumentNullException("pointClouds");
            }
            this._pointClouds = pointClouds;
        }

        /// <summary>
        /// Determine whether all point clouds in that library only contain unistrokes,
        /// i.e. each gesture in that library is performed with a single continuous stroke.
        /// </summary>
        /// <returns>true iff all point clouds contained in that library are unistrokes.</returns>
        public bool containsOnlyUnistrokes()
        {
            // An empty library counts as containing only unistrokes.
            for (int i = 0; i < _pointClouds.Count; i++)
            {
                if (!_pointClouds[i].isUnistroke())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Determine all point clouds with the same name.
        /// </summary>
        /// <param name="name">the name of the gesture we are looking for.</param>
        private HashSet<PointCloud> getPointCloud(String name)
        {
            // The set compares clouds by reference, since PointCloud does not override Equals or
            // GetHashCode.
            HashSet<PointCloud> clouds = new HashSet<PointCloud>();
            for (int i = 0; i < _pointClouds.Count; i++)
            {
                if (_pointClouds[i].getName().Equals(name))
                {
                    clouds.Add(_pointClouds[i]);
                }
            }
            return clouds;
        }

        /// <summary>
        /// Determine the list of all point cloud identifiers, or gesture names.
        /// </summary>
        /// <returns>the current list of gestures.</returns>
        public HashSet<String> getNames()
        {     
			// Each name appears once even when several clouds share it.
			HashSet<String> names = new HashSet<String>();     
			for (int i = 0; i < _pointClouds.Count; i++)    
			{       
				names.Add(_pointClouds[i].getName());     
			}      
			return names;
        }

        /// <summary>
        /// Add a new point cloud to the library.
        /// </summary>
        /// <param name="cloud">any valid point cloud.</param>
        public void addPointCloud(PointCloud cloud)
        {
            this._pointClouds.Add(cloud);
        }

        /// <summary>
        /// Remove all point clouds with the same name in the library.
        /// </summary>
        /// <param name="name">the name of the expected point cloud.</param> 
        /// <returns>a non-empty list of point clouds, or null if no match is found.</returns>
        public List<PointCloud> removePointCloud(String name)
        {
            // The result is null, not an empty list, when no cloud has the name.
            List<PointCloud> removedClouds = null;
            if ((name == null) || name.Equals(String.Empty))
            {
                throw new ArgumentNullException("name");
            }
            for (int i = 0; i < _pointClouds.Count; i++)
            {
                PointCloud currentCloud = _pointClouds[i];
                if (name.Equals(currentCloud.getName()))
                {
                    if (removedClouds == null)
                    {
                        removedClouds = new List<PointCloud>();
                    }
                    removedClouds.Add(currentCloud);
                    _pointClouds.RemoveAt(i);
                    // Stepping back after RemoveAt makes the element that shifted into slot i get
                    // checked.
                    i--;
                }
            }
            return removedClouds;
        }

        /// <summary>
        /// Remove all point clouds in the library.
        /// </summary>
        public void clear()
        {
            // The shared library is repopulated so it never stays empty after clear.
            if (this == demoLibrary)
            {
                _pointClouds = new List<PointCloud>();
                populateDemoLibrary(this);
            }
            else
            {
                _pointClouds = new List<PointCloud>();
            }
        }

        /// <summary>
        /// Determine the number of point clouds contained in the libary.
        /// </summary>
        /// <returns>the total number of point clouds in the library.</returns>
        public int getSize()
        {
            return _pointClouds.Count;
        }

        /// <summary>
        /// Find best score and PointCloud. By default, point clouds of unistrokes is not evaluated.
        /// </summary>
		/// <param name="inputGesture">any gesture to test.</param> 
		/// <returns>the gestural shape &amp; its matching performance score.</returns>
        public PointCloudMatchResult recognize(PointCloud inputGesture)
        {
            return recognize(inputGesture, false);
        }

        /// <summary>
        /// Find best score and PointCloud
        /// </summary>
        /// <param name="inputGesture">any gesture to test.</param> 
        /// <param name="testDirectionality">true iff test performance ignoring directionality.</param> 
		/// <returns>the gestural shape &amp; its matching performance score.</returns>
        public PointCloudMatchResult recognize(PointCloud inputGesture, bool testDirectionality)
        {
            // After the ascending sort, index 0 is the lowest distance. An empty library gives no
            // match, as originalRecognize does.
            PointCloudMatchResult[] results = recognizeAll(inputGesture, testDirectionality);
            return results.Length == 0 ? new PointCloudMatchResult("No match", 0.0) : results[0];
        }

        /// <summary>
        /// Find All results and scores ordered
        /// </summary>
        /// <param name="inputGesture">any gesture to test.</param> 
        /// <param name="testDirectionality">true iff test performance ignoring directionality.</param> 
        /// <returns>the gestural shape &amp; its matching performance score.</returns>
        public PointCloudMatchResult[] recognizeAll(PointCloud inputGesture, bool testDirectionality)
        {
            if (testDirectionality)
            {
                if (!inputGesture.isUnistroke())
                {
                    throw new ArgumentException("If testDirectionality is true, input gesture must contain a unistroke");
                }
                if (!containsOnlyUnistrokes())
                {
                    throw new ArgumentException("If testDirectionality is true, the point cloud library must contain only unistroke point clouds");
                }
            }

            PointCloudMatchResult[] scores = new PointCloudMatchResult[_pointClouds.Count];

            for (int i = 0; i < _pointClouds.Count; i++)
            {
                PointCloud currentCloud = _pointClouds[i];
                if (testDirectionality)
                {
                    PointCloudPoint pt0Candidate = currentCloud.getFirstPoint(); // pt index 0
                    PointCloudPoint pt0Gesture = inputGesture.getFirstPoint(); // pt index 0
                    PointCloudPoint pt1Candidate = currentCloud.getLastPoint(); // pt index N-1
                    PointCloudPoint pt1Gesture = inputGesture.getLastPoint(); // pt index N-1

                    // First points are compared with first points and last with last, so a gesture
                    // drawn in the reverse direction fails. Rejected clouds get +infinity and sort
                    // last.
                    if (PointCloudUtils.distance(pt0Candidate, pt0Gesture) > CLOSE_ENOUGH || PointCloudUtils.distance(pt1Candidate, pt1Gesture) > CLOSE_ENOUGH)
                    {
                        scores[i] = new PointCloudMatchResult(currentCloud.getName(), Double.PositiveInfinity);
                        continue;
                    }
                }
                // This is a raw distance, not a 0..1 score; lower is better.
                double dist = currentCloud.greedyMatch(inputGesture);
                scores[i] = new PointCloudMatchResult(currentCloud.getName(), dist);
            }

            // Array.Sort is not stable, so clouds with equal scores can come out in any order.
            Array.Sort(scores, (obj1,obj2) => 
            {
                if (obj1.getScore() < obj2.getScore())
                {
                    return -1;
                }
                if (obj1.getScore() > obj2.getScore())
                {
                    return 1;
                }
                return 0;
            });

            return scores;
        }

        /// <summary>
        /// Find best score and PointCloud.
        /// </summary>
        /// <param name="inputGesture">any gesture to test.</param>
        /// <returns>the gestural shape &amp; its matching performance score.</returns>
        public PointCloudMatchResult originalRecognize(PointCloud inputGesture)
        {
            double minimumScore = Double.PositiveInfinity;
            int candidate = -1;

            for (int i = 0; i < this._pointClouds.Count; i++)
            {
                PointCloud currentCloud = this._pointClouds[i];
                double score = inputGesture.greedyMatch(currentCloud);
                if (score < minimumScore)
                {
                    minimumScore = score;
                    candidate = i;
                }
            }
            if (candidate == -1)
            {
                return new PointCloudMatchResult("No match", 0.0);
            }
            else
            {
                // u = 1 - d/2, floored at 0: distance 0 gives 1, distance 1 gives 0.5, and 2 or
                // more gives 0.
                double u = Math.Max((minimumScore - 2.0) / -2.0, 0.0);
                return new PointCloudMatchResult(_pointClouds[candidate].getName(), u);
            }
        }

        /// <summary>
        /// Get the default point cloud library that contains all gestures used in the GDDD paper.
        /// </summary>
        /// <returns>the reference library of gestures that was used in the GDDD paper.</returns>
        public static PointCloudLibrary getDemoLibrary()
        {
            // The first call builds the library and later calls return the same instance.
            if (demoLibrary != null)
            {
                return demoLibrary;
            }
            demoLibrary = new PointCloudLibrary();
            populateDemoLibrary(demoLibrary);
            return demoLibrary;
        }

        /// <summary>
        /// Each template is resampled, scaled and centred by the PointCloud constructor, so
        /// absolute coordinates and position on the page do not matter. Straight strokes are given
        /// by their two endpoints and resampling fills in points along them.
        /// </summary>
        private static void populateDemoLibrary(PointCloudLibrary library)
        {
            List<PointCloudPoint> points;

            points = new List<PointCloudPoint>();
            points.Add(new PointCloudPoint(30, 7, 1));
            points.Add(new PointCloudPoint(103, 7, 1));
            points.Add(new PointCloudPoint(66, 7, 2));
            points.Add(new PointCloudPoint(66, 87, 2));
            library.addPointCloud(new PointCloud("T", points));

            points = new List<PointCloudPoint>();
            points.Add(new PointCloudPoint(177, 92, 1));
            points.Add(new PointCloudPoint(177, 2, 1));
            points.Add(new PointCloudPoint(182, 1, 2));
            points.Add(new PointCloudPoint(246, 95, 2));
            points.Add(new PointCloudPoint(247, 87, 3));
            points.Add(new PointCloudPoint(247, 1, 3));
            library.addPointCloud(new PointCloud("N", points));

            points = new List<PointCloudPoint>();
            points.Add(new PointCloudPoint(345, 9, 1));
            points.Add(new PointCloudPoint(345, 87, 1));
            points.Add(new PointCloudPoint(351, 8, 2));
            points.Add(new PointCloudPoint(363, 8, 2));
            points.Add(new PointCloudPoint(372, 9, 2));
            points.Add(new PointCloudPoint(380, 11, 2));
            points.Add(new PointCloudPoint(386, 14, 2));
            points.Add(new PointCloudPoint(391, 17, 2));
            points.Add(new PointCloudPoint(394, 22, 2));
            points.Add(new PointCloudPoint(397, 28, 2));
            points.Add(new PointCloudPoint(399, 34, 2));
            points.Add(new PointCloudPoint(400, 42, 2));
            points.Add(new PointCloudPoint(400, 50, 2));
            points.Add(new PointCloudPoint(400, 56, 2));
            points.Add(new PointCloudPoint(399, 61, 2));
            points.Add(new PointCloudPoint(397, 66, 2));
            points.Add(new PointCloudPoint(394, 70, 2));
            points.Add(new PointCloudPoint(391, 74, 2));
            points.Add(new PointCloudPoint(386, 78, 2));
            points.Add(new PointCloudPoint(382, 81, 2));
            points.Add(new PointCloudPoint(377, 83, 2));
            points.Add(new PointCloudPoint(372, 85, 2));
            points.Add(new PointCloudPoint(367, 87, 2));
            points.Add(new PointCloudPoint(360, 87, 2));
            points.Add(new PointCloudPoint(355, 88, 2));
            points.Add(new PointCloudPoint(349, 87, 2));
            library.addPointCloud(new PointCloud("D", points));

            points = new List<PointCloudPoint>();
            points.Add(new PointCloudPoint(507, 8, 1));
            points.Add(new PointCloudPoint(507, 87, 1));
            points.Add(new PointCloudPoint(513, 7, 2));
            points.Add(new PointCloudPoint(528, 7, 2));
            points.Add(new PointCloudPoint(537, 8, 2));
            points.Add(new PointCloudPoint(544, 10, 2));
            points.Add(new PointCloudPoint(550, 12, 2));
            points.Add(new PointCloudPoint(555, 15, 2));
            points.Add(new PointCloudPoint(558, 18, 2));
            points.Add(new PointCloudPoint(560, 22, 2));
            points.Add(new PointCloudPoint(561, 27, 2));
            points.Add(new PointCloudPoint(562, 33, 2));
            points.Add(new PointCloudPoint(561, 37, 2));
            points.Add(new PointCloudPoint(559, 42, 2));
            points.Add(new PointCloudPoint(556, 45, 2));
            points.Add(new PointCloudPoint(550, 48, 2));
            points.Add(new PointCloudPoint(544, 51, 2));
            points.Add(new PointCloudPoint(538, 53, 2));
            points.Add(new PointCloudPoint(532, 54, 2));
            points.Add(new PointCloudPoint(525, 55, 2));
            points.Add(new PointCloudPoint(519, 55, 2));
            points.Add(new PointCloudPoint(513, 55, 2));
            points.Add(new PointCloudPoint(510, 55, 2));
            library.addPointCloud(new PointCloud("P", points));

            points = new List<PointCloudPoint>();
            points.Add(new PointCloudPoint(30, 146, 1));
            points.Add(new PointCloudPoint(106, 222, 1));
            points.Add(new PointCloudPoint(30, 225, 2));
            points.Add(new PointCloudPoint(106, 146, 2));
            library.addPointCloud(new PointCloud("X", points));

            points = new List<PointCloudPoint>();
            points.Add(new PointCloudPoint(188, 137, 1));
            points.Add(new PointCloudPoint(188, 225, 1));
            points.Add(new PointCloudPoint(188, 180, 2));
            points.Add(new PointCloudPoint(241, 180, 2));
            points.Add(new PointCloudPoint(241, 137, 3));
            points.Add(new PointCloudPoint(241, 225, 3));
            library.addPointCloud(new PointCloud("H", points));

            points = new List<PointCloudPoint>();
            points.Add(new PointCloudPoint(371, 149, 1));
            points.Add(new PointCloudPoint(371, 221, 1));
            points.Add(new PointCloudPoint(341, 149, 2));
            points.Add(new PointCloudPoint(401, 149, 2));
            points.Add(new PointCloudPoint(341, 221, 3));
            points.Add(new PointCloudPoint(401, 221, 3));
            library.addPointCloud(new PointCloud("I", points));
        }
    }
}
