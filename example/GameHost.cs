// The host: what the Unity player does around the game's scripts, as a small API for the example program and
// the tests. It starts a game on a platform (engine reset, platform, data folder, pads connected, scene builder
// for level loads, the main scene), runs frames at 1/60 s, and presses and holds named keys and buttons.
// Input names: a Unity KeyCode name, or the platform's pads as README.md ("The start") lists them.
using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;

public static class GameHost
{
    /// <summary>The platform of the running game.</summary>
    public static CustomRuntimePlatforms Platform { get; private set; }

    /// <summary>Named inputs besides KeyCode names: name (lower case) to its press/release.</summary>
    public static readonly Dictionary<string, Action<bool>> Inputs = new Dictionary<string, Action<bool>>();

    /// <summary>Called with each new screen (the ScreenManager's current state) once a frame has run.</summary>
    public static event Action<string> ScreenChanged;

    private static readonly Dictionary<string, int> held = new Dictionary<string, int>();
    private static string lastScreen;

    /// <summary>The ScreenManager's current state, e.g. "TitleScreen" (null before the first change).</summary>
    public static string CurrentScreen
    {
        get { return MainScene.Screens == null ? null : MainScene.Screens.GetCurrentStateName(); }
    }

    /// <summary>True once the game called Application.Quit.</summary>
    public static bool QuitRequested
    {
        get { return EngineHost.QuitRequested; }
    }

    /// <summary>The platform as the game reads it from the command line (wii, ps4, ps3, xbox, else Standalone).</summary>
    public static CustomRuntimePlatforms PlatformFromCommandLine()
    {
        return EnvironmentVariableChecker.GetPlatformFromCommandLine();
    }

    /// <summary>What Application.platform reports on that platform.</summary>
    public static RuntimePlatform EnginePlatform(CustomRuntimePlatforms platform)
    {
        switch (platform)
        {
            case CustomRuntimePlatforms.Wii: return RuntimePlatform.WiiU;
            case CustomRuntimePlatforms.PS4: return RuntimePlatform.PS4;
            case CustomRuntimePlatforms.PS3: return RuntimePlatform.PS3;
            case CustomRuntimePlatforms.XBox: return RuntimePlatform.XboxOne;
            default: return RuntimePlatform.WindowsPlayer;
        }
    }

    /// <summary>
    /// Starts a game: the engine emptied, its platform and data folder (a fresh temporary one when null) set, the
    /// platform's pads connected, level loads answered by Levels, and the main scene built. Nothing runs until the
    /// first frame. Subscribe to EngineHost.Log and ScreenChanged after this (the reset drops their handlers).
    /// </summary>
    public static void Start(CustomRuntimePlatforms platform, string dataPath = null)
    {
        EngineHost.Reset();
        EngineHost.Platform = EnginePlatform(platform);
        if (dataPath != null)
        {
            System.IO.Directory.CreateDirectory(dataPath);
            EngineHost.PersistentDataPath = dataPath;
        }
        Platform = platform;
        held.Clear();
        lastScreen = null;
        ScreenChanged = null;
        ConnectPads(platform);
        contacts.Clear();
        EngineHost.PhysicsStep += SendStays;
        Levels.Register();
        MainScene.Build(platform);
    }

    /// <summary>Runs frames; the inputs held are down during each, and each one's count goes down by one.</summary>
    public static void RunFrames(int count)
    {
        for (int i = 0; i < count && !EngineHost.QuitRequested; i++)
        {
            RunFrame();
        }
    }

    public static void RunFrame()
    {
        List<string> released = new List<string>();
        foreach (string name in new List<string>(held.Keys))
        {
            if (held[name] <= 0)
            {
                SetInput(name, false);
                released.Add(name);
            }
            else
            {
                held[name]--;
            }
        }
        foreach (string name in released)
        {
            held.Remove(name);
        }

        EngineHost.RunFrame();

        string screen = CurrentScreen;
        if (screen != lastScreen)
        {
            lastScreen = screen;
            if (ScreenChanged != null)
            {
                ScreenChanged(screen);
            }
        }
    }

