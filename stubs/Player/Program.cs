// Stand-in of the Unity player: it registers the prefabs (with blank art), loads the main scene, runs
// frames of 0.02 s and takes one typed command a line in place of mouse and keyboard. See README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Program
{
    static int Main()
    {
        Prefabs.Register();
        Prefabs.LoadMainScene();
        Engine.Frame();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line.Trim());
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentNullException)
            {
                Console.WriteLine("cannot read: " + line);
            }
        }
        if (!Engine.QuitRequested)
        {
            Application.Quit();
            Engine.EndOfFrame();
        }
        return 0;
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string arg = words.Length > 1 ? words[1] : null;
        if (words[0] == "show" && arg != null) arg = line.Substring(4).Trim();
        switch (words[0])
        {
            case "wait":
                for (int i = (int)Math.Round(Number(arg) / Engine.FrameTime); i > 0 && !Engine.QuitRequested; i--) Engine.Frame();
                break;
            case "click":
                Button button = Find(arg)?.GetComponent<Button>();
                if (button == null) Console.WriteLine("no active button at " + arg);
                else if (!Interactable(button.transform)) Console.WriteLine("not interactable: " + arg);
                else button.onClick.Invoke();
                Engine.Frame();
                break;
            case "type":
                InputField field = Find(arg)?.GetComponent<InputField>();
                if (field == null) Console.WriteLine("no active input field at " + arg);
                else field.text = string.Join(" ", words.Skip(2));
                break;
            case "key":
                if (!Enum.TryParse(arg, out KeyCode key)) { Console.WriteLine("unknown key " + arg); break; }
                Input.keysDown.Add(key);
                Engine.Frame();
                Input.keysDown.Clear();
                break;
            case "axis":
                // An axis keeps the typed value through every later frame until another axis
                // command changes it, unlike Unity's keyboard axes, which fall back towards zero
                // once the key is released.
                Input.axes[arg] = Number(words[2]);
                break;
            case "drag":
                Drag(words.Skip(1).Select(Number).ToArray());
                break;
            case "move":
                GameObject car = Car();
                if (car == null) Console.WriteLine("no car");
                else car.transform.position = new Vector3(Number(arg), Number(words[2]), car.transform.position.z);
                Engine.Frame();
                break;
            case "touch":
                Touch(arg);
                break;
            case "send":
                GameObject target = Find(arg);
                bool sent = false;
                foreach (MonoBehaviour script in target == null ? new List<MonoBehaviour>() : Engine.Components(target).OfType<MonoBehaviour>().ToList())
                {
                    sent |= Engine.Send(script, words[2]);
                }
                if (!sent) Console.WriteLine("no script with " + words[2] + " at " + arg);
                break;
            case "show":
                Show(arg);
                break;
            case "quit":
                Application.Quit();
                Engine.Frame();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>Presses at the first point, a frame at each point, then a frame to release.</summary>
    static void Drag(float[] xy)
    {
        for (int i = 0; i + 1 < xy.Length; i += 2)
        {
            Input.mousePosition = new Vector3(xy[i], xy[i + 1], 0);
            Input.mouseDown = i == 0;
            Input.mouseHeld = true;
            Engine.Frame();
        }
        Input.mouseDown = Input.mouseHeld = false;
        Input.mouseUp = true;
        Engine.Frame();
        Input.mouseUp = false;
    }

    /// <summary>In place of physics: the car's scripts get OnTriggerEnter2D with the collider at the path.</summary>
    static void Touch(string path)
    {
        Collider2D collider = Find(path)?.GetComponent<Collider2D>();
        GameObject car = Car();
        if (collider == null || car == null) Console.WriteLine("no car, or no active collider at " + path);
        else
        {
            foreach (MonoBehaviour script in Engine.Components(car).OfType<MonoBehaviour>().ToList()) Engine.Send(script, "OnTriggerEnter2D", collider);
        }
        Engine.Frame();
    }

    static GameObject Car() => Engine.SceneObjects().FirstOrDefault(g => g.GetComponent<CarCtrl>() != null);

    static bool Interactable(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && !group.interactable) return false;
        }
        return true;
    }

    static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

    /// <summary>The first active object whose path ends with the given names; "(Clone)" may be left off.</summary>
    static GameObject Find(string path) => path == null ? null : Engine.SceneObjects().FirstOrDefault(g => Matches(g, path));

    static bool Matches(GameObject go, string path)
    {
        string[] want = path.Split('/');
        string[] have = PathOf(go).Split('/');
        if (want.Length > have.Length) return false;
        for (int i = 1; i <= want.Length; i++)
        {
            string h = have[have.Length - i], w = want[want.Length - i];
            if (h != w && h != w + "(Clone)") return false;
        }
        return true;
    }

    static void Show(string path)
    {
        List<GameObject> tops = path == null ? Engine.Roots.Where(r => r.activeSelf).ToList() : Engine.SceneObjects().Where(g => Matches(g, path)).ToList();
        if (tops.Count == 0) Console.WriteLine("no object at " + path);
        foreach (GameObject top in tops) Print(top, 0);
    }

    static void Print(GameObject go, int depth)
    {
        Transform t = go.transform;
        IEnumerable<string> states = Engine.Components(go).Where(c => !(c is Transform)).Select(c => c.ToString());
        Console.WriteLine(new string(' ', depth * 2) + go.name + " " + t.position + " " + t.rotation.zAngle.ToString("0.#", CultureInfo.InvariantCulture) + "°" + (states.Any() ? ": " + string.Join("; ", states) : ""));
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i).gameObject, depth + 1);
        }
    }
}

