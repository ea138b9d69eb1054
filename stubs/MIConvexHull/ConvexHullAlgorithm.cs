// Stand-in for the MIConvexHull library's hull algorithm, written from its caller in
// ConvexHull{TVertex,TFace}.cs: an incremental hull in any dimension from 2 up, each step adding
// the point farthest beyond a face.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MIConvexHull
{
    internal static class ConvexHullAlgorithm
    {
        private class Face
        {
            public int[] Vertices;
            public double[] Normal;
            public double Offset;

            public double Distance(double[] Point)
            {
                return Dot(Normal, Point) - Offset;
            }
        }

        internal static ConvexHull<TVertex, TFace> GetConvexHull<TVertex, TFace>(IList<TVertex> data, double PlaneDistanceTolerance)
            where TVertex : IVertex
            where TFace : ConvexFace<TVertex, TFace>, new()
        {
            int Dimension = data.Count > 0 && data[0].Position != null ? data[0].Position.Length : 0;
            if (Dimension < 2 || data.Any(v => v.Position == null || v.Position.Length != Dimension))
            {
                throw new ArgumentException("All vertices must have the same dimension, at least 2.");
            }
            if (data.Count < Dimension + 1)
            {
                throw new ArgumentException("A hull in " + Dimension + " dimensions needs at least " + (Dimension + 1) + " vertices.");
            }
            double[][] Points = data.Select(v => v.Position).ToArray();
            double[] Centre = Mean(Points, Enumerable.Range(0, Points.Length));
            // The farthest point from the centre comes first, so ties between points on one face
            // of the hull go to its corners.
            Func<int, double> FromCentre = i => Dot(Subtract(Points[i], Centre), Subtract(Points[i], Centre));

            List<int> Simplex = InitialSimplex(Points, Dimension, FromCentre, PlaneDistanceTolerance);
            double[] Inside = Mean(Points, Simplex);
            var Faces = new List<Face>();
            foreach (int Left in Simplex)
            {
                Faces.Add(MakeFace(Points, Simplex.Where(i => i != Left).ToArray(), Inside));
            }

            var Candidates = Enumerable.Range(0, Points.Length).Where(i => !Simplex.Contains(i)).ToList();
            while (true)
            {
                int Best = -1;
                double BestDistance = 0;
                foreach (int i in Candidates.ToArray())
                {
                    double Distance = Faces.Max(f => f.Distance(Points[i]));
                    if (Distance <= PlaneDistanceTolerance)
                    {
                        Candidates.Remove(i);
                    }
                    else if (Best < 0 || Distance > BestDistance + PlaneDistanceTolerance ||
                        (Distance >= BestDistance - PlaneDistanceTolerance && FromCentre(i) > FromCentre(Best)))
                    {
                        Best = i;
                        BestDistance = Distance;
                    }
                }
                if (Best < 0) { break; }
                Candidates.Remove(Best);

                // The visible faces go; each ridge that only one of them holds is on the horizon
                // and makes a new face with the point.
                var Visible = Faces.Where(f => f.Distance(Points[Best]) > PlaneDistanceTolerance).ToList();
                var Ridges = new Dictionary<string, int[]>();
                foreach (Face Seen in Visible)
                {
                    Faces.Remove(Seen);
                    foreach (int Left in Seen.Vertices)
                    {
                        int[] Ridge = Seen.Vertices.Where(i => i != Left).OrderBy(i => i).ToArray();
                        string Key = string.Join(",", Ridge);
                        if (!Ridges.Remove(Key)) { Ridges.Add(Key, Ridge); }
                    }
                }
                foreach (int[] Ridge in Ridges.Values)
                {
                    Faces.Add(MakeFace(Points, Ridge.Concat(new[] { Best }).ToArray(), Inside));
                }
            }

            // Faces here get only Vertices and Normal; MIConvexHull's own algorithm also fills
            // each face's Adjacency with its neighbouring faces.
            return new ConvexHull<TVertex, TFace>
            {
                Points = Faces.SelectMany(f => f.Vertices).Distinct().OrderBy(i => i).Select(i => data[i]).ToList(),
                Faces = Faces.Select(f => new TFace { Vertices = f.Vertices.Select(i => data[i]).ToArray(), Normal = f.Normal }).ToList()
            };
        }

        /// <summary>
        /// Dimension + 1 points, each the farthest from the span of those before it.
        /// </summary>
        private static List<int> InitialSimplex(double[][] Points, int Dimension, Func<int, double> FromCentre, double Tolerance)
        {
            var Chosen = new List<int> { Enumerable.Range(0, Points.Length).OrderByDescending(FromCentre).First() };
            var Basis = new List<double[]>();
            while (Chosen.Count <= Dimension)
            {
                int Best = -1;
                double[] BestRest = null;
                double BestLength = 0;
                for (int i = 0; i < Points.Length; i++)
                {
                    double[] Rest = Subtract(Points[i], Points[Chosen[0]]);
                    foreach (double[] Axis in Basis)
                    {
                        Rest = Subtract(Rest, Scale(Axis, Dot(Rest, Axis)));
                    }
                    double Length = Math.Sqrt(Dot(Rest, Rest));
                    if (Length > BestLength + Tolerance || (Best >= 0 && Length >= BestLength - Tolerance && FromCentre(i) > FromCentre(Best)))
                    {
                        Best = i;
                        BestRest = Rest;
                        BestLength = Length;
                    }
                }
                if (BestLength <= Tolerance)
                {
                    throw new ArgumentException("The vertices lie in a space of fewer than " + Dimension + " dimensions.");
                }
                Chosen.Add(Best);
                Basis.Add(Scale(BestRest, 1 / BestLength));
            }
            return Chosen;
        }

        /// <summary>
        /// The normal is the generalised cross product of the face's edges, turned away from Inside.
        /// </summary>
        private static Face MakeFace(double[][] Points, int[] Vertices, double[] Inside)
        {
            int Dimension = Inside.Length;
            double[][] Edges = Vertices.Skip(1).Select(v => Subtract(Points[v], Points[Vertices[0]])).ToArray();
            var Normal = new double[Dimension];
            for (int Column = 0; Column < Dimension; Column++)
            {
                double[][] Minor = Edges.Select(e => e.Where((x, i) => i != Column).ToArray()).ToArray();
                Normal[Column] = (Column % 2 == 0 ? 1 : -1) * Determinant(Minor);
            }
            Normal = Scale(Normal, 1 / Math.Sqrt(Dot(Normal, Normal)));
            var Result = new Face { Vertices = Vertices, Normal = Normal, Offset = Dot(Normal, Points[Vertices[0]]) };
            if (Result.Distance(Inside) > 0)
            {
                Result.Normal = Scale(Normal, -1);
                Result.Offset = -Result.Offset;
            }
            return Result;
        }

        private static double Determinant(double[][] Matrix)
        {
            double[][] M = Matrix.Select(r => (double[])r.Clone()).ToArray();
            double Result = 1;
            for (int Column = 0; Column < M.Length; Column++)
            {
                int Pivot = Enumerable.Range(Column, M.Length - Column).OrderByDescending(r => Math.Abs(M[r][Column])).First();
                if (M[Pivot][Column] == 0) { return 0; }
                if (Pivot != Column)
                {
                    double[] Swap = M[Pivot];
                    M[Pivot] = M[Column];
                    M[Column] = Swap;
                    Result = -Result;
                }
                Result *= M[Column][Column];
                for (int Row = Column + 1; Row < M.Length; Row++)
                {
                    M[Row] = Subtract(M[Row], Scale(M[Column], M[Row][Column] / M[Column][Column]));
                }
            }
            return Result;
        }

        private static double[] Mean(double[][] Points, IEnumerable<int> Indices)
        {
            double[] Sum = new double[Points[0].Length];
            int Count = 0;
            foreach (int i in Indices)
            {
                Sum = Sum.Zip(Points[i], (a, b) => a + b).ToArray();
                Count++;
            }
            return Scale(Sum, 1.0 / Count);
        }

        private static double Dot(double[] A, double[] B) { return A.Zip(B, (a, b) => a * b).Sum(); }
        private static double[] Subtract(double[] A, double[] B) { return A.Zip(B, (a, b) => a - b).ToArray(); }
        private static double[] Scale(double[] A, double F) { return A.Select(a => a * F).ToArray(); }
    }
}
