namespace Dollar.P
{
    /// <summary>
    /// This class represents a point that defines a gestural point cloud.
    /// </summary>
    public class PointCloudPoint
    {
        /// <summary>
        /// These defaults are always overwritten, since the only constructor sets every field.
        /// </summary>
        private double _x = double.NaN;
        private double _y = double.NaN;
        private int _id = -1;
        
        /// <summary>
        /// This constructor initializes a point by its X and Y values.
        /// </summary>
        /// <param name="x">a valid X coordinate.</param>
        /// <param name="y">a valid Y coordinate.</param>
        /// <param name="id">a valid ID, , i.e. if point <code>i</code> comes from the second stroke of the gesture, <code>ID[i]</code> should be 2</param>
        public PointCloudPoint(double x, double y, int id)
        {
            this._x = x;
            this._y = y;
            this._id = id;
        }

        /// <summary>
        /// Determine the abscissa of that point.
        /// </summary>
        /// <returns>the X coordinate of that point.</returns>
        public double getX()
        {
            return this._x;
        }

        /// <summary>
        /// Determine the ordinate of that point.
        /// </summary>
        /// <returns>the Y coordinate of that point.</returns>
        public double getY()
        {
            return this._y;
        }

        /// <summary>
        /// Determine the ID of the stroke that belongs to that point in its gesture.
        /// </summary>
        /// <returns>the ID of that point.</returns>
        public int getID()
        {
            return this._id;
        }
    }
}
