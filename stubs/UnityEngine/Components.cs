// Stand-in for the Unity engine's components and physics types: Camera, Renderer, Material,
// Rigidbody, Collider, Collision, LayerMask, Physics (rays hit only the flat height of an active
// Terrain), Terrain, AudioSource and AudioMixer. Nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float[] layerCullDistances { get; set; } = new float[32];
    }

    public class Material
    {
        public Vector2 mainTextureOffset { get; set; }

        public Material() { }

        /// <summary>
        /// Copies only mainTextureOffset, whereas Unity's copy constructor copies every property
        /// and the shader.
        /// </summary>
        public Material(Material Source)
        {
            mainTextureOffset = Source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        private Material OwnMaterial;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        /// <summary>
        /// This renderer's own copy of the shared material, made on first use.
        /// </summary>
        public Material material
        {
            get
            {
                if (OwnMaterial == null)
                {
                    OwnMaterial = new Material(sharedMaterial);
                    sharedMaterial = OwnMaterial;
                }
                return OwnMaterial;
            }
        }
    }

    public enum RigidbodyInterpolation
    {
        None,
        Interpolate,
        Extrapolate
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public int solverIterations { get; set; } = 6;
        public int solverVelocityIterations { get; set; } = 1;
        public RigidbodyInterpolation interpolation { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float drag { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>
        /// A sleeping body is at rest until something wakes it.
        /// </summary>
        public void Sleep()
        {
            velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
        }
    }

    public class Collider : Component { }

    public class Collision
    {
        public Collision(Collider Other)
        {
            collider = Other;
        }

        public Collider collider { get; private set; }
    }

    public struct LayerMask
    {
        private static readonly string[] BuiltInLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;

        public static implicit operator int(LayerMask Mask) { return Mask.value; }
        public static implicit operator LayerMask(int Value) { return new LayerMask { value = Value }; }

        public static int NameToLayer(string LayerName)
        {
            // Only built-in layer names are known, so a project's own layer gives -1 here, where
            // Unity returns its index.
            return LayerName == "" ? -1 : System.Array.IndexOf(BuiltInLayers, LayerName);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit on the flat surface of an active Terrain, at its object's height.
        /// </summary>
        public static bool Raycast(Vector3 Origin, Vector3 Direction, out RaycastHit Hit)
        {
            // Unlike Unity, colliders are never hit and the ray has no length limit.
            Hit = new RaycastHit { distance = float.MaxValue };
            Vector3 Unit = Direction / Direction.magnitude;
            foreach (Terrain Ground in Object.FindObjectsOfType<Terrain>())
            {
                float Distance = Unit.y == 0f ? -1f : (Ground.transform.position.y - Origin.y) / Unit.y;
                if (Distance >= 0f && Distance < Hit.distance)
                {
                    Hit.distance = Distance;
                    Hit.point = Origin + Unit * Distance;
                }
            }
            return Hit.distance != float.MaxValue;
        }
    }

    public class Terrain : Behaviour
    {
        public float heightmapPixelError { get; set; } = 5f;
        public float basemapDistance { get; set; } = 1000f;
        public float detailObjectDistance { get; set; } = 80f;
        public float detailObjectDensity { get; set; } = 1f;
        public float treeDistance { get; set; } = 5000f;
    }

    public class AudioSource : Behaviour
    {
        private bool IsPaused;
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Pause, since no clip ever reaches its end, whereas Unity
        /// clears it when a non-looping clip finishes.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            IsPaused = false;
        }

        public void Pause()
        {
            IsPaused = isPlaying || IsPaused;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = isPlaying || IsPaused;
            IsPaused = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> Parameters = new Dictionary<string, float>();

        public bool SetFloat(string Name, float Value)
        {
            // Accepts any name and returns true, where Unity returns false for a parameter that
            // the mixer does not expose.
            Parameters[Name] = Value;
            return true;
        }

        public bool GetFloat(string Name, out float Value)
        {
            return Parameters.TryGetValue(Name, out Value);
        }
    }
}
