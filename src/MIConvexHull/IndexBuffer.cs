namespace MIConvexHull
{
    /// <summary>
    /// The index buffer.
    /// Used to generate triangles for graphics.
    /// </summary>
    internal class IndexBuffer : SimpleList<int> { }
}
