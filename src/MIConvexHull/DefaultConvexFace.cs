namespace MIConvexHull
{
    /// <summary>
    /// Default convex face that is used by
    /// most outside users.
    /// </summary>
    /// <typeparam name="TVertex">Data type of the vertices being used.</typeparam>
    public class DefaultConvexFace<TVertex> : ConvexFace<TVertex, DefaultConvexFace<TVertex>> where TVertex : IVertex
    { }
}
