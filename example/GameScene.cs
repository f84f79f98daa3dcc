/*
 * Builds the "Game" scene in code. Build creates objects with Make, adds their components and
 * fills their private fields by reflection through Set, so each cross-reference is an object made
 * earlier in the same call. Templates come first and are flagged isPrefab. Then come the canvas
 * and its screens, the upgrade window, the world, the star smith, the player and the camera. The
 * input actions asset is read once per process, from the file beside the executable, so every
 * rebuild and the host driving input share one asset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Builds the scene "Game" as the editor would have saved it: objects, layers, tags, components
/// and their serialized fields, prefab assets, blank sprites and silent clips.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Layer indices serve both as GameObject.layer and, through Mask, as bit masks, so
    /// Mask(LightLayer) is 1 &lt;&lt; 8 = 256. An object is only in a mask below if it sits on the
    /// matching layer.
    /// </summary>
    public const int PlayerLayer = 6, EnemyLayer = 7, LightLayer = 8, InteractableLayer = 9;

    /// <summary>The project's input actions asset, shared by every load of the scene.</summary>
    public static readonly InputActionAsset InputActions = InputActionAsset.FromJson(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "InputSystem_Actions.inputactions")));

    // Sets serialized fields the way the inspector does.
    static T Set<T>(T target, params (string field, object value)[] values) where T : Component
    {
        // GetField searches the component's runtime class for public and non-public instance
        // fields, but it does not return private fields declared in a base class. An unknown name
        // leaves info null, so SetValue throws NullReferenceException and Build stops there.
        foreach ((string field, object value) in values)
        {
            FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info.SetValue(target, value);
        }
        // Returning the component lets calls nest, as where a configured Light2D is passed
        // straight in as a LightScript's light2D.
        return target;
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null, int layer = 0, bool active = true)
    {
        var go = new GameObject(name) { layer = layer };
        // SetParent keeps the world position, but localPosition is overwritten next. So x and y
        // are relative to the parent, or world coordinates when parent is null.
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, 0f);
        // Objects made with active false (end screens, ForgeTimer, Message, UpgradesWindow, Forge)
        // start hidden, and GameObject.Find in Host does not see them until something activates
        // them.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Pickups and light areas pass isTrigger true, which in Unity reports overlaps without
    /// blocking movement. Enemies, the player and the smith get solid circles.
    /// </summary>
    static CircleCollider2D Collider(GameObject go, float radius, bool isTrigger = false) =>
        Set(go.AddComponent<CircleCollider2D>(), ("radius", radius), ("isTrigger", isTrigger));

    static List<Sprite> Sprites(string prefix, int count)
    {
        var sprites = new List<Sprite>();
        // Names run from prefix plus 0, so Sprites("fuel_", 5) gives fuel_0 to fuel_4.
        for (int i = 0; i < count; i++) { sprites.Add(new Sprite(prefix + i)); }
        return sprites;
    }

    /// <summary>
    /// Mono at 44100 Hz: Clip("Click", 0.1f) asks for (int)(0.1 * 44100) = 4410 samples, whose
    /// length works back to 4410 / 44100 = 0.1 s. The cast drops any fraction of a sample.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static LayerMask Mask(int layer) => 1 << layer;

    static TMP_Text Text(GameObject go, string text)
    {
        TMP_Text label = go.AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    // Every button also plays the click through the audio manager.
    static Button MakeButton(string name, GameObject parent, AudioClip click, params UnityAction[] onClick)
    {
        Button button = Make(name, 0f, 0f, parent).AddComponent<Button>();
        // The click listener is added before the given actions, so the sound is requested first.
        // With no AudioManager instance the click is skipped and the actions still run.
        button.onClick.AddListener(() => { if (AudioManager.Instance != null) { AudioManager.Instance.PlayUISound(click); } });
        // onClick may be empty: LightTheSky gets only the click sound, and
        // HoldButtonProgress_Script is added to it later.
        foreach (UnityAction call in onClick) { button.onClick.AddListener(call); }
        return button;
    }

    static GameObject EndScreen(string name, string text, GameObject canvas, LevelManager_Script level, AudioClip click)
    {
        // Both end screens share one layout: text plus Restart, which asks the level manager to
        // load "Game", and Quit, which calls its ExitApplication.
        GameObject screen = Make(name, 0f, 0f, canvas, active: false);
        Text(screen, text);
        MakeButton("Restart", screen, click, () => level.LoadScene("Game"));
        MakeButton("Quit", screen, click, level.ExitApplication);
        return screen;
    }

    static GameObject Prefab(string name, int layer = 0)
    {
        GameObject prefab = Make(name, 0f, 0f, null, layer);
        // Live checks the root's isPrefab flag, so a template and each of its children, such as
        // the enemy's AttackMarker, never runs. Prefabs are roots so that this check reaches them.
        prefab.isPrefab = true;
        return prefab;
    }

    public static void Build()
    {
        AudioClip click = Clip("Click", 0.1f);
        Set(Make("AudioManager", 0f, 0f).AddComponent<AudioManager>(),
            ("backgroundMusicTracks", new List<AudioClip> { Clip("NightTheme", 95f), Clip("StarsTheme", 120f) }));
        LevelManager_Script level = Make("LevelManager", 0f, 0f).AddComponent<LevelManager_Script>();

        // Prefab assets.
        GameObject sparks = Prefab("PickUpSparks");
        Set(sparks.AddComponent<SelfDestruct_Script>(), ("lifeTime", 0.3f));
        GameObject deathParticles = Prefab("DeathParticles");
        Set(deathParticles.AddComponent<SelfDestruct_Script>(), ("lifeTime", 0.5f));
        GameObject stardust = Prefab("Stardust");
        Collider(stardust, 0.3f, true);
        // The stardust template refers to the sparks template, so sparks is made first. fuelValue
        // 20 compares with the player's starting fuel 30 and maxFuel 100.
        Set(stardust.AddComponent<Stardust_script>(), ("fuelValue", 20f), ("pickUpSparks", sparks), ("pickupSound", Clip("Pickup", 0.4f)));

        GameObject enemy = Prefab("Enemy", EnemyLayer);
        enemy.AddComponent<Rigidbody2D>();
        Collider(enemy, 0.4f);
        Animator enemyAnimator = enemy.AddComponent<Animator>();
        GameObject enemyMarker = Make("AttackMarker", 0f, 0f, enemy);
        // The sensor is created before EnemyStats_script because it is one of that component's
        // field values. Its mask holds only LightLayer, where both the smith's and the player's
        // lights sit.
        EnemyPointLightIntensitySensor sensor = Set(enemy.AddComponent<EnemyPointLightIntensitySensor>(),
            ("searchRadius", 10f), ("lightSourceLayers", Mask(LightLayer)));
        EnemyStats_script stats = Set(enemy.AddComponent<EnemyStats_script>(), ("damage", 5f), ("attackTime", 1.5f), ("health", 30f),
            ("speed", 1.5f), ("pointLightIntensitySensor", sensor), ("deathParticles", deathParticles));
        Set(enemy.AddComponent<Health_Script>(), ("debuffArmorByLightLevel", 0.5f));
        Attack_script enemyAttack = Set(enemy.AddComponent<Attack_script>(), ("attackMarker", enemyMarker.transform), ("attackRadius", 1f),
            ("targetMask", Mask(PlayerLayer)), ("attackTime", 1.5f), ("animator", enemyAnimator), ("attackSound", Clip("Claw", 0.3f)), ("attackDelay", 0.3f));
        // The controller takes the attack and stats components configured above, so it is added
        // after them.
        Set(enemy.AddComponent<MeleeEnemyController>(), ("moveSpeed", 1.5f), ("attackRange", 1.25f), ("stoppingDistance", 0.8f),
            ("attackSctipt", enemyAttack), ("enemyStats", stats));

        // Interface.
        GameObject canvas = Make("Canvas", 0f, 0f);
        GameObject fuelCounter = Make("FuelCounter", 0f, 0f, canvas);
        Set(fuelCounter.AddComponent<FuelCounterUI_script>(), ("image", fuelCounter.AddComponent<Image>()), ("sprites", Sprites("fuel_", 5)));
        GameObject healthBarObject = Make("HealthBar", 0f, 0f, canvas);
        HealthBar_Image_Script healthBar = Set(healthBarObject.AddComponent<HealthBar_Image_Script>(),
            ("image", healthBarObject.AddComponent<Image>()), ("sprites", Sprites("health_", 5)));
        GameObject audioMenu = Make("AudioMenu", 0f, 0f, canvas);
        Set(audioMenu.AddComponent<AudioVolumeMenu>(), ("musicSlider", Make("MusicVolume", 0f, 0f, audioMenu).AddComponent<Slider>()),
            ("sfxSlider", Make("SfxVolume", 0f, 0f, audioMenu).AddComponent<Slider>()), ("uiSlider", Make("UiVolume", 0f, 0f, audioMenu).AddComponent<Slider>()));
        GameObject gameOverScreen = EndScreen("GameOverScreen", "The darkness took you", canvas, level, click);
        GameObject victoryScreen = EndScreen("VictoryScreen", "The sky is alight. You made it!", canvas, level, click);
        TMP_Text timer = Text(Make("ForgeTimer", 0f, 0f, canvas, active: false), "00:00");
        GameObject message = Make("Message", 0f, 0f, canvas, active: false);
        Text(message, "The smith is forging the sky. Hold out until the timer runs out!");
        Set(message.AddComponent<TextFadeSequence_Script>(), ("fadeInDuration", 0.5f), ("fullyVisibleDuration", 2f), ("fadeOutDuration", 1f));

        // The star smith's upgrades window.
        GameObject upgradesWindow = Make("UpgradesWindow", 0f, 0f, canvas, active: false);
        // The manager must exist before the buttons, because each button's listener is bound to a
        // method of this instance. Its own fields are filled further down, once the buttons they
        // refer to exist.
        UpgadeManager_Script upgrades = Make("UpgradeManager", 0f, 0f).AddComponent<UpgadeManager_Script>();
        Button sword = MakeButton("UpgradeSword", upgradesWindow, click, upgrades.UpgradeSword);
        Button armor = MakeButton("UpgradeArmor", upgradesWindow, click, upgrades.UpgradeArmor);
        Button lightTheSky = MakeButton("LightTheSky", upgradesWindow, click);
        Set(lightTheSky.gameObject.AddComponent<HoldButtonProgress_Script>(), ("holdDuration", 1.5f),
            ("progressSlider", Make("LightTheSkyProgress", 0f, 0f, lightTheSky.gameObject).AddComponent<Slider>()), ("upgradeManager", upgrades));
        MakeButton("CloseMenu", upgradesWindow, click, upgrades.CloseMenu);
        // Armor gets a copy of the list, so changing one price list leaves the other alone even
        // though both start at 1, 2, 3, 4.
        List<float> prices = new List<float> { 1f, 2f, 3f, 4f };
        Set(upgrades, ("timeToForge", 20f), ("upgradesWindow", upgradesWindow), ("UpgradeSword_Btn", sword), ("UpgradeArmor_Btn", armor),
            ("LightTheSky_Btn", lightTheSky), ("stardustSprites", Sprites("stardust_x", 5)),
            ("swordUpgradePrices", prices), ("swordUpgradePrice_Img", Make("SwordPrice", 0f, 0f, sword.gameObject).AddComponent<Image>()),
            ("armorUpgradePrices", new List<float>(prices)), ("armorUpgradePrice_Img", Make("ArmorPrice", 0f, 0f, armor.gameObject).AddComponent<Image>()),
            ("priceOfPieceInFuel", 20f), ("lightTheSkyPrice", 3f), ("upgradeSound", Clip("Upgrade", 0.4f)));

        // World.
        EnemyObjectSpawner enemySpawner = Set(Make("EnemySpawner", 0f, 0f).AddComponent<EnemyObjectSpawner>(), ("prefabs", new List<GameObject> { enemy }),
            ("initialSpawnInterval", 10f), ("minimumSpawnInterval", 3f), ("intervalDecreasePerSecond", 0.2f), ("approximateDistance", 7f));
        Set(Make("StardustField", 0f, 0f).AddComponent<EnvironmentPrefabSpawner>(), ("prefab", stardust), ("rectangleSize", new Vector2(12f, 12f)),
            ("densityPerSquareUnit", 0.07f), ("maxPrefabCount", 20));

        // The smith stands at world x = 4 on InteractableLayer, the layer given to the player
        // controller's interractionMask below.
        GameObject smith = Make("StarSmith", 4f, 0f, null, InteractableLayer);
        Collider(smith, 0.5f);
        // The child light sits on LightLayer with a trigger collider, the layer in the enemy
        // sensor's mask.
        GameObject smithLight = Make("SmithLight", 0f, 0f, smith, LightLayer);
        Collider(smithLight, 0.5f, true);
        // The smith's light starts at intensity 0 and outer radius 0. Unlike the player's, its
        // LightScript gets no burnPerSec, isPlayersLight or lightStrength_min.
        LightScript smithLightScript = Set(smithLight.AddComponent<LightScript>(), ("light2D", Set(smithLight.AddComponent<Light2D>(), ("intensity", 0f),
            ("pointLightInnerRadius", 1f), ("pointLightOuterRadius", 0f))), ("light_perFuel", 0.05f), ("light_max", 2f), ("radius_perFuel", 0.1f), ("radius_max", 6f));
        // The forge starts inactive under the smith, and StarSmith_Script receives the forge
        // GameObject itself rather than its ForgeManager_Script.
        GameObject forge = Make("Forge", 0f, 0f, smith, active: false);
        Set(forge.AddComponent<ForgeManager_Script>(), ("timer_text", timer), ("victoryScreen", victoryScreen), ("messageForPlayer", message),
            ("enemySpawner", enemySpawner), ("forgeSpawnInterval", 8f), ("timeToWin", 20f));
        Set(smith.AddComponent<StarSmith_Script>(), ("starsmithLight", smithLightScript), ("forgeManager", forge));

        // The player.
        GameObject player = Make("Player", 0f, 0f, null, PlayerLayer);
        // Host.Status finds the player with FindWithTag("Player"), so its position is only printed
        // while this tag is set.
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        Collider(player, 0.4f);
        Animator animator = player.AddComponent<Animator>();
        Set(player.AddComponent<PlayerInventory_Script>(), ("attackCooldown", 0.4f), ("fuel", 30f), ("maxFuel", 100f), ("health", 100f));
        GameObject marker = Make("AttackMarker", 0f, 0f, player);
        Set(player.AddComponent<Attack_script>(), ("attackMarker", marker.transform), ("attackRadius", 1f), ("targetMask", Mask(EnemyLayer)),
            ("attackTime", 0.4f), ("isPlayer", true), ("defaultDamage", 10f), ("damagePerLevel", 5f), ("animator", animator),
            ("attackSound", Clip("Swing", 0.3f)), ("attackDelay", 0.1f));
        Set(player.AddComponent<Health_Script>(), ("healthBar", healthBar), ("damageReductionPerLevel", 0.2f), ("blockTime", 1f),
            ("blockSound", Clip("Block", 0.3f)));
        player.AddComponent<PickUpDust_script>();
        GameObject playerLight = Make("PlayerLight", 0f, 0f, player, LightLayer);
        Collider(playerLight, 0.5f, true);
        // Here the LightScript sits on the player while its Light2D sits on the PlayerLight child,
        // unlike the smith, where both share SmithLight.
        Set(player.AddComponent<LightScript>(), ("isPlayersLight", true), ("light2D", Set(playerLight.AddComponent<Light2D>(), ("pointLightInnerRadius", 0.5f))),
            ("burnPerSec", 1f), ("light_perFuel", 0.05f), ("light_max", 1.5f), ("radius_perFuel", 0.1f), ("radius_max", 5f), ("lightStrength_min", 0.2f));
        // The controller gets the shared InputActions, the same asset Host.Act writes values into.
        Set(player.AddComponent<PlayerController_Script>(), ("inputActions", InputActions), ("moveSpeed", 5f), ("interractRadius", 1.5f),
            ("interractionMask", Mask(InteractableLayer)), ("gameOverScreen", gameOverScreen));

        GameObject camera = Make("Main Camera", 0f, 0f);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        Set(camera.AddComponent<CameraFollow_Script>(), ("target", player.transform), ("isFollowing", true),
            ("offset", new Vector3(0f, 0f, -10f)), ("smoothTime", 0.3f));
    }
}
