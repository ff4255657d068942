// The host: does the engine's part for the scripts. It builds the "Game" scene in code (no engine
// scene file, placeholders for art and sounds), then presses buttons, runs frames and delivers
// contacts as standard input says, printing what changed on the screen after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// Registers and builds the scene, then runs one frame so every built component gets Awake, Start
// and one Update before the first report.
Host.Start();
Console.Write(Host.Changes());
// Stops at the end of input or once a script calls Application.Quit, which sets Engine.Quit; the
// quit check comes first, so no line is read after it.
for (string line; !Engine.Quit && (line = Console.ReadLine()) != null;)
{
    Host.Do(line.Trim());
    Console.Write(Host.Changes());
}

public static class Host
{
    /// <summary>
    /// Objects made by Add during the current Build; only their components get placeholder fields.
    /// </summary>
    static readonly List<GameObject> built = new List<GameObject>();
    /// <summary>
    /// Each object's description as last printed; Changes compares against it and then replaces it.
    /// </summary>
    static Dictionary<GameObject, string> shown = new Dictionary<GameObject, string>();
    static float timeScale = 1f;

    public static void Start()
    {
        Engine.Scenes["Game"] = Build;
        // Resources.Load finds this prefab under this path; Prefab takes it out of Engine.Objects,
        // so frames never run it.
        Engine.Assets["long-sword"] = Item("Sword");
        Engine.Load("Game");
        Engine.Run(Engine.Frame);
    }

    static void Build()
    {
        // Build runs again each time the scene is reloaded, after Engine.Load has dropped every
        // object not kept, so the list must start empty.
        built.Clear();
        Add("Store", typeof(IAPManager), typeof(IAPModal), typeof(ShareAndRate));
        Add("Where", typeof(Text)).GetComponent<Text>().text = "0";
        Add("PlayerName", typeof(Text));
        Add("Ceil");
        Add("GroundGravity");
        Add("MainCamera", typeof(Camera));
        Add("Ground", typeof(Collider2D));
        // The kunai is a trigger kept out of the frame loop; PlayerController.Attack clones it,
        // and each clone joins Engine.Objects as a new GameObject.
        var kunai = Prefab(Add("KunaiAttack", typeof(KunaiController), typeof(Collider2D)));
        var player = Add("Player", typeof(PlayerController), typeof(Rigidbody2D), typeof(Collider2D), typeof(AudioSource))
            .GetComponent<PlayerController>();
        player.Healths = 3;
        player.Kunais = 3;
        player.kunai = kunai;
        player.transform.position = new Vector3(-6, -3, 0);
        // The two audio sources come back in the order they were added: the first gets the menu
        // music, the second the click.
        var game = Add("GameController", typeof(LanguageController), typeof(GameController), typeof(AudioSource), typeof(AudioSource));
        var sources = game.GetComponents<AudioSource>();
        sources[0].clip = new AudioClip { name = "musicMenu" };
        sources[1].clip = new AudioClip { name = "click" };
        var controller = game.GetComponent<GameController>();
        controller.publicity = Add("publicity", typeof(Intersticial));
        controller.menuButtons = Add("Buttons");
        // Each generator stands at its y and gets one prefab per listed tag; PlayerController's
        // trigger contacts test these tags.
        controller.enemiesPlatformGeneratorController = new[]
        {
            Generator("GeneratorGround", -3, "spike", "Slime", "spike monster A", "spike monster B"),
            Generator("GeneratorCeil", 3, "spike", "Slime", "spike monster B"),
            Generator("Air", 0, "Kunai", "Sword", "Health", "DoubleSword"),
            Generator("GeneratorOne", -1, "Health")
        };
        controller.enemiesPlatformGeneratorController[1].GetComponent<ObjectsGenerator>().spriteChange = true;
        // Fills every public field still null on the built components: a sprite or clip becomes an
        // empty asset named after the field, interface fields get a new object of that name, and
        // other types stay null. Fields set above, such as kunai or menuButtons, keep their
        // values.
        foreach (var c in built.SelectMany(g => g.GetComponents<Component>()).ToList())
            foreach (var f in c.GetType().GetFields().Where(f => f.GetValue(c) == null))
                f.SetValue(c, Placeholder(f.FieldType, f.Name));
        // Runs after the placeholders exist; Find sees only active objects, so each name must be
        // present and active, or SetActive throws NullReferenceException.
        foreach (var name in new[] { "uiGame", "uiCredits", "panelMenu", "panelDead", "uiShop", "publicity" })
            GameObject.Find(name).SetActive(false);
    }

    static GameObject Add(string tag, params Type[] types)
    {
        // Name and tag are the same, so "hit" and FindGameObjectWithTag can find an object by its
        // name.
        var g = new GameObject(tag) { tag = tag };
        foreach (var type in types)
            g.AddComponent(type);
        built.Add(g);
        return g;
    }

    static GameObject Prefab(GameObject g)
    {
        // A trigger collider makes a contact go to OnTriggerEnter2D; Instantiate copies the flag
        // into each clone.
        g.GetComponent<Collider2D>().isTrigger = true;
        Engine.Objects.Remove(g);
        return g;
    }