    /// <summary>Presses an input for one frame and runs it, then the frame that releases it (2 frames).</summary>
    public static void Press(string name)
    {
        Hold(name, 1);
    }

    /// <summary>Holds an input down for frames frames, then runs the frame that releases it (frames + 1 in all).</summary>
    public static void Hold(string name, int frames)
    {
        SetInput(name, true);
        held[name] = frames;
        RunFrames(frames + 1);
    }

    /// <summary>Sets a Unity input axis (e.g. "joystick 1 analog 6") to value for frames frames, then back to 0.</summary>
    public static void HoldAxis(string axis, float value, int frames)
    {
        EngineHost.SetAxis(axis, value);
        RunFrames(frames);
        EngineHost.SetAxis(axis, 0f);
        RunFrames(1);
    }

    /// <summary>
    /// Wii U: holds the sticks of the GamePad ("Pad1", "Pad") or of Pro Controller N ("ProN", connected when first
    /// used) at left and right (each axis from -1 to 1) for frames frames, then centres them.
    /// </summary>
    public static void HoldSticks(string pad, Vector2 left, Vector2 right, int frames)
    {
        string name = pad.ToLowerInvariant();
        int n;
        Action<Vector2, Vector2> set;
        if (Platform == CustomRuntimePlatforms.Wii && (name == "pad" || name == "pad1"))
        {
            set = WiiUInput.GetGamePad().SetSticks;
        }
        else if (Platform == CustomRuntimePlatforms.Wii && name.StartsWith("pro") && int.TryParse(name.Substring(3), out n) && n >= 1 && n <= PadCount)
        {
            WiiUInput.SetProControllerConnected((uint)(n - 1), true);
            set = WiiUInput.GetProController((uint)(n - 1)).SetSticks;
        }
        else
        {
            throw new ArgumentException("no Wii U sticks " + pad + " on " + Platform);
        }
        set(left, right);
        RunFrames(frames);
        set(Vector2.zero, Vector2.zero);
        RunFrames(1);
    }

    // ---- the host's physics: collisions are not detected; the host plays the ones asked for, and keeps them ----

    /// <summary>
    /// The active object at path: its name, or the names of some of its parents in order and then its own, e.g.
    /// "Player1/Tusk" (the tusk somewhere below Player1); null when there is none.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.name != names[names.Length - 1])
            {
                continue;
            }
            int i = names.Length - 2;
            for (Transform parent = t.parent; i >= 0 && parent != null; parent = parent.parent)
            {
                if (parent.name == names[i])
                {
                    i--;
                }
            }
            if (i < 0)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Plays a collision between a and b (each must have a Collider): OnCollisionEnter goes to each side's object,
    /// and to its Rigidbody's object when that is another, with the other side's collider; a moves at velocity
    /// relative to b. While their colliders touch (each taken as a sphere, as the physics queries take it),
    /// OnCollisionStay follows on each physics step.
    /// </summary>
    public static void Collide(GameObject a, GameObject b, Vector3 velocity)
    {
        Collider ca = ColliderOf(a);
        Collider cb = ColliderOf(b);
        DeliverCollision("OnCollisionEnter", ca, cb, velocity);
        Touch(ca, cb, velocity, false);
    }

    /// <summary>
    /// Plays a and b overlapping (enter true) or parting (false): OnTriggerEnter/Exit on both sides, as Collide;
    /// from entering until parting, OnTriggerStay on each physics step.
    /// </summary>
    public static void Trigger(GameObject a, GameObject b, bool enter)
    {
        Collider ca = ColliderOf(a);
        Collider cb = ColliderOf(b);
        string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
        Deliver(ca, message, cb);
        Deliver(cb, message, ca);
        contacts.RemoveAll(c => (c.A == ca && c.B == cb) || (c.A == cb && c.B == ca));
        if (enter)
        {
            Touch(ca, cb, Vector3.zero, true);
        }
    }

