/*
 * The example that does the engine's part: it builds scenes 0, 1 and 2 in code (just the objects,
 * prefabs and inspector values that the scripts use, each object named after the field that it
 * fills), starts scene 0 and turns typed lines into frames, taps, keys and contacts:
 *   wait S | click PATH METHOD [ARG] | key Space | touch A B | stay A B | show [PATH] | prefs
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static System.Console;

public static class Example
{
    static HashSet<Rigidbody2D> grounded = new HashSet<Rigidbody2D>();

    public static void Main()
    {
        Start();
        string line;
        while (!Host.quit && (line = ReadLine()) != null) Run(line);
    }

    public static void Start()
    {
        Host.Reset();
        grounded = new HashSet<Rigidbody2D>();
        Host.Register(0, MainMenuScene);
        Host.Register(1, WorldScene);
        Host.Register(2, WorldScene);
        Host.AfterPhysics = Land;
        Host.Load(0);
        Host.Frame();
    }

    public static void Run(string line)
    {
        var w = line.Split('#')[0].Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        var rest = string.Join(" ", w.Skip(1));
        GameObject a = w.Length > 1 ? GameObject.Find(w[1]) : null, b = w.Length > 2 ? GameObject.Find(w[2]) : null;
        if (w[0] == "wait" && w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) Host.Run(seconds);
        else if (w[0] == "click" && w.Length >= 3 && a && (w[1] == "Canvas" || w[1].StartsWith("Canvas/")))
            Host.Frame(() => a.SendMessage(w[2], w.Length > 3 ? w[3] : null));
        else if (w[0] == "key" && rest == "Space")
        {
            Host.Hold(KeyCode.Space);
            Host.Frame();
        }
        else if ((w[0] == "touch" || w[0] == "stay") && w.Length == 3 && a && b) Host.Frame(() => Host.Contact(a, b, w[0] == "stay"));
        else if (w[0] == "show" && w.Length == 1)
            foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Tree(root, "");
        else if (w[0] == "show" && GameObject.Find(rest)) Show(GameObject.Find(rest));
        else if (w[0] == "prefs") foreach (var p in Host.Prefs) WriteLine(p.Key + " = " + p.Value);
        else WriteLine("? " + line + " (no such command, or no active object there)");
    }

    static void Tree(Transform t, string indent)
    {
        WriteLine(indent + t.gameObject.name);
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Tree(t.GetChild(i), indent + "  ");
    }

    static void Show(GameObject o)
    {
        WriteLine(o.name + " position " + o.transform.position + " scale " + o.transform.localScale);
        foreach (var c in o.GetComponents<Component>().Where(c => !(c is Transform)))
            WriteLine("  " + c.GetType().Name + ": " + (c is Animator ? c.ToString() : string.Join(" ",
                c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.Name != "name")
                    .Select(f => f.Name + "=" + (f.GetValue(c) is Object v ? (v ? v.name : "null") : (object)f.GetValue(c))))));
    }

    // The ground: a body whose collider is enabled does not fall below y = 0; landing there sends the collision.
    static void Land()
    {
        var ground = GameObject.Find("Ground");
        foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            var t = body.transform;
            if (ground && body.GetComponent<Collider2D>().enabled && t.position.y < 0)
            {
                t.position = new Vector3(t.position.x, 0, t.position.z);
                body.velocity = new Vector2(body.velocity.x, 0);
                if (grounded.Add(body)) Host.Contact(body.gameObject, ground);
            }
            else if (t.position.y > 0) grounded.Remove(body);
        }
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        if (parent) o.transform.parent = parent.transform;
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static GameObject Inactive(GameObject o)
    {
        o.SetActive(false);
        return o;
    }

    // A popup with three children, of which the code shows child 1 or 2.
    static GameObject Panel(string name, GameObject parent)
    {
        var panel = Make(name, parent);
        foreach (var child in new[] { "frame", "option1", "option2" }) Make(child, panel);
        return Inactive(panel);
    }

    static T Collider<T>(GameObject o, bool trigger = false) where T : Component, new()
    {
        o.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return o.AddComponent<T>();
    }

    // Fills each empty object or component field from the object or prefab named after it.
    static void Fill(Component c, params GameObject[] holders)
    {
        var named = holders.SelectMany(Descendants).ToList();
        foreach (var f in c.GetType().GetFields().Where(f => typeof(Object).IsAssignableFrom(f.FieldType) && !(f.GetValue(c) is Object)))
        {
            var o = named.FirstOrDefault(g => string.Equals(g.name, f.Name, System.StringComparison.OrdinalIgnoreCase));
            if (o) f.SetValue(c, f.FieldType == typeof(GameObject) ? o : o.GetComponents<Component>().FirstOrDefault(f.FieldType.IsInstanceOfType));
        }
    }

    static IEnumerable<GameObject> Descendants(GameObject o) =>
        new[] { o }.Concat(Enumerable.Range(0, o.transform.childCount).SelectMany(i => Descendants(o.transform.GetChild(i).gameObject)));

    static void MainMenuScene()
    {
        Make("UIData").AddComponent<UIData>();
        var canvas = Make("Canvas");
        var menu = canvas.AddComponent<MainMenu>();
        foreach (var n in new[] { "selected1", "selected2", "selected3", "selected4", "buy1", "buy2", "buy3", "soundOn", "soundOff", "lockedWorld", "ads" })
            Make(n, canvas);
        foreach (var n in new[] { "fruits", "lockedText" }) Make(n, canvas).AddComponent<Text>();
        foreach (var n in new[] { "characterSelectorMenu", "levelSelector" }) Inactive(Make(n, canvas));
        foreach (var n in new[] { "background", "click" }) Make(n, canvas).AddComponent<AudioSource>();
        Inactive(Make("qdpanel", canvas)).AddComponent<qiandao>();
        Panel("play3panel", canvas);
        Panel("nocoinpanel", canvas);
        Fill(menu, canvas);
        menu.qiandaopanel = Descendants(canvas).First(g => g.name == "qdpanel");
        Make("zhonggao").AddComponent<zhonggao>();
    }

    static void WorldScene()
    {
        var canvas = Make("Canvas");
        canvas.tag = "GameMenuManager";
        var menu = canvas.AddComponent<GameMenu>();
        for (int i = 1; i <= 9; i++) Make("heart" + i, canvas);
        Make("fruitsMenu", Inactive(Make("pauseMenu", canvas))).AddComponent<Text>();
        Make("fruitsGameOver", Inactive(Make("gameOverMenu", canvas))).AddComponent<Text>();
        Panel("noleftpanel", canvas);
        Panel("nocoinpanel", canvas);
        foreach (var n in new[] { "background", "fruits", "click", "jumping" }) Make(n, canvas).AddComponent<AudioSource>();
        Fill(menu, new[] { canvas }.Concat(Enumerable.Range(1, 4).Select(PlayerPrefab)).ToArray());

        var manager = Make("Scene Manager");
        Make("Instantiator", manager, 20);
        var bullets = new[] { BulletPrefab("Bullet1"), BulletPrefab("Bullet2") };
        Fill(manager.AddComponent<SceneManager>(), new[] { manager }.Concat(Enumerable.Range(1, 9).Select(i => ChunkPrefab(i, bullets))).ToArray());
        Make("Main Camera", null, 0, 1).AddComponent<SmoothFollow2D>();
        Make("Ground").AddComponent<BoxCollider2D>();
    }

    static GameObject PlayerPrefab(int i)
    {
        var p = Host.Prefab("Player" + i);
        p.tag = "Player";
        p.layer = 10;
        var player = p.AddComponent<Player>();
        player.life = 3;
        player.runSpeed = 5;
        player.hasControl = true;
        p.AddComponent<CharacterController2D>();
        p.AddComponent<Animator>();
        p.AddComponent<Rigidbody2D>();
        p.AddComponent<BoxCollider2D>();
        return p;
    }

    static GameObject BulletPrefab(string name)
    {
        var b = Host.Prefab(name);
        b.layer = 9;
        Collider<Bullet>(b).gameObject.AddComponent<Animator>();
        return b;
    }

    // A chunk of level, 20 wide, with its Instantiator at its end.
    static GameObject ChunkPrefab(int i, GameObject[] bullets)
    {
        var chunk = Host.Prefab("Scene" + i);
        chunk.tag = "Scene";
        chunk.AddComponent<Scene>().instantiator = Make("Instantiator", chunk, 20);
        Collider<SceneDestroy>(Make("Destroy", chunk, 2), true);
        Collider<Apple>(Make("Apple", chunk, 3, 1), true).gameObject.AddComponent<Animator>();
        Collider<Traps>(Make("Spikes", chunk, 5));
        Collider<Fire>(Make("Fire", chunk, 7)).gameObject.AddComponent<Animator>();
        Collider<SceneChange>(Make("Change", chunk, 10), true);
        AddEnemy(chunk, "FlyingEnemy", 12, 3, bullets).flyingEnemy = true;
        AddEnemy(chunk, "RunningEnemy", 14, 0, bullets).runningEnemy = true;
        AddEnemy(chunk, "StaticEnemy", 16, 0, bullets).staticEnemy = true;
        AddEnemy(chunk, "StaticRunningEnemy", 18, 0, bullets).staticRunningEnemy = true;
        return chunk;
    }

    static Enemy AddEnemy(GameObject chunk, string name, float x, float y, GameObject[] bullets)
    {
        var o = Make(name, chunk, x, y);
        o.layer = 9;
        var enemy = Collider<Enemy>(o);
        o.AddComponent<Animator>();
        o.AddComponent<Rigidbody2D>().gravityScale = 0;
        Collider<EnemyKill>(Make("Head", o, 0, 0.5f));
        enemy.bulletInstantiator = Make("Gun", o, 0.5f);
        enemy.bullet1 = bullets[0];
        enemy.bullet2 = bullets[1];
        enemy.speed = 2;
        enemy.runningDirectionChangerTime = 2;
        enemy.startRunningTime = 2;
        enemy.waitTime = 1;
        enemy.afterWaitRunningTime = 3;
        return enemy;
    }
}
