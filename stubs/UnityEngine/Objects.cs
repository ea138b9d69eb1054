// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and ContextMenuAttribute. Activation messages (Awake, OnEnable, Start) are sent by
// EngineLoop at the start of the next frame, not at the moment an object is shown or added.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool IsDestroyed;

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object A, Object B)
        {
            bool ANull = ReferenceEquals(A, null) || A.IsDestroyed;
            bool BNull = ReferenceEquals(B, null) || B.IsDestroyed;
            return ANull || BNull ? ANull && BNull : ReferenceEquals(A, B);
        }

        public static bool operator !=(Object A, Object B)
        {
            return !(A == B);
        }

        public override bool Equals(object Other)
        {
            return Other is Object && this == (Object)Other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies the object, its components (field by field) and its children.
        /// </summary>
        public static GameObject Instantiate(GameObject Original, Vector3 Position, Quaternion Rotation)
        {
            GameObject Copy = Clone(Original, null);
            Copy.transform.position = Position;
            Copy.transform.rotation = Rotation;
            return Copy;
        }

        private static GameObject Clone(GameObject Original, Transform Parent)
        {
            var Copy = new GameObject(Original.name + (Parent == null ? "(Clone)" : ""));
            Copy.layer = Original.layer;
            Copy.SetActive(Original.activeSelf);
            Copy.transform.parent = Parent;
            Copy.transform.localPosition = Original.transform.localPosition;
            Copy.transform.localRotation = Original.transform.localRotation;
            Copy.transform.localScale = Original.transform.localScale;
            foreach (Component Part in Original.Components)
            {
                if (!(Part is Transform))
                {
                    // MemberwiseClone also copies the awoken and started flags, so a clone of a
                    // behaviour that has already run gets no Awake or Start, and fields that point
                    // into the original still point there; Unity gives the clone its own Awake and
                    // remaps such references to the copy.
                    Copy.Attach((Component)Part.MemberwiseClone());
                }
            }
            for (int i = 0; i < Original.transform.childCount; i++)
            {
                Clone(Original.transform.GetChild(i).gameObject, Copy.transform);
            }
            return Copy;
        }

        public static void Destroy(Object Obj)
        {
            // Only a GameObject is destroyed, at once and without OnDisable or OnDestroy; Unity
            // also removes a single component and delays destruction until after the current
            // Update loop.
            var Target = Obj as GameObject;
            if (Target == null) { return; }
            while (Target.transform.childCount > 0)
            {
                Destroy(Target.transform.GetChild(0).gameObject);
            }
            Target.transform.parent = null;
            Target.IsDestroyed = true;
            foreach (Component Part in Target.Components)
            {
                Part.IsDestroyed = true;
            }
            EngineLoop.Objects.Remove(Target);
        }

        public static Object FindObjectOfType(System.Type Wanted, bool IncludeInactive = false)
        {
            foreach (GameObject Obj in EngineLoop.Objects)
            {
                foreach (Component Part in Obj.Components)
                {
                    if (Wanted.IsInstanceOfType(Part) && (IncludeInactive || Obj.activeInHierarchy)) { return Part; }
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            var Found = new List<T>();
            foreach (GameObject Obj in EngineLoop.Objects)
            {
                // Only the first matching component of each object is found, whereas Unity returns
                // all of them.
                T Part = Obj.GetComponent<T>();
                if (Part != null && Obj.activeInHierarchy) { Found.Add(Part); }
            }
            return Found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool IsActive = true;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string Name = "New Game Object")
        {
            name = Name;
            transform = AddComponent<Transform>();
            EngineLoop.Objects.Add(this);
        }

        public bool activeSelf { get { return IsActive; } }

        public bool activeInHierarchy
        {
            get { return IsActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool Value)
        {
            IsActive = Value;
        }

        public static GameObject Find(string Name)
        {
            // An exact name only; Unity also accepts a slash-separated path through the hierarchy.
            return EngineLoop.Objects.Find(Obj => Obj.name == Name && Obj.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var Part = new T();
            Attach(Part);
            return Part;
        }

        internal void Attach(Component Part)
        {
            Part.gameObject = this;
            Components.Add(Part);
            if (Part is MonoBehaviour)
            {
                EngineLoop.Behaviours.Add((MonoBehaviour)Part);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component Part in Components)
            {
                if (Part is T) { return (T)(object)Part; }
            }
            return default(T);
        }

        /// <summary>
        /// Calls the named method, public or not, on every component of this object that has it.
        /// </summary>
        public void SendMessage(string MethodName, object Value = null)
        {
            // Components of inactive objects are reached too, and a missing receiver is skipped
            // silently, whereas Unity skips inactive objects and by default logs an error when no
            // component has the method.
            foreach (Component Part in Components.ToArray())
            {
                EngineLoop.Call(Part, MethodName, Value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// This object's and its active descendants' components of that type.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var Found = new List<T>();
            Collect(transform, Found);
            return Found.ToArray();
        }

        private static void Collect<T>(Transform Node, List<T> Found)
        {
            if (!Node.gameObject.activeInHierarchy) { return; }
            foreach (Component Part in Node.gameObject.Components)
            {
                if (Part is T) { Found.Add((T)(object)Part); }
            }
            for (int i = 0; i < Node.childCount; i++)
            {
                Collect(Node.GetChild(i), Found);
            }
        }
    }

    /// <summary>
    /// World position and rotation derive from the parent's; scale is not carried down.
    /// </summary>
    public class Transform : Component
    {
        private Transform Parent;
        private readonly List<Transform> Children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// Like Unity's parent setter, the world position and rotation stay as they were.
        /// </summary>
        public Transform parent
        {
            get { return Parent; }
            set
            {
                Vector3 OldPosition = position;
                Quaternion OldRotation = rotation;
                if (Parent != null) { Parent.Children.Remove(this); }
                Parent = value;
                if (Parent != null) { Parent.Children.Add(this); }
                position = OldPosition;
                rotation = OldRotation;
            }
        }

        public Vector3 position
        {
            get { return Parent == null ? localPosition : Parent.position + Parent.rotation * localPosition; }
            set { localPosition = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * (value - Parent.position); }
        }

        public Quaternion rotation
        {
            get { return Parent == null ? localRotation : Parent.rotation * localRotation; }
            set { localRotation = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public int childCount { get { return Children.Count; } }

        public Transform GetChild(int Index)
        {
            return Children[Index];
        }

        /// <summary>
        /// Turns by the Euler angles around the object's own axes.
        /// </summary>
        public void Rotate(Vector3 Angles)
        {
            localRotation = localRotation * Quaternion.Euler(Angles);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool HasAwoken;
        internal bool HasStarted;
        internal bool WasEnabled;

        public void StartCoroutine(IEnumerator Routine)
        {
            // Starts even on an inactive object, where Unity refuses with an error, and returns no
            // Coroutine.
            EngineLoop.StartCoroutine(this, Routine);
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class ContextMenuAttribute : System.Attribute
    {
        public ContextMenuAttribute(string ItemName) { }
    }
}
