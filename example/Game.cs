// The host's part, which Unity's editor and player would do: builds the game's prefabs and scenes,
// then runs the frame loop on typed input. This is the program's start; the tests build the same.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Builds the prefabs first. Each is a GameObject, which the constructor adds to Engine.scene,
    /// but Engine.Load at the end clears that list. From then on the prefabs exist only through the
    /// fields and Engine.resources entries that point at them, and no step ever runs them.
    /// </summary>
    public static void Build()
    {
        var fireball = Prefab("fireball");
        fireball.AddComponent<BoxCollider2D>();
        fireball.AddComponent<movefireball>();
        var groundfire = Prefab("groundfire");
        groundfire.AddComponent<BoxCollider2D>().enabled = false;
        groundfire.AddComponent<groundfireactivator>();
        var iceball = Prefab("iceball");
        iceball.AddComponent<BoxCollider2D>();
        iceball.AddComponent<moveiceball>();
        var cubert = Prefab("cubert");
        var fire = cubert.AddComponent<attacks>();
        // Both attack scripts start disabled, and Instantiate copies that flag, so a cloned enemy
        // attacks only once something enables its script.
        fire.enabled = false;
        fire.fireball = fireball;
        fire.groundfire = groundfire;
        Enemy(cubert, fire);
        var test = Prefab("test");
        var ice = test.AddComponent<attack_snowspiker>();
        ice.enabled = false;
        ice.iceball = iceball;
        Enemy(test, ice);
        Engine.scenes["overworld"] = Overworld;
        Engine.scenes["battle1"] = Battle;
        Engine.Load("overworld");
    }

    /// <summary>
    /// Gives the enemy 3 hp and stores it under "enemy/" plus its name, e.g. "enemy/cubert", which
    /// is the key Resources.Load looks up. The attacks field points at a component of this prefab.
    /// Instantiate repoints such fields at the clone's own copy, so each clone's stats manager
    /// holds its own attack.
    /// </summary>
    static void Enemy(GameObject enemy, Behaviour attack)
    {
        var stats = enemy.AddComponent<EnemystatManager>();
        stats.hp = 3;
        stats.attacks = attack;
        Engine.resources["enemy/" + enemy.name] = enemy;
    }

    /// <summary>
    /// The encounter sits 8 units right of the player. The stub's trigger test needs the two to be
    /// less than 1 unit apart on both axes, so the encounter can be hit only once the player passes
    /// x 7.
    /// </summary>
    static void Overworld()
    {
        var player = Make("player", 0, 0);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<Movement>();
        var encounter = Make("encounter", 8, 0);
        encounter.AddComponent<BoxCollider2D>();
        encounter.AddComponent<StartBattle>();
    }

    /// <summary>
    /// The pointer starts at y -1, the fight button's row. The buttons of both menus sit at y -1
    /// and -2, so the fight menu's rows line up with the battle menu's. The damage clip's 0.5 s is
    /// the time GettingHit waits before checking the music volume again.
    /// </summary>
    static void Battle()
    {
        Make("spawner", 0, 0).tag = "spawner";
        var soul = Make("soul", -5.5f, 1.5f);
        soul.tag = "Player";
        soul.AddComponent<SpriteRenderer>().color = Color.red;
        soul.AddComponent<BoxCollider2D>();
        soul.AddComponent<Battlemovement>();
        var hp = soul.AddComponent<HPmanager>();
        hp.hpcount = Text(Make("hp", -5.5f, -1), "10/10");
        hp.damagePlayerSFX = soul.AddComponent<AudioSource>();
        hp.damagePlayerSFX.clip = new AudioClip { length = 0.5f };
        hp.OST = soul.AddComponent<AudioSource>();
        var manager = Make("battlemanager", 0, 0).AddComponent<Battlemanager>();
        manager.player = soul;
        manager.pointer = Make("pointer", -4, -1);
        manager.battlemenu = Make("battle menu", 0, 0);
        manager.fightbutton = Button("fight", manager.battlemenu, -1, manager.fight);
        Button("pass", manager.battlemenu, -2, manager.pass);
        manager.fightmenu = Make("fight menu", 0, 0);
        manager.enem1d = Button("enemy 1", manager.fightmenu, -1, manager.hurt1);
        manager.enem2d = Button("enemy 2", manager.fightmenu, -2, manager.hurt2);
    }

    static GameObject Prefab(string name)
    {
        var g = new GameObject(name);
        g.AddComponent<SpriteRenderer>();
        return g;
    }

    static GameObject Make(string name, float x, float y)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static TMP_Text Text(GameObject g, string text)
    {
        var t = g.AddComponent<TMP_Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The label is a child of the button, and the button a child of the menu, so hiding the menu
    /// makes both inactive in the hierarchy, and Find and Main then skip them.
    /// </summary>
    static GameObject Button(string name, GameObject menu, float y, Action click)
    {
        var button = Make(name, -3, y);
        button.transform.SetParent(menu.transform);
        button.AddComponent<Button>().onClick = click;
        var label = Make(name + " label", -3, y);
        label.transform.SetParent(button.transform);
        Text(label, name);
        return button;
    }

    /// <summary>
    /// Returns null when no active object has the name, e.g. a button of a hidden menu.
    /// </summary>
    public static GameObject Find(string name) => Engine.scene.Find(g => g.name == name && g.activeInHierarchy);

    /// <summary>
    /// Runs round(seconds / 0.02) steps, e.g. 18 for 0.36 s, and stops early on quit. The keys stay
    /// in Engine.keys afterwards, so later bare Engine.Step calls still see them held.
    /// </summary>
    public static void Hold(string keys, float seconds)
    {
        Engine.keys = keys;
        for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !Engine.quit; i--)
        {
            Engine.Step();
        }
    }

    public static void Select(string name) => EventSystem.current.SetSelectedGameObject(Find(name));
    /// <summary>
    /// Calls the selected object's handler directly, even when that object is inactive; with
    /// nothing selected this throws a NullReferenceException.
    /// </summary>
    public static void Click() => EventSystem.current.currentSelectedGameObject.GetComponent<Button>().onClick();

    /// <summary>
    /// Each input line is "select &lt;name&gt;", "click", or "&lt;keys&gt; &lt;seconds&gt;" with
    /// "-" for no keys, e.g. "wd 0.5". After each line it prints every active object with its name
    /// and its position to two decimals. It then adds the object's text, else its enemy hp, else
    /// its sprite colour scaled to 0–255, so the soul prints colour (255, 0, 0).
    /// </summary>
    public static void Main()
    {
        Build();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Splitting into at most two parts keeps names with spaces whole, e.g. "select enemy
            // 1".
            var words = line.Split(' ', 2);
            if (words[0] == "select")
            {
                Select(words[1]);
            }
            else if (words[0] == "click")
            {
                Click();
            }
            else
            {
                Hold(words[0] == "-" ? "" : words[0], float.Parse(words[1]));
            }
            foreach (var g in Engine.scene.Where(g => g.activeInHierarchy))
            {
                var p = g.transform.position;
                var text = g.GetComponent<TMP_Text>();
                var enemy = g.GetComponent<EnemystatManager>();
                var c = g.GetComponent<SpriteRenderer>()?.color;
                Console.WriteLine($"{g.name} ({p.x:0.##}, {p.y:0.##})" + (text != null ? " " + text.text : enemy != null ? " hp " + enemy.hp : c != null ? $" colour ({c?.r * 255:0}, {c?.g * 255:0}, {c?.b * 255:0})" : ""));
            }
        }
        if (Engine.quit)
        {
            Console.WriteLine("quit");
        }
    }
}
