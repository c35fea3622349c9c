/*
 * Drives the game through Game's and Engine's calls, as Main does, and checks the results against
 * the numbers the scenes set up. Each test starts over with Game.Build, whose Engine.Load clears
 * the scene, and the battle tests seed Random first, so whatever Random decides repeats from run
 * to run. Engine's state is static and shared, which is why the assembly turns off parallel tests.
 * Most tests enter the battle with Battle, then advance with Hold, Until or single steps.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Searches every object by name, inactive ones too, unlike Game.Find; Shown reads only the
    /// object's own flag, not its parents'.
    /// </summary>
    static T Get<T>(string name) => Engine.scene.Find(g => g.name == name).GetComponent<T>();
    static bool Shown(string name) => Engine.scene.Find(g => g.name == name).activeSelf;

    /// <summary>
    /// Holding d for 0.36 s is 18 steps. At the 2 units per 0.1 s that Walking checks, the player
    /// reaches x 7.2, the first point less than 1 unit from the encounter at x 8. The d stays held
    /// afterwards.
    /// </summary>
    static HPmanager Battle(int seed)
    {
        Random.InitState(seed);
        Game.Build();
        Game.Hold("d", 0.36f);
        return Game.Find("soul").GetComponent<HPmanager>();
    }

    /// <summary>
    /// Gives up after 5000 steps, 100 s of game time, so a condition that never holds ends the loop
    /// and leaves the failure to the next assert.
    /// </summary>
    static void Until(System.Func<bool> done)
    {
        for (int i = 0; i < 5000 && !done(); i++)
        {
            Engine.Step();
        }
    }

    static void PlayersTurn()
    {
        Engine.Step();
        Until(() => Shown("battle menu"));
    }

    /// <summary>
    /// Checks the shot's x after 1 s, then that it still exists at life - 0.1 s and is gone by life
    /// + 0.1 s, e.g. at 4.9 and 5.1 s for a life of 5.
    /// </summary>
    static void Flies(GameObject shot, float x, float life)
    {
        Game.Hold("", 1);
        Assert.Equal(x, shot.transform.position.x, 3);
        Game.Hold("", life - 1.1f);
        Assert.Contains(shot, Engine.scene);
        Game.Hold("", 0.2f);
        Assert.DoesNotContain(shot, Engine.scene);
    }

    [Fact]
    public void Walking()
    {
        Game.Build();
        var player = Game.Find("player").transform;
        Game.Hold("d", 0.1f);
        // Five steps with d held move the player 2 units; with w and d held, five steps add 1.4 on
        // each axis.
        Assert.Equal(2, player.position.x, 4);
        Game.Hold("wd", 0.1f);
        Assert.Equal(3.4f, player.position.x, 4);
        Assert.Equal(1.4f, player.position.y, 4);
    }

    [Fact]
    public void EnteringABattle()
    {
        Assert.NotNull(Battle(3));
        Assert.Null(Game.Find("player"));
    }

    [Fact]
    public void SettingUpTheBattle()
    {
        Battle(3);
        Engine.Step();
        // The battle scene loads at the end of a step, so this extra step is the one that runs its
        // scripts' Start. The enemies then stand at x 5.5, at y 0.5 and 2.5.
        Assert.Equal(new Vector3(5.5f, 0.5f, 0), Get<Transform>("cubert(Clone)").position);
        Assert.Equal(new Vector3(5.5f, 2.5f, 0), Get<Transform>("test(Clone)").position);
        Assert.Equal("<align=\"right\">cubert", Get<TMP_Text>("enemy 1 label").text);
        Assert.Equal("<align=\"right\">test", Get<TMP_Text>("enemy 2 label").text);
        Assert.Equal("fight", EventSystem.current.currentSelectedGameObject.name);
    }

    [Fact]
    public void EnemyTurns()
    {
        Battle(3);
        Engine.Step();
        var first = Get<attacks>("cubert(Clone)");
        var second = Get<attack_snowspiker>("test(Clone)");
        Assert.True(first.enabled);
        // Cubert's attack runs first, and the snow spiker's starts only after it ends; the battle
        // menu appears 0.04 s, two steps, after the second attack ends.
        Until(() => !first.enabled || second.enabled);
        Assert.False(second.enabled);
        Until(() => second.enabled || Shown("battle menu"));
        Until(() => !second.enabled || Shown("battle menu"));
        Assert.False(Shown("battle menu"));
        Game.Hold("", 0.04f);
        Assert.True(Shown("battle menu"));
    }

    [Fact]
    public void CubertsAttacks()
    {
        Battle(3);
        Engine.Step();
        var fire = Game.Find("fireball(Clone)");
        Assert.Equal(Get<Transform>("spawner").position, fire.transform.position);
        Flies(fire, 0, 5);
        // Seed 3 gives a fireball and seed 2 a ground fire, whose collider turns on between 2.9
        // and 3.1 s and which is gone by 4.1 s.
        Battle(2);
        Engine.Step();
        var ground = Game.Find("groundfire(Clone)");
        Game.Hold("", 2.9f);
        Assert.False(ground.GetComponent<BoxCollider2D>().enabled);
        Game.Hold("", 0.2f);
        Assert.True(ground.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(new Color32(121, 0, 147, 255), ground.GetComponent<SpriteRenderer>().color);
        Game.Hold("", 1);
        Assert.DoesNotContain(ground, Engine.scene);
    }

    [Fact]
    public void SnowSpikersAttacks()
    {
        Battle(3);
        Until(() => Game.Find("iceball(Clone)") != null);
        Flies(Game.Find("iceball(Clone)"), 3.25f, 10);
    }

    [Fact]
    public void Dodging()
    {
        var soul = Battle(3).transform;
        // Positions do not add up: each is the start (-5.5, 1.5) plus one unit per held direction,
        // and holding no key returns the soul to the start.
        foreach (var (keys, x, y) in new[] { ("w", -5.5f, 2.5f), ("a", -6.5f, 1.5f), ("s", -5.5f, 0.5f), ("d", -4.5f, 1.5f), ("wa", -6.5f, 2.5f), ("as", -6.5f, 0.5f), ("ds", -4.5f, 0.5f), ("dw", -4.5f, 2.5f), ("", -5.5f, 1.5f) })
        {
            Game.Hold(keys, 0.02f);
            Assert.Equal(new Vector3(x, y, 0), soul.position);
        }
    }

    [Fact]
    public void GettingHit()
    {
        var hp = Battle(3);
        Until(() => hp.hp < 10);
        Assert.Equal("9/10", hp.hpcount.text);
        // The music drops to half on a hit and is back 0.5 s later, the damage clip's length set
        // in Game.Battle.
        Assert.Equal(0.5f, hp.OST.volume);
        Game.Hold("", 0.5f);
        Assert.Equal(1f, hp.OST.volume);
        hp.hp = 1;
        Until(() => Engine.quit);
        Assert.Equal("0/10", hp.hpcount.text);
    }

    [Fact]
    public void ThePlayersTurn()
    {
        Battle(3);
        PlayersTurn();
        var pointer = Get<Transform>("pointer");
        Assert.Equal(Get<Transform>("fight").position.y, pointer.position.y);
        Game.Select("pass");
        Engine.Step();
        Assert.Equal(Get<Transform>("pass").position.y, pointer.position.y);
        Game.Click();
        Engine.Step();
        Assert.True(Get<attacks>("cubert(Clone)").enabled);
        PlayersTurn();
        Game.Click();
        Engine.Step();
        Assert.True(Shown("fight menu"));
        Assert.Equal("enemy 1", EventSystem.current.currentSelectedGameObject.name);
        Assert.True(Shown("enemy 1 label"));
    }

    [Fact]
    public void Attacking()
    {
        // 100 hp keeps the soul alive through the enemy turns. Hitting enemy 2 takes its hp from 3
        // to 2, and for about 3 s the soul stays black and the battle menu stays hidden.
        Battle(3).hp = 100;
        PlayersTurn();
        var cubert = Get<EnemystatManager>("cubert(Clone)");
        var test = Get<EnemystatManager>("test(Clone)");
        var soul = Get<SpriteRenderer>("soul");
        Game.Click();
        Game.Select("enemy 2");
        Game.Click();
        Assert.Equal(2, test.hp);
        Assert.False(Shown("fight menu"));
        Assert.Equal(Color.black, soul.color);
        Game.Hold("", 2.9f);
        Assert.False(Shown("battle menu"));
        Game.Hold("", 0.2f);
        Assert.Equal(Color.red, soul.color);
        Assert.True(cubert.attacks.enabled);
        cubert.hp = 1;
        test.hp = 1;
        PlayersTurn();
        Game.Click();
        Game.Select("enemy 1");
        Game.Click();
        Until(() => cubert.attacks.enabled || Shown("battle menu"));
        // A defeated enemy is hidden and its attack never starts; defeating the last one quits.
        Assert.False(cubert.gameObject.activeSelf);
        Assert.False(cubert.attacks.enabled);
        Game.Click();
        Game.Select("enemy 2");
        Game.Click();
        Until(() => Engine.quit);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void AttackPatterns()
    {
        var counts = new HashSet<string>();
        var places = new HashSet<string>();
        for (int seed = 0; seed < 11; seed++)
        {
            Battle(seed);
            var seen = new HashSet<GameObject>();
            // The i == 0 term forces a first step. After that the loop runs until the battle menu
            // shows at the end of the enemy turn, recording each clone with a collider once, at
            // the place where it first appears.
            for (int i = 0; i < 5000 && (i == 0 || !Shown("battle menu")); i++)
            {
                Engine.Step();
                foreach (var g in Engine.scene.Where(g => g.name.EndsWith("(Clone)") && g.GetComponent<Collider2D>() != null && seen.Add(g)))
                {
                    places.Add($"{g.name} {g.transform.position.x} {g.transform.position.y}");
                }
            }
            counts.UnionWith(seen.GroupBy(g => g.name).Select(n => n.Key + " " + n.Count()));
        }
        var expected = new HashSet<string>();
        foreach (var n in new[] { 0.5f, 1.5f, 2.5f })
        {
            expected.UnionWith(new[] { $"fireball(Clone) 6.5 {n}", $"iceball(Clone) 6.5 {n}", $"groundfire(Clone) -4.5 {n}", $"groundfire(Clone) -5.5 {n}", $"fireball(Clone) {n - 7} 5", $"iceball(Clone) {n - 7} 5" });
        }
        Assert.Equal(expected, places);
        // Across seeds 0 to 10, one turn brings 3, 6 or 12 fireballs, 6, 12 or 24 iceballs, or 6
        // ground fires.
        Assert.Equal(new HashSet<string> { "fireball(Clone) 3", "fireball(Clone) 12", "fireball(Clone) 6", "groundfire(Clone) 6", "iceball(Clone) 6", "iceball(Clone) 24", "iceball(Clone) 12" }, counts);
    }
}