    static GameObject Item(string tag) =>
        Prefab(Add(tag, typeof(ObjectsController), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Collider2D)));

    static GameObject Generator(string tag, float y, params string[] items)
    {
        var g = Add(tag, typeof(ObjectsGenerator));
        g.transform.position = new Vector3(0, y, 0);
        g.GetComponent<ObjectsGenerator>().objectsPrefab = items.Select(Item).ToArray();
        return g;
    }

    static object Placeholder(Type type, string name)
    {
        // A clip named after its field makes sounds print as "play NAME".
        if (type == typeof(Sprite) || type == typeof(AudioClip))
        {
            var o = (UnityEngine.Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }
        if (type != typeof(GameObject) && type != typeof(Text) && type != typeof(RawImage) && type != typeof(Button))
            return null;
        var g = new GameObject(name);
        // These three also get a SpriteRenderer, so Describe prints its color once the alpha is
        // above zero.
        if (name == "shop" || name == "LeaderBoard" || name == "Trophies")
            g.AddComponent<SpriteRenderer>();
        return type == typeof(GameObject) ? g : g.AddComponent(type);
    }

    // One command: "wait SECONDS", "hit TAG1 TAG2", or "NAME [ARG]", a press of the button that calls NAME.
    public static void Do(string line)
    {
        // Splits off the first word and keeps the rest whole as the argument; "wait" or "hit" with
        // no argument has no words[1] and throws IndexOutOfRangeException.
        var words = line.Split(' ', 2);
        if (words[0] == "wait")
        {
            // Rounds to whole frames: "wait 1.5" is 1.5 / (1/32) = 48 frames, and anything under
            // half a frame still runs one.
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return;
        }
        if (words[0] == "hit")
        {
            var tags = words[1].Split(' ', 2);
            Touch(GameObject.FindGameObjectWithTag(tags[0]), GameObject.FindGameObjectWithTag(tags[1]));
            return;
        }
        // The first active object, in Engine.Objects order, with a MonoBehaviour that has a public
        // method of this name gets it invoked; a parameter is converted from the argument text, so
        // "1" becomes an int.
        foreach (var c in Engine.Objects.Where(g => g.activeSelf).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
        {
            var method = c.GetType().GetMethod(words[0]);
            if (method == null)
                continue;
            var parameters = method.GetParameters();
            method.Invoke(c, parameters.Length == 0 ? null
                : new[] { Convert.ChangeType(words[1], parameters[0].ParameterType, CultureInfo.InvariantCulture) });
            // Two frames: a scene load asked for by the call happens at the end of the first, and
            // the new objects' Awake and Start run in the second.
            Engine.Run(2 * Engine.Frame);
            return;
        }
        Debug.Log("no button calls " + words[0]);
    }

    // The host's physics: a trigger contact where either collider is a trigger, else a collision, to both.
    static void Touch(GameObject a, GameObject b)
    {
        // FindGameObjectWithTag gives null for a tag that no active object carries.
        if (a == null || b == null)
        {
            Debug.Log("nothing to hit");
            return;
        }
        bool trigger = a.GetComponent<Collider2D>()?.isTrigger == true || b.GetComponent<Collider2D>()?.isTrigger == true;
        // A trigger contact passes the other's Collider2D, a collision a Collision2D naming the
        // other object; a missing collider counts as not a trigger.
        foreach (var (self, other) in new[] { (a, b), (b, a) })
            self.SendMessage(trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D",
                trigger ? other.GetComponent<Collider2D>() : new Collision2D { gameObject = other });
        // One frame, so objects the handlers destroyed are gone before Changes runs.
        Engine.Run(Engine.Frame);
    }

    // What changed on the screen since the last call, and every line written out.
    public static string Changes()
    {
        var text = new StringBuilder();
        foreach (var line in Engine.Lines)
            text.AppendLine(line);
        Engine.Lines.Clear();
        if (Time.timeScale != timeScale)
            text.AppendLine("time scale " + (timeScale = Time.timeScale));
        var now = Engine.Objects.ToDictionary(g => g, Describe);
        // New objects get "+", with a position when they have a collider; changed ones are
        // indented; vanished ones are listed by name after "-".
        foreach (var (g, seen) in now)
            if (!shown.TryGetValue(g, out var was))
                text.AppendLine("+ " + seen + (g.GetComponent<Collider2D>() != null ? " at " + g.transform.position : ""));
            else if (was != seen)
                text.AppendLine("  " + seen);
        var gone = shown.Keys.Where(g => !now.ContainsKey(g)).Select(g => g.name).ToList();
        if (gone.Count > 0)
            text.AppendLine("- " + string.Join(", ", gone));
        shown = now;
        return text.ToString();
    }

    static string Describe(GameObject g)
    {
        // Name first, marked when hidden, then one part per component that shows something, with
        // null parts dropped. Example: at start the Where text gives Where "0", since its color's
        // alpha is 0.
        var parts = new List<string> { g.name + (g.activeSelf ? "" : " (hidden)") };
        foreach (var c in g.GetComponents<Component>())
            parts.Add(c switch
            {
                Text t => "\"" + t.text + "\"" + (t.color.a > 0 ? " " + t.color : ""),
                Button b => b.image.overrideSprite?.name,
                SpriteRenderer s => s.color.a > 0 ? s.color.ToString() : null,
                RawImage r => "uv x " + r.uvRect.x.ToString("0.00"),
                _ => null
            });
        return string.Join(" ", parts.Where(p => p != null));
    }
}
