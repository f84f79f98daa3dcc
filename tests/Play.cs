/*
 * Shared base for the game tests: each test captures console output, seeds Unity's random
 * generator with 7 and starts the game, so play repeats exactly. Tests drive play with typed
 * commands through Do and advance frames through Until; the other helpers are steps built on those
 * two.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start does and plays it with the typed commands.</summary>
public abstract class Play
{
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Console.SetOut(output);
        UnityEngine.Random.InitState(7);
        Host.Start();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) { Assert.True(Host.Run(command), command); }
    }

    protected static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsByType<T>(FindObjectsSortMode.None);

    protected static T One<T>() where T : UnityEngine.Object => All<T>().First();

    protected static PlayerInventory_Script Inventory => PlayerInventory_Script.Inventory;

    protected static Vector2 PlayerPosition => GameObject.FindWithTag("Player").transform.position;

    /// <summary>Plays until the condition holds, a frame at a time.</summary>
    protected static void Until(Func<bool> condition, float seconds = 60f)
    {
        // Each pass runs one frame, and the assertion fails the test once the waited time reaches
        // the limit without the condition holding.
        for (float t = 0f; !condition(); t += PlayerLoop.FrameTime)
        {
            Assert.True(t < seconds, "waited too long");
            PlayerLoop.Run(PlayerLoop.FrameTime);
        }
    }

    protected static void Walk(Vector2 to)
    {
        Vector2 way = to - PlayerPosition;
        // Moves along the unit direction for the distance divided by 5, less one frame, then
        // stops; from the origin to (3, 0) that is move 1 0 and wait 0.6 less a frame. Invariant
        // formatting keeps a dot as the decimal separator.
        Do(FormattableString.Invariant($"move {way.normalized.x} {way.normalized.y}"), FormattableString.Invariant($"wait {way.magnitude / 5f - PlayerLoop.FrameTime}"), "move 0 0");
    }

    protected static EnemyStats_script EnemyInReach()
    {
        EnemyStats_script enemy = null;
        // Within 60 seconds an enemy must come within 1.3 units of the player.
        Until(() => (enemy = All<EnemyStats_script>().FirstOrDefault(e => Vector2.Distance(e.transform.position, PlayerPosition) <= 1.3f)) != null);
        return enemy;
    }

    protected static float Strike(EnemyStats_script enemy)
    {
        float before = enemy.health;
        Do("attack", "wait 0.2");
        return before - enemy.health;
    }

    protected void OpenSmith()
    {
        Walk(new Vector2(3f, 0f));
        Do("interact");
    }
}
