// Stand-in for the Unity engine's player loop, with the coroutine yield instructions. The host calls
// RunFrame for each frame of 1/60 s and ClearScene between scenes. No rendering, no physics solver:
// a non-kinematic Rigidbody only moves by its velocity.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class WaitForEndOfFrame { }

    public class WaitForSecondsRealtime
    {
        public float waitTime;

        public WaitForSecondsRealtime(float Time)
        {
            waitTime = Time;
        }
    }

    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<Routine> Routines = new List<Routine>();
        private static readonly Dictionary<string, MethodInfo> Methods = new Dictionary<string, MethodInfo>();

        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public bool AtEndOfFrame;
            public float ResumeAt;
            public int SteppedFrame;
        }

        /// <summary>
        /// Awake and OnEnable for behaviours newly active, Start, the rigidbodies' move, Update,
        /// coroutines, LateUpdate, then coroutines waiting for the end of the frame.
        /// </summary>
        public static void RunFrame()
        {
            Time.frameCount++;
            // Every frame is exactly FrameTime long, so deltaTime and realtimeSinceStartup follow
            // the frame count, not the real clock as in Unity.
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.realtimeSinceStartup += FrameTime;
            foreach (MonoBehaviour Part in Behaviours.ToArray())
            {
                if (!Part.HasAwoken && Part.gameObject.activeInHierarchy)
                {
                    Part.HasAwoken = true;
                    Call(Part, "Awake");
                }
            }
            foreach (MonoBehaviour Part in Behaviours.ToArray())
            {
                bool IsEnabled = Part.HasAwoken && IsRunning(Part);
                if (IsEnabled && !Part.WasEnabled)
                {
                    Call(Part, "OnEnable");
                }
                // No OnDisable is sent when a behaviour turns off, unlike Unity.
                Part.WasEnabled = IsEnabled;
            }
            foreach (MonoBehaviour Part in Behaviours.ToArray())
            {
                if (!Part.HasStarted && Part.WasEnabled && IsRunning(Part))
                {
                    Part.HasStarted = true;
                    Call(Part, "Start");
                }
            }
            foreach (Rigidbody Body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!Body.isKinematic)
                {
                    Body.position += Body.velocity * Time.deltaTime;
                }
            }
            SendToRunning("Update");
            StepRoutines(false);
            SendToRunning("LateUpdate");
            StepRoutines(true);
            Input.KeysDown.Clear();
        }

        public static void RunFrames(int Count)
        {
            for (int i = 0; i < Count; i++)
            {
                RunFrame();
            }
        }

        /// <summary>
        /// Destroys every object and resets Time, as loading a new scene does.
        /// </summary>
        public static void ClearScene()
        {
            while (Objects.Count > 0)
            {
                Object.Destroy(Objects[0]);
            }
            Behaviours.Clear();
            Routines.Clear();
            Input.KeysDown.Clear();
            // Unity keeps timeScale across scene loads; this resets it to 1.
            Time.timeScale = 1f;
            Time.timeSinceLevelLoad = 0f;
        }

        /// <summary>
        /// Sends a message such as OnApplicationFocus to every behaviour that has awoken.
        /// </summary>
        public static void SendToAll(string MethodName, object Value = null)
        {
            foreach (MonoBehaviour Part in Behaviours.ToArray())
            {
                if (Part.HasAwoken && !Part.IsDestroyed) { Call(Part, MethodName, Value); }
            }
        }

        private static bool IsRunning(MonoBehaviour Part)
        {
            return !Part.IsDestroyed && Part.enabled && Part.gameObject.activeInHierarchy;
        }

        private static void SendToRunning(string MethodName)
        {
            foreach (MonoBehaviour Part in Behaviours.ToArray())
            {
                if (Part.HasStarted && IsRunning(Part)) { Call(Part, MethodName); }
            }
        }

        internal static void Call(Component Target, string MethodName, object Value = null)
        {
            string Key = Target.GetType().FullName + "." + MethodName;
            MethodInfo Method;
            if (!Methods.TryGetValue(Key, out Method))
            {
                Method = Target.GetType().GetMethod(MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Methods[Key] = Method;
            }
            if (Method == null) { return; }
            Method.Invoke(Target, Method.GetParameters().Length == 0 ? null : new object[] { Value });
        }

        internal static void StartCoroutine(MonoBehaviour Owner, IEnumerator Body)
        {
            Step(new Routine { Owner = Owner, Body = Body });
        }

        private static void Step(Routine Running)
        {
            Running.SteppedFrame = Time.frameCount;
            if (!Running.Body.MoveNext())
            {
                Routines.Remove(Running);
                return;
            }
            if (!Routines.Contains(Running)) { Routines.Add(Running); }
            // Any other yielded value, WaitForSeconds included, resumes on the next frame, whereas
            // Unity waits for it.
            var Wait = Running.Body.Current as WaitForSecondsRealtime;
            Running.AtEndOfFrame = Running.Body.Current is WaitForEndOfFrame;
            Running.ResumeAt = Wait == null ? 0f : Time.realtimeSinceStartup + Wait.waitTime;
        }

        private static void StepRoutines(bool EndOfFrame)
        {
            foreach (Routine Running in Routines.ToArray())
            {
                // Deactivating the owner's object does not stop its coroutines here, unlike Unity;
                // only destruction does.
                if (Running.Owner.IsDestroyed)
                {
                    Routines.Remove(Running);
                }
                else if (Running.AtEndOfFrame == EndOfFrame && (EndOfFrame || Running.SteppedFrame != Time.frameCount) &&
                    Time.realtimeSinceStartup >= Running.ResumeAt - 0.0001f)
                {
                    Step(Running);
                }
            }
        }
    }
}
