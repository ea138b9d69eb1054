// Stand-in for the Unity engine's maths types (Vector2, Vector3, Quaternion, Mathf, Color): only the
// members that the project calls, with Unity's conventions (left-handed axes, Euler angles applied
// z, then x, then y, eulerAngles read back in 0..360). Rotations hand on to System.Numerics.
using System.Globalization;
using Num = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float X, float Y)
        {
            x = X;
            y = Y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float X, float Y, float Z)
        {
            x = X;
            y = Y;
            z = Z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public float magnitude { get { return System.MathF.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 A, Vector3 B) { return new Vector3(A.x + B.x, A.y + B.y, A.z + B.z); }
        public static Vector3 operator -(Vector3 A, Vector3 B) { return new Vector3(A.x - B.x, A.y - B.y, A.z - B.z); }
        public static Vector3 operator -(Vector3 A) { return new Vector3(-A.x, -A.y, -A.z); }
        public static Vector3 operator *(Vector3 A, float B) { return new Vector3(A.x * B, A.y * B, A.z * B); }
        public static Vector3 operator *(float B, Vector3 A) { return A * B; }
        public static Vector3 operator /(Vector3 A, float B) { return new Vector3(A.x / B, A.y / B, A.z / B); }

        public static Vector3 Lerp(Vector3 A, Vector3 B, float T)
        {
            return A + (B - A) * Mathf.Clamp01(T);
        }

        public static float Distance(Vector3 A, Vector3 B)
        {
            return (A - B).magnitude;
        }

        internal Num.Vector3 ToNumerics() { return new Num.Vector3(x, y, z); }
        internal static Vector3 FromNumerics(Num.Vector3 V) { return new Vector3(V.X, V.Y, V.Z); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        private Num.Quaternion Value;

        private Quaternion(Num.Quaternion InValue)
        {
            Value = InValue;
        }

        public static Quaternion identity { get { return new Quaternion(Num.Quaternion.Identity); } }

        public static Quaternion Euler(float X, float Y, float Z)
        {
            // Yaw-pitch-roll is y * x * z, which applies z first, then x, then y, as Unity does.
            return new Quaternion(Num.Quaternion.CreateFromYawPitchRoll(Y * Mathf.Deg2Rad, X * Mathf.Deg2Rad, Z * Mathf.Deg2Rad));
        }

        public static Quaternion Euler(Vector3 Angles)
        {
            return Euler(Angles.x, Angles.y, Angles.z);
        }

        public static Quaternion LookRotation(Vector3 Forward, Vector3 Up)
        {
            Num.Vector3 F = Num.Vector3.Normalize(Forward.ToNumerics());
            Num.Vector3 R = Num.Vector3.Normalize(Num.Vector3.Cross(Up.ToNumerics(), F));
            Num.Vector3 U = Num.Vector3.Cross(F, R);
            // System.Numerics matrices take row vectors, so the rows are the rotated axes.
            var M = new Num.Matrix4x4(R.X, R.Y, R.Z, 0, U.X, U.Y, U.Z, 0, F.X, F.Y, F.Z, 0, 0, 0, 0, 1);
            return new Quaternion(Num.Quaternion.Normalize(Num.Quaternion.CreateFromRotationMatrix(M)));
        }

        public static Quaternion Lerp(Quaternion A, Quaternion B, float T)
        {
            return new Quaternion(Num.Quaternion.Lerp(A.Value, B.Value, Mathf.Clamp01(T)));
        }

        public static Quaternion Inverse(Quaternion A)
        {
            return new Quaternion(Num.Quaternion.Inverse(A.Value));
        }

        public static Quaternion operator *(Quaternion A, Quaternion B)
        {
            return new Quaternion(A.Value * B.Value);
        }

        public static Vector3 operator *(Quaternion A, Vector3 B)
        {
            return Vector3.FromNumerics(Num.Vector3.Transform(B.ToNumerics(), A.Value));
        }

        /// <summary>
        /// Read back from the rotated axes: the rotation matrix is Ry * Rx * Rz.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 F = this * Vector3.forward;
                Vector3 R = this * Vector3.right;
                Vector3 U = this * Vector3.up;
                float X = System.MathF.Asin(System.Math.Clamp(-F.y, -1f, 1f)) * Mathf.Rad2Deg;
                float Y = Mathf.Atan2(F.x, F.z) * Mathf.Rad2Deg;
                float Z = Mathf.Atan2(R.y, U.y) * Mathf.Rad2Deg;
                return new Vector3(Mathf.Repeat(X, 360f), Mathf.Repeat(Y, 360f), Mathf.Repeat(Z, 360f));
            }
        }

        public override string ToString()
        {
            return eulerAngles.ToString();
        }
    }

    public static class Mathf
    {
        public const float PI = System.MathF.PI;
        public const float Rad2Deg = 180f / PI;
        public const float Deg2Rad = PI / 180f;

        public static float Atan2(float Y, float X) { return System.MathF.Atan2(Y, X); }
        public static float Cos(float F) { return System.MathF.Cos(F); }
        public static float Abs(float F) { return System.MathF.Abs(F); }
        public static float Clamp01(float F) { return F < 0f ? 0f : F > 1f ? 1f : F; }

        public static float Repeat(float T, float Length)
        {
            float Result = T - System.MathF.Floor(T / Length) * Length;
            // Unity clamps to 0..Length instead, so a result that float rounding lifts to Length,
            // as T = -0.00000001 with Length 360 gives, is 360 there and 0 here.
            return Result >= Length ? 0f : Result;
        }

        /// <summary>
        /// The shortest signed difference from Current to Target, in -180..180.
        /// </summary>
        public static float DeltaAngle(float Current, float Target)
        {
            float Delta = Repeat(Target - Current, 360f);
            return Delta > 180f ? Delta - 360f : Delta;
        }

        public static float LerpAngle(float A, float B, float T)
        {
            return A + DeltaAngle(A, B) * Clamp01(T);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float R, float G, float B, float A)
        {
            r = R;
            g = G;
            b = B;
            a = A;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }
}