    /// <summary>A pair in touch: a trigger until it parts, a collision while its colliders touch.</summary>
    private sealed class Contact
    {
        public Collider A, B;
        public Vector3 Velocity;
        public bool IsTrigger;
    }

    private static readonly List<Contact> contacts = new List<Contact>();

    private static void Touch(Collider a, Collider b, Vector3 velocity, bool isTrigger)
    {
        if (!contacts.Exists(c => (c.A == a && c.B == b) || (c.A == b && c.B == a)))
        {
            contacts.Add(new Contact { A = a, B = b, Velocity = velocity, IsTrigger = isTrigger });
        }
    }

    /// <summary>
    /// Each physics step: the Stay message to both sides of every pair still in touch. A pair whose collider is gone,
    /// switched off or on an inactive object is dropped, and a collision once its colliders no longer touch.
    /// </summary>
    private static void SendStays()
    {
        foreach (Contact c in contacts.ToArray())
        {
            bool gone = c.A == null || c.B == null || !c.A.enabled || !c.B.enabled || !c.A.gameObject.activeInHierarchy || !c.B.gameObject.activeInHierarchy;
            if (gone || (!c.IsTrigger && (c.A.transform.position - c.B.transform.position).magnitude > Radius(c.A) + Radius(c.B)))
            {
                contacts.Remove(c);
            }
            else if (c.IsTrigger)
            {
                Deliver(c.A, "OnTriggerStay", c.B);
                Deliver(c.B, "OnTriggerStay", c.A);
            }
            else
            {
                DeliverCollision("OnCollisionStay", c.A, c.B, c.Velocity);
            }
        }
    }

    private static void DeliverCollision(string message, Collider a, Collider b, Vector3 velocity)
    {
        Vector3 point = (a.transform.position + b.transform.position) * 0.5f;
        Vector3 normal = (a.transform.position - b.transform.position).normalized;
        Deliver(a, message, new Collision(b, velocity, new ContactPoint(point, normal)));
        Deliver(b, message, new Collision(a, velocity * -1f, new ContactPoint(point, normal * -1f)));
    }

    /// <summary>A collider's sphere: a SphereCollider's radius, else half a unit, times the object's largest world scale.</summary>
    private static float Radius(Collider collider)
    {
        Vector3 scale = Vector3.one;
        for (Transform t = collider.transform; t != null; t = t.parent)
        {
            scale = new Vector3(scale.x * t.localScale.x, scale.y * t.localScale.y, scale.z * t.localScale.z);
        }
        SphereCollider sphere = collider as SphereCollider;
        return (sphere != null ? sphere.radius : 0.5f) * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
    }

    private static Collider ColliderOf(GameObject go)
    {
        Collider collider = go.GetComponent<Collider>();
        if (collider == null)
        {
            throw new ArgumentException(go.name + " has no collider");
        }
        return collider;
    }

