/*
 * Checks the MIConvexHull library on a 2D square and a 3D unit cube, each padded with points that
 * lie on the boundary or inside, so the hull must keep only the corners. Both the untyped
 * ConvexHull.Create and the generic overload with DefaultConvexFace faces are tested. Input that
 * is null, too small, collinear, coplanar or of mixed dimension must throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MIConvexHull;
using Xunit;

public class ConvexHullTests
{
    /// <summary>
    /// The four corners come first, then the edge midpoint (1, 0) and the centre (1, 1), which the
    /// hull must drop. The test matches hull points to these arrays by reference through
    /// Array.IndexOf.
    /// </summary>
    private static readonly double[][] Square = { new[] { 0.0, 0 }, new[] { 2.0, 0 }, new[] { 2.0, 2 }, new[] { 0.0, 2 }, new[] { 1.0, 0 }, new[] { 1.0, 1 } };

    private static List<DefaultVertex> Cube()
    {
        var Points = new List<double[]>();
        for (int i = 0; i < 8; i++)
        {
            // Bits 0, 1 and 2 of i give x, y and z, so i from 0 to 7 walks the eight corners; for
            // example, i = 5 gives (1, 0, 1).
            Points.Add(new double[] { i & 1, (i >> 1) & 1, (i >> 2) & 1 });
        }
        Points.AddRange(new[] { new[] { 0.5, 0.5, 0 }, new[] { 0.5, 0.5, 1 }, new[] { 0, 0.5, 0.5 }, new[] { 0.5, 0.5, 0.5 }, new[] { 0.2, 0.7, 0.4 } });
        return Points.Select(p => new DefaultVertex { Position = p }).ToList();
    }

    [Fact]
    public void SquareHullHasItsCornersAndEdges()
    {
        var Hull = ConvexHull.Create(Square);
        Assert.Equal(new[] { 0, 1, 2, 3 }, Hull.Points.Select(p => Array.IndexOf(Square, p.Position)));
        Assert.Equal(4, Hull.Faces.Count());
        Assert.All(Hull.Faces, f => Assert.Equal(2, f.Vertices.Length));
    }

    [Fact]
    public void CubeHullHasItsCornersAndTwelveOutwardTriangles()
    {
        List<DefaultVertex> Points = Cube();
        var Hull = ConvexHull.Create(Points);
        var Typed = ConvexHull.Create<DefaultVertex, DefaultConvexFace<DefaultVertex>>(Points);
        foreach (var Faces in new[] { Hull.Faces, Typed.Faces })
        {
            Assert.Equal(12, Faces.Count());
            // Every normal points away from the cube's centre.
            Assert.All(Faces, f => Assert.True(f.Normal.Zip(f.Vertices[0].Position, (n, p) => n * (p - 0.5)).Sum() > 0));
        }
        // The hull points must equal the first eight vertices, the corners, in input order.
        Assert.Equal(Points.Take(8), Hull.Points);
        Assert.Equal(Points.Take(8), Typed.Points);
    }

    [Fact]
    public void InputThatMakesNoHullThrows()
    {
        Assert.Throws<ArgumentNullException>(() => ConvexHull.Create((IList<double[]>)null));
        Assert.Throws<ArgumentNullException>(() => ConvexHull.Create((IList<DefaultVertex>)null));
        // Two points, four points on one line, the cube's z = 0 face (four corners and the face
        // centre, all on one plane) and points of differing dimension all throw ArgumentException.
        Assert.Throws<ArgumentException>(() => ConvexHull.Create(Square.Take(2).ToList()));
        Assert.Throws<ArgumentException>(() => ConvexHull.Create(new[] { new[] { 0.0, 0 }, new[] { 1.0, 1 }, new[] { 2.0, 2 }, new[] { 3.0, 3 } }));
        Assert.Throws<ArgumentException>(() => ConvexHull.Create(Cube().Where(v => v.Position[2] == 0).ToList()));
        Assert.Throws<ArgumentException>(() => ConvexHull.Create(new[] { new[] { 0.0, 0 }, new[] { 1.0, 0 }, new[] { 0.0, 1, 0 } }));
    }
}
