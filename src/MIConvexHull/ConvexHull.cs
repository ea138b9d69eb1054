using System;
using System.Collections.Generic;
using System.Linq;

namespace MIConvexHull
{
    /// <summary>
    /// Static entry points; each overload fixes the vertex or face types and forwards to
    /// ConvexHull&lt;TVertex, TFace&gt;.Create with the tolerance unchanged.
    /// </summary>
    public static class ConvexHull
    {
        /// <summary>
        /// Creates a convex hull that contains the given <param name="data"/>.
        /// </summary>
        /// <typeparam name="TVertex">Data type of the input vertices. </typeparam>
        /// <param name="data">The vertices from which to build the convex hull.</param>
        /// <param name="PlaneDistanceTolerance">Used to determine when a point is outside a face. Make this value smaller
        /// for more accurate hulls and higher for more robust hulls.</param>
        /// <returns>A <see cref="ConvexHull"/> that represents the convex hull around the input data.</returns>
        /// <exception cref="ArgumentNullException">The input data is null.</exception>
        /// <exception cref="ArgumentException">The input data is incorrect or insufficient.</exception>
        public static ConvexHull<TVertex, TFace> Create<TVertex, TFace>(IList<TVertex> data,
            double PlaneDistanceTolerance = 1e-10)
            where TVertex : IVertex
            where TFace : ConvexFace<TVertex, TFace>, new()
        {
            // TFace must have a parameterless constructor, as required by the new() constraint on
            // ConvexHull<TVertex, TFace>.
            return ConvexHull<TVertex, TFace>.Create(data, PlaneDistanceTolerance);
        }
        /// <summary>
        /// Creates a convex hull that contains the given <param name="data"/>.
        /// </summary>
        /// <typeparam name="TVertex">Data type of the input vertices. </typeparam>
        /// <param name="data">The vertices from which to build the convex hull.</param>
        /// <param name="PlaneDistanceTolerance">Used to determine when a point is outside a face. Make this value smaller
        /// for more accurate hulls and higher for more robust hulls.</param>
        /// <returns>A <see cref="ConvexHull"/> that represents the convex hull around the input data.</returns>
        /// <exception cref="ArgumentNullException">The input data is null.</exception>
        /// <exception cref="ArgumentException">The input data is incorrect or insufficient.</exception>
        public static ConvexHull<TVertex, DefaultConvexFace<TVertex>> Create<TVertex>(IList<TVertex> data,
            double PlaneDistanceTolerance = 1e-10)
            where TVertex : IVertex
        {
            // Uses DefaultConvexFace, which adds nothing to ConvexFace, for callers that need no
            // extra data on faces.
            return ConvexHull<TVertex, DefaultConvexFace<TVertex>>.Create(data, PlaneDistanceTolerance);
        }
        /// <summary>
        /// Creates a convex hull that contains the given <param name="data"/>.
        /// </summary>
        /// <param name="data">The positions of the vertices from which to build the convex hull.</param>
        /// <param name="PlaneDistanceTolerance">Used to determine when a point is outside a face. Make this value smaller
        /// for more accurate hulls and higher for more robust hulls.</param>
        /// <returns>A <see cref="ConvexHull"/> that represents the convex hull around the input data.</returns>
        /// <exception cref="ArgumentNullException">The input data is null.</exception>
        /// <exception cref="ArgumentException">The input data is incorrect or insufficient.</exception>
        /// <remarks>
        /// The input is an array of <see cref="double[]"/>, which are arrays representing the
        /// x, y, z, etc. components of each vertex. For example vertex <code>A = (2, 3, 4)</code> would be
        /// represented as <code>A = vectorData[0][0] = 2; A[1] = 3; A[2] = 4; A.Length = 3;</code>
        /// </remarks>
        public static ConvexHull<DefaultVertex, DefaultConvexFace<DefaultVertex>>
            Create(IList<double[]> data,
            double PlaneDistanceTolerance = 1e-10)
        {
            // Wraps each coordinate array in a DefaultVertex, keeping input order. A null list
            // throws ArgumentNullException here from Select, before the null check in the generic
            // Create is reached.
            List<DefaultVertex> vertices = data.Select(p => new DefaultVertex { Position = p }).ToList();
            // Empty or too small inputs are not rejected here; only the forwarded call sees them.
            return ConvexHull<DefaultVertex, DefaultConvexFace<DefaultVertex>>.Create(vertices, PlaneDistanceTolerance);
        }
    }
}