    private static void Deliver(Collider to, string message, object argument)
    {
        to.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
        Rigidbody body = to.attachedRigidbody;
        if (body != null && body.gameObject != to.gameObject)
        {
            body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>Whether name is a known input.</summary>
    public static bool IsInput(string name)
    {
        KeyCode key;
        return Inputs.ContainsKey(name.ToLowerInvariant()) || Enum.TryParse(name, true, out key);
    }

    /// <summary>Presses (true) or releases (false) a named input; the game sees it from the next frame.</summary>
    public static void SetInput(string name, bool pressed)
    {
        Action<bool> input;
        KeyCode key;
        if (Inputs.TryGetValue(name.ToLowerInvariant(), out input))
        {
            input(pressed);
        }
        else if (Enum.TryParse(name, true, out key))
        {
            EngineHost.SetKey(key, pressed);
        }
        else
        {
            throw new ArgumentException("unknown key or button: " + name);
        }
    }

    /// <summary>
    /// The platform's pads, named PadN.* (Pad.* is Pad1.*). On Standalone four
    /// InControl pads are attached at start; on the consoles pad 1 is connected at start and another pad, Pro
    /// Controller or Remote when it is first used.
    /// </summary>
    private static void ConnectPads(CustomRuntimePlatforms platform)
    {
        Inputs.Clear();
        Pads.Clear();
        joystickNames = new string[0];
        for (int n = 1; n <= PadCount; n++)
        {
            switch (platform)
            {
                case CustomRuntimePlatforms.Standalone:
                    AddInControlPad(n);
                    break;
                case CustomRuntimePlatforms.Wii:
                    AddWiiUControllers(n);
                    break;
                case CustomRuntimePlatforms.PS4:
                case CustomRuntimePlatforms.PS3:
                    AddJoystick(n, platform == CustomRuntimePlatforms.PS4 ? "Wireless Controller" : "PLAYSTATION(R)3 Controller",
                        new[] { "Cross", "Circle", "Square", "Triangle", "L1", "R1", null, "Start" });
                    break;
                case CustomRuntimePlatforms.XBox:
                    AddJoystick(n, "Controller (Xbox One For Windows)", new[] { "A", "B", "X", "Y", "LB", "RB", null, "Start" });
                    break;
            }
        }
        foreach (string name in new List<string>(Inputs.Keys))
        {
            if (name.StartsWith("pad1."))
            {
                Inputs["pad." + name.Substring(5)] = Inputs[name];
            }
        }
    }

    /// <summary>
    /// Plugs a pad in or pulls it out: "PadN" (InControl pad N on Standalone, joystick N on the PS and Xbox), or on
    /// the Wii U "ProN" or "RemoteN" (the GamePad is always there).
    /// </summary>
    public static void SetConnected(string pad, bool connected)
    {
        string name = pad.ToLowerInvariant();
        int n;
        if (!int.TryParse(name.Substring(name.Length - 1), out n) || n < 1 || n > PadCount)
        {
            throw new ArgumentException("unknown pad: " + pad);
        }
        if (Platform == CustomRuntimePlatforms.Wii && name.StartsWith("pro"))
        {
            WiiUInput.SetProControllerConnected((uint)(n - 1), connected);
        }
        else if (Platform == CustomRuntimePlatforms.Wii && name.StartsWith("remote"))
        {
            WiiUInput.SetRemoteConnected((uint)(n - 1), connected);
        }
        else if (Platform == CustomRuntimePlatforms.Standalone && name.StartsWith("pad"))
        {
            if (connected)
            {
                InputManager.AttachDevice(Pads[n - 1]);
            }
            else
            {
                InputManager.DetachDevice(Pads[n - 1]);
            }
        }
        else if (Platform != CustomRuntimePlatforms.Wii && name.StartsWith("pad"))
        {
            string deviceName = Platform == CustomRuntimePlatforms.XBox ? "Controller (Xbox One For Windows)"
                : Platform == CustomRuntimePlatforms.PS3 ? "PLAYSTATION(R)3 Controller" : "Wireless Controller";
            if (connected)
            {
                ConnectJoystick(n, deviceName);
            }
            else if (joystickNames.Length >= n)
            {
                joystickNames[n - 1] = "";
                EngineHost.SetJoystickNames(joystickNames);
            }
        }
        else
        {
            throw new ArgumentException("no pad " + pad + " on " + Platform);
        }
    }

    /// <summary>How many pads (of each kind) the host offers.</summary>
    public const int PadCount = 4;

    /// <summary>On Standalone, the InControl pads attached at start (Pads[0] is Pad1).</summary>
    public static readonly List<InputDevice> Pads = new List<InputDevice>();

    private static string[] joystickNames = new string[0];

    private static void AddInControlPad(int n)
    {
        InputDevice pad = new UnityInputDevice(n, "Gamepad " + n);
        InputManager.AttachDevice(pad);
        Pads.Add(pad);
        string prefix = "pad" + n + ".";
        AddControl(prefix + "a", pad.Action1);
        AddControl(prefix + "b", pad.Action2);
        AddControl(prefix + "x", pad.Action3);
        AddControl(prefix + "y", pad.Action4);
        AddControl(prefix + "lb", pad.LeftBumper);
        AddControl(prefix + "rb", pad.RightBumper);
        AddControl(prefix + "lt", pad.LeftTrigger);
        AddControl(prefix + "rt", pad.RightTrigger);
        AddControl(prefix + "start", pad.Menu);
        Inputs[prefix + "up"] = p => pad.DPad.SetValue(pad.DPad.X, p ? 1f : 0f);
        Inputs[prefix + "down"] = p => pad.DPad.SetValue(pad.DPad.X, p ? -1f : 0f);
        Inputs[prefix + "left"] = p => pad.DPad.SetValue(p ? -1f : 0f, pad.DPad.Y);
        Inputs[prefix + "right"] = p => pad.DPad.SetValue(p ? 1f : 0f, pad.DPad.Y);
    }

    private static void AddControl(string name, InputControl control)
    {
        Inputs[name] = p => control.SetPressed(p);
    }

    /// <summary>Pad1 is the GamePad; ProN and RemoteN (channel N - 1) connect when first used.</summary>
    private static void AddWiiUControllers(int n)
    {
        uint channel = (uint)(n - 1);
        if (n == 1)
        {
            foreach (WiiUGamePadButton button in Enum.GetValues(typeof(WiiUGamePadButton)))
            {
                WiiUGamePadButton b = button;
                Inputs["pad1." + b.ToString().ToLowerInvariant()] = p => WiiUInput.GetGamePad().SetButton(b, p);
            }
        }
        foreach (WiiUProControllerButton button in Enum.GetValues(typeof(WiiUProControllerButton)))
        {
            WiiUProControllerButton b = button;
            Inputs["pro" + n + "." + b.ToString().ToLowerInvariant()] = p =>
            {
                WiiUInput.SetProControllerConnected(channel, true);
                WiiUInput.GetProController(channel).SetButton(b, p);
            };
        }
        foreach (WiiUButton button in Enum.GetValues(typeof(WiiUButton)))
        {
            WiiUButton b = button;
            Inputs["remote" + n + "." + b.ToString().ToLowerInvariant()] = p =>
            {
                WiiUInput.SetRemoteConnected(channel, true);
                WiiUInput.GetRemote(channel).SetButton(b, p);
            };
        }
    }

    /// <summary>Joystick n's buttons by index (Unity's KeyCode JoystickNButtonM) and its d-pad axes.</summary>
    private static void AddJoystick(int n, string deviceName, string[] buttons)
    {
        if (n == 1)
        {
            ConnectJoystick(1, deviceName);
        }
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] == null)
            {
                continue;
            }
            KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), "Joystick" + n + "Button" + i);
            Inputs["pad" + n + "." + buttons[i].ToLowerInvariant()] = p => { ConnectJoystick(n, deviceName); EngineHost.SetKey(key, p); };
        }
        // The d-pad as the PS and Xbox controls read it: analog 5 is x, analog 6 is y (up positive).
        string x = "joystick " + n + " analog 5";
        string y = "joystick " + n + " analog 6";
        Inputs["pad" + n + ".up"] = p => { ConnectJoystick(n, deviceName); EngineHost.SetAxis(y, p ? 1f : 0f); };
        Inputs["pad" + n + ".down"] = p => { ConnectJoystick(n, deviceName); EngineHost.SetAxis(y, p ? -1f : 0f); };
        Inputs["pad" + n + ".left"] = p => { ConnectJoystick(n, deviceName); EngineHost.SetAxis(x, p ? -1f : 0f); };
        Inputs["pad" + n + ".right"] = p => { ConnectJoystick(n, deviceName); EngineHost.SetAxis(x, p ? 1f : 0f); };
    }

    /// <summary>Joystick n appears in Input.GetJoystickNames (connected), if it is not yet.</summary>
    public static void ConnectJoystick(int n, string deviceName)
    {
        if (joystickNames.Length < n)
        {
            Array.Resize(ref joystickNames, n);
        }
        if (string.IsNullOrEmpty(joystickNames[n - 1]))
        {
            joystickNames[n - 1] = deviceName;
            EngineHost.SetJoystickNames(joystickNames);
        }
    }
}
