// Stand-in for the MIConvexHull library's vertex, face and list types that src/MIConvexHull calls,
// written from those callers.
using System.Collections.Generic;

namespace MIConvexHull
{
    /// <summary>
    /// A point of the input, in any dimension.
    /// </summary>
    public interface IVertex
    {
        double[] Position { get; }
    }

    public class DefaultVertex : IVertex
    {
        public double[] Position { get; set; }
    }

    /// <summary>
    /// The base class of a hull's faces: the vertices at its corners and its outward unit normal.
    /// </summary>
    public abstract class ConvexFace<TVertex, TFace>
        where TVertex : IVertex
        where TFace : ConvexFace<TVertex, TFace>
    {
        public TVertex[] Vertices { get; set; }
        public double[] Normal { get; set; }
    }

    internal class SimpleList<T> : List<T> { }
}
