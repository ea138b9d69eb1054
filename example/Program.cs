/*
 * Builds the scene, runs one frame, then reads commands from standard input until end of input or
 * "quit", echoing each trimmed line and passing its words to Execute; OnApplicationQuit goes to
 * every object at the end. Execute reaches scene components by reflection: Resolve finds the
 * component named by a path's first part and walks its members, Member wraps a public property or
 * field, and Parse turns words into values. A failing command prints its error and the loop goes
 * on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the host's part that Unity would: builds the scene, runs frames of 1/60 s and takes one
/// command a line from standard input (see the README).
/// </summary>
public static class Program
{
    public static void Main()
    {
        SceneBuilder.Build();
        EngineLoop.RunFrame();
        string Line;
        while ((Line = Console.ReadLine()) != null && Line.Trim() != "quit")
        {
            if (Line.Trim() == "") { continue; }
            Console.WriteLine("> " + Line.Trim());
            try
            {
                Execute(Line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception Error)
            {
                // Method.Invoke wraps a called method's exception in TargetInvocationException, so
                // the inner one's message is printed when there is one.
                Console.WriteLine("error: " + (Error.InnerException ?? Error).Message);
            }
        }
        EngineLoop.SendToAll("OnApplicationQuit");
    }

    private static void Execute(string[] Words)
    {
        switch (Words[0])
        {
            case "frames":
                EngineLoop.RunFrames(int.Parse(Words[1]));
                break;
            case "key":
                // The key name must match a KeyCode member exactly, as in "key JoystickButton1".
                Input.KeysDown.Add(Enum.Parse<KeyCode>(Words[1]));
                break;
            case "focus":
                EngineLoop.SendToAll("OnApplicationFocus", bool.Parse(Words[1]));
                break;
            case "collide":
                Collider Player = VehicleManager.Instance.GetActiveVehicle().Container.GetComponent<Collider>();
                GameObject.Find(Words[1]).SendMessage("OnCollisionEnter", new Collision(Player));
                break;
            case "show":
                // show resolves the whole path, as in "show ScreenManager.CurrentScreen".
                Console.WriteLine(Words[1] + " = " + Format(Resolve(Words[1].Split('.'), 0)));
                break;
            case "set":
                string[] Path = Words[1].Split('.');
                // set resolves all but the last part and assigns the rest of the line to it: "set
                // FuelManager.Fuel 30" finds the FuelManager component and stores 30f in Fuel.
                object Owner = Resolve(Path, 1);
                Member(Owner, Path[Path.Length - 1], (m, t) => m.SetValue(t, Parse(string.Join(" ", Words.Skip(2)), m.Type)));
                break;
            default:
                string[] Call = Words[0].Split('.');
                object Target = Resolve(Call, 1);
                // Any other command calls a method: for "ScreenManager.SetScreen Pause true" the
                // first public SetScreen with at least two parameters is taken, and parameters
                // past the given words get their default values.
                MethodInfo Method = Target.GetType().GetMethods().First(m => m.Name == Call[1] && m.GetParameters().Length >= Words.Length - 1);
                object[] Args = Method.GetParameters().Select((p, i) => i + 1 < Words.Length ? Parse(Words[i + 1], p.ParameterType) : p.DefaultValue).ToArray();
                object Result = Method.Invoke(Target, Args);
                if (Method.ReturnType != typeof(void)) { Console.WriteLine(Format(Result)); }
                break;
        }
    }

    /// <summary>
    /// The scene's component of the first word's type, then each member of the path but the last
    /// Skip ones.
    /// </summary>
    private static object Resolve(string[] Path, int Skip)
    {
        // The type is found by simple name in GameManager's assembly; the true argument lets a
        // component on an inactive object be found too.
        Type Wanted = typeof(GameManager).Assembly.GetTypes().First(t => t.Name == Path[0]);
        object Value = UnityEngine.Object.FindObjectOfType(Wanted, true);
        if (Value == null) { throw new Exception("no " + Path[0] + " in the scene"); }
        for (int i = 1; i < Path.Length - Skip; i++)
        {
            Member(Value, Path[i], (m, t) => Value = m.GetValue(t));
        }
        return Value;
    }

    private class MemberAccess
    {
        public Type Type;
        public Func<object, object> GetValue;
        public Action<object, object> SetValue;
    }

    private static void Member(object Owner, string Name, Action<MemberAccess, object> Use)
    {
        const BindingFlags Flags = BindingFlags.Public | BindingFlags.Instance;
        // Only public instance members count, so static ones such as Instance are not found; a
        // property wins over a field of the same name.
        PropertyInfo Property = Owner.GetType().GetProperty(Name, Flags);
        FieldInfo Field = Owner.GetType().GetField(Name, Flags);
        if (Property == null && Field == null) { throw new Exception("no member " + Name + " on " + Owner.GetType().Name); }
        Use(Property != null
            ? new MemberAccess { Type = Property.PropertyType, GetValue = Property.GetValue, SetValue = Property.SetValue }
            : new MemberAccess { Type = Field.FieldType, GetValue = Field.GetValue, SetValue = Field.SetValue }, Owner);
    }

    /// <summary>
    /// Numbers, true/false, enum names, or x,y,z for a Vector3.
    /// </summary>
    private static object Parse(string Text, Type Wanted)
    {
        if (Wanted.IsEnum) { return Enum.Parse(Wanted, Text); }
        if (Wanted == typeof(Vector3))
        {
            float[] Parts = Text.Split(',').Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(Parts[0], Parts[1], Parts[2]);
        }
        // Everything else goes through Convert.ChangeType with the invariant culture, so "true"
        // becomes a bool and "2.5" a float with a dot in any locale.
        return Convert.ChangeType(Text, Wanted, CultureInfo.InvariantCulture);
    }

    private static string Format(object Value)
    {
        var Obj = Value as GameObject;
        // A GameObject prints with its own shown state; other values use the invariant culture.
        if (Obj != null) { return Obj.name + (Obj.activeSelf ? " (shown)" : " (hidden)"); }
        return Value == null ? "null" : Convert.ToString(Value, CultureInfo.InvariantCulture);
    }
}
