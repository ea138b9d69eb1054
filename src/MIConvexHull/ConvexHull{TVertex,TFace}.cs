using System;
using System.Collections.Generic;

namespace MIConvexHull
{
    /// <summary>
    /// A convex hull.
    /// </summary>
    /// <typeparam name="TVertex">Data type of the vertices. Vertices are the points that make up the edges of the hull. </typeparam>
    /// <typeparam name="TFace">Data type of the faces. Faces are the "triangles" of the convex hull. </typeparam>
    public class ConvexHull<TVertex, TFace>
        where TVertex : IVertex
        where TFace : ConvexFace<TVertex, TFace>, new()
    {
        /// <summary>
        /// The constructor is internal, so code outside this assembly obtains hulls only through
        /// the static Create methods.
        /// </summary>
        internal ConvexHull() { }

        /// <summary>
        /// Gets all vertices on the convex hull.
        /// The returned collection refers to exact points on the hull, so any changes to them will also change the hull.
        /// </summary>
        public IEnumerable<TVertex> Points { get; internal set; }
        /// <summary>
        /// Gets all faces on the convex hull. 
        /// The returned collection refers to exact points on the hull, so any changes to them will also change the hull.
        /// </summary>
        public IEnumerable<TFace> Faces { get; internal set; }

        /// <summary>
        /// Creates a convex hull that contains the given <param name="data"/>.
        /// </summary>
        /// <param name="data">The vertices from which to build the convex hull.</param>
        /// <param name="PlaneDistanceTolerance">Used to determine when a point is outside a face. Make this value smaller
        /// for more accurate hulls and higher for more robust hulls.</param>
        /// <returns>A <see cref="ConvexHull"/> that represents the convex hull around the input data.</returns>
        /// <exception cref="ArgumentNullException">The input data is null.</exception>
        /// <exception cref="ArgumentException">The input data is incorrect or insufficient.</exception>
        public static ConvexHull<TVertex, TFace> Create(IList<TVertex> data, double PlaneDistanceTolerance)
        {
            // Checked here so a null list fails with ArgumentNullException before reaching the
            // algorithm.
            if (data == null)
            {
                throw new ArgumentNullException("The supplied data is null.");
            }

            // The tolerance is passed unchanged; no range check happens here, so zero or negative
            // values reach the algorithm as given.
            return ConvexHullAlgorithm.GetConvexHull<TVertex,TFace>(data, PlaneDistanceTolerance);
        }
    }
}
