/*
 * Runs the game as a console program. Main starts the host, then passes each typed line to
 * Host.Run until input ends, "quit" is typed or Application.quitting fires. Host.Start registers
 * GameScene.Build under "Game", loads it and runs one frame. Each command then sets an input
 * action, sends pointer events or sets a slider, advances the player loop by a frame or by given
 * seconds, and prints a status line built from scene lookups.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity player's part. Registers and loads the scene, turns typed commands
/// into input and prints what a player would see.
/// </summary>
public static class Program
{
    public static void Main()
    {
        bool quit = false;
        // Application.Quit raises quitting, which sets the flag, so the loop ends after the
        // current command.
        Application.quitting += () => quit = true;
        Host.Start();
        string line;
        // ReadLine returns null at end of input, which also ends the loop; "quit" is matched after
        // trimming spaces.
        while (!quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Host.Run(line);
        }
    }
}

/// <summary>The typed commands, as the tests drive them too.</summary>
public static class Host
{
    /// <summary>
    /// Status lists only those of these names that GameObject.Find returns, so hidden screens are
    /// left out.
    /// </summary>
    static readonly string[] Screens = { "UpgradesWindow", "GameOverScreen", "VictoryScreen", "ForgeTimer", "Message" };

    public static void Start()
    {
        SceneManager.AddScene("Game", GameScene.Build);
        Time.timeScale = 1f;
        SceneManager.LoadScene("Game");
        // One frame runs before the first status line is printed.
        PlayerLoop.Run(PlayerLoop.FrameTime);
        Console.WriteLine(Status());
    }

    /// <summary>Runs one command and prints the status line; a mistyped one changes nothing.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float a = 0f, b = 0f;
        // Cases are chosen by word count and guard. A failing guard falls to the default message,
        // so "wait -1" prints "Not a command". Press capitalises the word, turning "attack" into
        // the action "Attack".
        bool done = words.Length switch
        {
            1 when words[0] == "attack" || words[0] == "block" || words[0] == "interact" => Press(char.ToUpper(words[0][0]) + words[0].Substring(1)),
            1 when words[0] == "look" => Look(),
            2 when words[0] == "wait" && Number(words[1], out a) && a >= 0f => Wait(a),
            2 when words[0] == "click" => Pointer(words[1], 0f),
            3 when words[0] == "move" && Number(words[1], out a) && Number(words[2], out b) => Act("Move", new Vector2(a, b)),
            3 when words[0] == "hold" && Number(words[2], out a) && a >= 0f => Pointer(words[1], a),
            3 when words[0] == "slide" && Number(words[2], out a) => Slide(words[1], a),
            _ => Say($"Not a command: '{line}'. Try move X Y, attack, block, interact, wait SECONDS, click NAME, hold NAME SECONDS, slide NAME VALUE, look or quit."),
        };
        if (!done) { return false; }
        Console.WriteLine(Status());
        return true;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on any locale, and NumberStyles.Float also
    /// accepts forms such as "1e2".
    /// </summary>
    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static bool Say(string message)
    {
        Console.WriteLine(message);
        return false;
    }

    static bool Wait(float seconds)
    {
        PlayerLoop.Run(seconds);
        return true;
    }

    static bool Act(string action, object value)
    {
        GameScene.InputActions.FindActionMap("Player").FindAction(action).SetValue(value);
        return Wait(PlayerLoop.FrameTime);
    }

    /// <summary>
    /// A press is the value 1 for one frame, then 0 for the next, so it spans two frames.
    /// </summary>
    static bool Press(string action) => Act(action, 1f) && Act(action, 0f);

    // Pointer down, up and click on the active UI object of that name.
    static bool Pointer(string name, float seconds)
    {
        GameObject target = GameObject.Find(name);
        // Find returns only active objects, so buttons in the hidden upgrades window give this
        // message until it opens.
        if (target == null || target.GetComponent<Button>() == null)
        {
            return Say($"No active button named '{name}'.");
        }
        var pointer = new PointerEventData();
        foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>()) { handler.OnPointerDown(pointer); }
        // Between down and up the loop runs for the given seconds: "click" passes 0, while "hold"
        // lets time pass with the button down.
        PlayerLoop.Run(seconds);
        foreach (IPointerUpHandler handler in target.GetComponents<IPointerUpHandler>()) { handler.OnPointerUp(pointer); }
        // Click follows up, matching the order of a real tap, and one more frame runs after both.
        foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>()) { handler.OnPointerClick(pointer); }
        return Wait(PlayerLoop.FrameTime);
    }

    static bool Slide(string name, float value)
    {
        Slider slider = GameObject.Find(name)?.GetComponent<Slider>();
        if (slider == null)
        {
            return Say($"No active slider named '{name}'.");
        }
        slider.value = value;
        return Wait(PlayerLoop.FrameTime);
    }

    static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsByType<T>(FindObjectsSortMode.None);

    public static string Status()
    {
        PlayerInventory_Script inventory = PlayerInventory_Script.Inventory;
        GameObject player = GameObject.FindWithTag("Player");
        return $"t={Time.time:0.00} player={(player != null ? player.transform.position.ToString() : "-")} hp={inventory.health:0.#}"
            + $" fuel={inventory.fuel:0.#}/{inventory.maxFuel:0} sword={inventory.swordLevel} armor={inventory.armorLevel}"
            + $" enemies={All<EnemyStats_script>().Length} stardust={All<Stardust_script>().Length} timeScale={Time.timeScale:0.##}"
            + $" screens=[{string.Join(",", Screens.Where(s => GameObject.Find(s) != null))}]";
    }

    static bool Look()
    {
        foreach (Collider2D collider in All<Collider2D>())
        {
            EnemyStats_script enemy = collider.GetComponent<EnemyStats_script>();
            Console.WriteLine($"  {collider.name} at {collider.transform.position}{(enemy != null ? $" hp={enemy.health:0.#}" : "")}");
        }
        Console.WriteLine($"  {Camera.main.name} at {Camera.main.transform.position}");
        foreach (SelfDestruct_Script effect in All<SelfDestruct_Script>()) { Console.WriteLine($"  {effect.name} at {effect.transform.position}"); }
        // Pattern cases are tried in order and a Behaviour matching none gives null, so only
        // images, texts, buttons and sliders are printed.
        foreach (Behaviour ui in All<Behaviour>())
        {
            string shows = ui switch
            {
                Image image => $"sprite {(image.sprite != null ? image.sprite.name : "none")}",
                TMP_Text text => $"text \"{text.text}\" alpha {text.color.a:0.##}",
                Button button => button.interactable ? "button, enabled" : "button, disabled",
                Slider slider => $"slider {slider.value:0.##}",
                _ => null,
            };
            if (shows != null) { Console.WriteLine($"  [{ui.name}] {shows}"); }
        }
        return true;
    }
}