/// <summary>The prefabs that Resources.Load asks for, built without running a script, and the main scene.</summary>
static class Prefabs
{
    static GameObject Child(GameObject parent, string name, bool ui = false)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject Child(GameObject parent, string name, float x, float y)
    {
        GameObject go = Child(parent, name);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static void Register()
    {
        Engine.BuildingAssets = true;
        foreach (WindowName window in Enum.GetValues<WindowName>())
        {
            Engine.RegisterPrefab("Prefabs/UI/" + window, Window(window));
        }
        Engine.RegisterPrefab("Prefabs/Scene", Scene());
        for (int n = 0; n < 3; n++) Engine.RegisterPrefab("Prefabs/Group/group" + n, Group(n));
        Engine.BuildingAssets = false;
    }

    /// <summary>The window's script on a root with an Animator; each public object field gets a child named after it.</summary>
    static GameObject Window(WindowName window)
    {
        Type type = window == WindowName.NoticeUI ? typeof(NoticUI) : typeof(WindowBase).Assembly.GetType(window.ToString());
        GameObject root = new GameObject(window.ToString(), typeof(RectTransform));
        root.AddComponent<Animator>();
        Component script = root.AddComponent(type);
        foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => typeof(Object).IsAssignableFrom(f.FieldType)))
        {
            Component own = typeof(Transform).IsAssignableFrom(f.FieldType) ? null : Engine.Components(root).FirstOrDefault(c => f.FieldType.IsInstanceOfType(c));
            if (own != null) { f.SetValue(script, own); continue; }
            if (f.FieldType == typeof(Sprite)) { f.SetValue(script, new Sprite { name = f.Name }); continue; }
            GameObject child = Child(root, f.Name, true);
            if (f.FieldType == typeof(GameObject)) f.SetValue(script, child);
            else if (typeof(Transform).IsAssignableFrom(f.FieldType)) f.SetValue(script, child.transform);
            else f.SetValue(script, child.AddComponent(f.FieldType));
            if (f.FieldType == typeof(Button)) child.AddComponent<Image>();
        }
        if (script is WindowAnimatorBase animated)
        {
            animated.showName = "Show";
            animated.hideName = "Hide";
            animated.delayTime = 0.5f;
        }
        if (script is StartUI start) MenuCar(start);
        return root;
    }

    /// <summary>StartUI's car turns its wheels over StartUI's two road strips, 800 wide, side by side.</summary>
    static void MenuCar(StartUI start)
    {
        MainCarCtrl car = start.car.AddComponent<MainCarCtrl>();
        car.leftWhell = Child(start.car, "leftWhell", true).transform;
        car.rightWhell = Child(start.car, "rightWhell", true).transform;
        car.leftWhell.localPosition = new Vector3(-60, -30, 0);
        car.rightWhell.localPosition = new Vector3(60, -30, 0);
        car.road1 = start.road1.transform;
        car.road2 = start.road2.transform;
        ((RectTransform)car.road1).sizeDelta = ((RectTransform)car.road2).sizeDelta = new Vector2(800, 100);
        ((RectTransform)car.road2).anchoredPosition = new Vector2(800, 0);
    }

    static GameObject Scene()
    {
        GameObject scene = new GameObject("Scene");
        GameObject car = Child(scene, "Car", 0, 2);
        Rigidbody2D body = car.AddComponent<Rigidbody2D>();
        CarCtrl ctrl = car.AddComponent<CarCtrl>();
        ctrl.rigi = body;
        ctrl.leftWhell = Wheel(car, "leftWhell", -1);
        ctrl.rightWhell = Wheel(car, "rightWhell", 1);
        ctrl.fire = Child(car, "fire", -1.5f, 0);
        ctrl.fire.SetActive(false);

        BgCtrl bg = Child(scene, "Bg").AddComponent<BgCtrl>();
        bg.bg1 = Child(bg.gameObject, "bg1", 0, 0);
        bg.bg2 = Child(bg.gameObject, "bg2", 82.5f, 0);
        bg.car = car;

        ObstaclePool pool = Child(scene, "Obstacles").AddComponent<ObstaclePool>();
        pool.obstacleParent = pool.gameObject;
        pool.car = car;
        pool.min = 1;
        pool.max = 3;

        Child(scene, "Draw").AddComponent<TextNGUI>();
        return scene;
    }

    static WheelJoint2D Wheel(GameObject car, string name, float x)
    {
        GameObject wheel = Child(car, name, x, -0.5f);
        wheel.AddComponent<CircleCollider2D>();
        wheel.AddComponent<Rigidbody2D>();
        return wheel.AddComponent<WheelJoint2D>();
    }

    /// <summary>An obstacle section: the ground "Down", two coins and an item, spread along x.</summary>
    static GameObject Group(int n)
    {
        GameObject group = new GameObject("group" + n);
        group.AddComponent<ObstacleCtrl>();
        group.AddComponent<SetColloder>();
        Child(group, "Down", 40, -1).AddComponent<BoxCollider2D>().size = new Vector2(80, 1);
        Pickup(group, "coin1", 20, "Glod");
        Pickup(group, "coin2", 40, "Glod");
        ItemType type = n == 1 ? ItemType.ReduceSpeed : ItemType.AddSpeed;
        ItemData data = new ItemData(type);
        data.multiple = n == 1 ? 0.5f : 2f;
        data.num = 1;
        Pickup(group, "item", 60, "Item").AddComponent<ItemObjCtrl>().data = data;
        return group;
    }

    static GameObject Pickup(GameObject group, string name, float x, string tag)
    {
        GameObject pickup = Child(group, name, x, 2);
        pickup.tag = tag;
        pickup.AddComponent<BoxCollider2D>().isTrigger = true;
        return pickup;
    }

    /// <summary>The main scene in Unity's load order: Canvas, camera, LevelManager, Test, GameManager.</summary>
    public static void LoadMainScene()
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.tag = "Canvas";
        Child(canvas, "window", true);
        Child(canvas, "tip", true);
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 1, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraCtrl>();
        new GameObject("LevelManager").AddComponent<LevelManager>();
        new GameObject("Test").AddComponent<Test>();
        new GameObject("GameManager").AddComponent<GameManager>();
    }
}
