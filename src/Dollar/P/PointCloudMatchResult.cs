using System;

namespace Dollar.P
{
    /// <summary>
    /// This class represents a matching result of any gesture tested towards a gestural point cloud.
    /// Typically, we need both the gestural point cloud's name and the associated matching score, where
    /// <code>0</code> &lt;= <emph>score</emph> &lt;= <code>1</code>.
    /// </summary>
    public class PointCloudMatchResult
    {
        private String _name;
        private double _score = double.NaN;

        /// <summary>
        /// This constructor builds the result after a matching.
        /// </summary>
        /// <param name="name">a valid name corresponding to a gestural shape.</param>
        /// <param name="score">a matching score of the <code>name</code> gestural shape.</param>
        public PointCloudMatchResult(String name, double score)
        {
            this._name = name;
            this._score = score;
        }

        /// <summary>
        /// Determine the name associated to that matching.
        /// </summary>
        /// <returns>the name of a gestureal shape.</returns>
        public String getName()
        {
            return this._name;
        }

        /// <summary>
        /// Determine the score associated to that matching.
        /// </summary>
        /// <returns>a result between <code>0</code> and <code>1</code>.</returns>
        public double getScore()
        {
            return this._score;
        }
    }
}
