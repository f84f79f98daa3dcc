/*
 * Drives the whole game through the helpers inherited from Play and checks one behaviour per
 * method by its visible results: positions, Inventory values, fields of objects found with
 * GameObject.Find, objects counted with One and All, and the sound lines written to output. Most
 * methods advance time and input through Do, Walk and Until, so the expected numbers rest on the
 * loop's 1/60 s frames and 0.02 s fixed steps together with the game's own tuning. A change to a
 * speed, cost, cooldown or timer in the game scripts must be matched by the figures here.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the game, played from the start.</summary>
public class JobTests : Play
{
    [Fact]
    public void Walk_moves_the_player_by_its_speed_then_stands()
    {
        // One second of full right input should carry the player about 5 units, so the walking
        // speed is about 5 per second.
        Do("move 1 0", "wait 1");
        Assert.Equal(5f, PlayerPosition.x, 0.2f);
        Assert.Equal(1f, One<PlayerController_Script>().GetComponent<Animator>().GetFloat("Horizontal"));
        Do("move 0 0", "wait 1");
        // After the release only about 0.1 more is allowed, which is one 0.02 s fixed step at 5
        // units per second; the animator's Horizontal float must also drop back to 0.
        Assert.Equal(5.1f, PlayerPosition.x, 0.2f);
        Assert.Equal(0f, One<PlayerController_Script>().GetComponent<Animator>().GetFloat("Horizontal"));
    }

    [Fact]
    public void The_players_light_burns_fuel_and_follows_it()
    {
        Do("wait 5");
        // Fuel reads 25 after 5 s and 0 by 35 s; the light tracks it, with intensity fuel × 0.05
        // (25 gives 1.25) and outer radius fuel × 0.1 (25 gives 2.5).
        Assert.Equal(25f, Inventory.fuel, 0.1f);
        Light2D light = GameObject.Find("PlayerLight").GetComponent<Light2D>();
        Assert.Equal(25f * 0.05f, light.intensity, 0.01f);
        Assert.Equal(25f * 0.1f, light.pointLightOuterRadius, 0.01f);
        Do("wait 30");
        Assert.Equal(0f, Inventory.fuel);
        // With the tank empty the intensity stays at a floor of 0.2 while the radius goes to 0.
        Assert.Equal(0.2f, light.intensity, 0.001f);
        Assert.Equal(0f, light.pointLightOuterRadius);
    }

    [Fact]
    public void Collecting_stardust_fuels_the_light_unless_the_tank_is_too_full()
    {
        // The piece nearest the origin is walked onto; it must be destroyed, add 20 fuel (±1),
        // play Pickup and leave exactly one SelfDestruct_Script, which is gone within 0.5 s.
        Stardust_script piece = All<Stardust_script>().OrderBy(s => ((Vector2)s.transform.position).magnitude).First();
        float fuel = Inventory.fuel;
        Walk(piece.transform.position);
        Assert.True(piece == null);
        Assert.Equal(fuel + 20f, Inventory.fuel, 1f);
        Assert.Contains("plays Pickup", output.ToString());
        Assert.Single(All<SelfDestruct_Script>());
        Do("wait 0.5");
        Assert.Empty(All<SelfDestruct_Script>());

        // At 85 fuel the nearest remaining piece must survive being walked onto, so pickup is
        // refused at that level.
        Inventory.fuel = 85f;
        Stardust_script next = All<Stardust_script>().OrderBy(s => Vector2.Distance(s.transform.position, PlayerPosition)).First();
        Walk(next.transform.position);
        Assert.True(next != null);
    }

    [Fact]
    public void The_hud_shows_the_sprites_for_fuel_and_health()
    {
        Do("wait 1");
        Assert.Equal("fuel_1", GameObject.Find("FuelCounter").GetComponent<Image>().sprite.name);
        Assert.Equal("health_4", GameObject.Find("HealthBar").GetComponent<Image>().sprite.name);
        Walk(new Vector2(3f, 0f));
        Do("look");
        Assert.Equal("fuel_2", GameObject.Find("FuelCounter").GetComponent<Image>().sprite.name);
        Until(() => Inventory.health < 80f);
        // Below 80 health the expected sprite is floor(health / 20), so 75 gives health_3, while
        // full health showed health_4 above.
        Assert.Equal($"health_{Mathf.FloorToInt(Inventory.health / 20f)}", GameObject.Find("HealthBar").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void Stardust_is_scattered_in_the_same_layout_every_time()
    {
        Vector3[] layout = All<Stardust_script>().Select(s => s.transform.position).ToArray();
        // Eleven pieces lie within 6 units of the origin on each axis.
        Assert.Equal(11, layout.Length);
        Assert.All(layout, p => Assert.True(Mathf.Max(System.Math.Abs(p.x), System.Math.Abs(p.y)) <= 6f));
        UnityEngine.Random.InitState(99);
        // Reseeding Random with 99 and rebuilding must reproduce the same positions, so the layout
        // may not depend on the Random state in place before the rebuild.
        Host.Start();
        Assert.Equal(layout, All<Stardust_script>().Select(s => s.transform.position).ToArray());
    }

    [Fact]
    public void Enemies_spawn_on_the_ring_more_often_as_time_goes_on()
    {
        Do("wait 9.9");
        // No enemy exists at 9.9 s and one does at 10.1 s, about 6 to 8 units from the origin (5.9
        // to 8.1 with tolerance).
        Assert.Empty(All<EnemyStats_script>());
        Do("wait 0.2");
        EnemyStats_script first = One<EnemyStats_script>();
        Assert.InRange(((Vector2)first.transform.position).magnitude, 5.9f, 8.1f);
        Do("wait 7.8");
        Assert.Single(All<EnemyStats_script>());
        Do("wait 0.2", "wait 12");
        // The second enemy has not come by 17.9 s, yet four exist by 30.1 s, so the three later
        // spawns fit in about 12 s and their gaps must be shorter than the first.
        Assert.Equal(4, All<EnemyStats_script>().Length);
    }

    [Fact]
    public void Enemies_chase_and_strike_the_player_on_their_cooldown()
    {
        EnemyStats_script enemy = EnemyInReach();
        Until(() => Inventory.health < 100f);
        // A hit costs 5 health (100 to 95); the enemy then stands still and does not hit again
        // within 1 s but has by 3.5 s, which bounds its cooldown.
        Assert.Equal(95f, Inventory.health);
        Vector3 stop = enemy.transform.position;
        Do("wait 1");
        Assert.Equal(stop, enemy.transform.position);
        Assert.Equal(95f, Inventory.health);
        Do("wait 2.5");
        Assert.Equal(90f, Inventory.health);
    }

    [Fact]
    public void Striking_an_enemy_takes_the_swords_damage_until_it_is_gone()
    {
        // After 35 s the player's light is out, as the fuel check above shows, so strikes here
        // carry no light bonus and deal the base 10.
        Do("wait 35");
        EnemyStats_script enemy = EnemyInReach();
        PlayerController_Script controller = One<PlayerController_Script>();
        controller.enabled = false;
        // Disabling and re-enabling the controller must leave it able to attack.
        controller.enabled = true;
        Assert.Equal(10f, Strike(enemy), 0.01f);
        Assert.Contains("plays Swing", output.ToString());
        Do("wait 0.3");
        Strike(enemy);
        Do("wait 0.3");
        Strike(enemy);
        // Three strikes of 10, spaced 0.3 s apart, must destroy the enemy, and the
        // SelfDestruct_Script effects must clear within 0.6 s.
        Assert.True(enemy == null);
        Assert.NotEmpty(All<SelfDestruct_Script>());
        Do("wait 0.6");
        Assert.Empty(All<SelfDestruct_Script>());
    }

    [Fact]
    public void Light_weakens_the_enemies_that_stand_in_it()
    {
        EnemyStats_script enemy = EnemyInReach();
        Do("wait 0.1");
        float light = enemy.lightIntensity;
        Assert.True(light > 0f);
        // Damage in light is 10 × (1 + light × 0.5); an intensity of 0.8, for instance, gives 14.
        Assert.Equal(10f * (1f + light * 0.5f), Strike(enemy), 0.1f);
        Until(() => Inventory.fuel <= 10f);
        Do("wait 0.5");
        // At 10 fuel the outer radius is 10 × 0.1 = 1, and half a second later the enemy must read
        // no light and take the plain 10.
        Assert.Equal(0f, enemy.lightIntensity);
        Assert.Equal(10f, Strike(enemy), 0.01f);
    }

    [Fact]
    public void A_block_takes_no_damage_and_holds_the_player_still()
    {
        EnemyStats_script enemy = EnemyInReach();
        // The block is raised only once the enemy's Attacking flag is set, so the hit it stops is
        // already under way.
        Until(() => enemy.GetComponent<Animator>().GetBool("Attacking"));
        Do("block", "move 1 0", "wait 0.5");
        Assert.Equal(100f, Inventory.health);
        Assert.Contains("plays Block", output.ToString());
        Vector2 held = PlayerPosition;
        Do("wait 0.4");
        // Rightward input is ignored while the block holds: the position is unchanged 0.9 s after
        // the block and has moved by 1.1 s.
        Assert.Equal(held, PlayerPosition);
        Do("wait 0.2");
        Assert.True(PlayerPosition.x > held.x);
    }

    [Fact]
    public void Game_over_shows_its_screen_and_stops_time()
    {
        // Standing idle lets the enemies bring health to 0 within 120 s.
        Until(() => Inventory.health <= 0f, 120f);
        Assert.NotNull(GameObject.Find("GameOverScreen"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void The_smiths_menu_stops_time_and_enables_what_the_fuel_covers()
    {
        OpenSmith();
        Assert.NotNull(GameObject.Find("UpgradesWindow"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameObject.Find("UpgradeSword").GetComponent<Button>().interactable);
        // With the starting fuel the sword upgrade is affordable, and lighting the sky, which
        // costs 60 below, is not.
        Assert.False(GameObject.Find("LightTheSky").GetComponent<Button>().interactable);
        Do("click CloseMenu");
        Assert.Null(GameObject.Find("UpgradesWindow"));
        // Closing the menu must restore timeScale to 1.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Upgrading_the_sword_costs_fuel_and_strengthens_the_next_swing()
    {
        OpenSmith();
        float fuel = Inventory.fuel;
        Do("click UpgradeSword", "wait 1.5");
        Assert.Equal(fuel - 20f, Inventory.fuel, 0.1f);
        Assert.Equal(1, Inventory.swordLevel);
        // Splitting on the phrase gives one piece more than its occurrences, so 4 pieces mean
        // Upgrade played three times within the 1.5 s.
        Assert.Equal(3, output.ToString().Split("plays Upgrade").Length - 1);
        Do("click CloseMenu", "wait 35");
        // With the light out after 35 s, sword level 1 turns the base 10 into 15.
        Assert.Equal(15f, Strike(EnemyInReach()), 0.01f);
    }

    [Fact]
    public void Upgrading_the_armor_lowers_the_next_hit()
    {
        OpenSmith();
        float fuel = Inventory.fuel;
        Do("click UpgradeArmor", "click CloseMenu");
        Assert.Equal(fuel - 20f, Inventory.fuel, 0.1f);
        Assert.Equal(1, Inventory.armorLevel);
        Until(() => Inventory.health < 100f);
        // Armor level 1 turns the 5-point hit into 4, so health reads 96.
        Assert.Equal(96f, Inventory.health, 0.01f);
    }

    [Fact]
    public void Lighting_the_sky_forges_until_victory()
    {
        Walk(new Vector2(3f, 0f));
        Walk(new Vector2(2.26f, -2f));
        OpenSmith();
        float fuel = Inventory.fuel;
        Slider bar = GameObject.Find("LightTheSkyProgress").GetComponent<Slider>();
        Do("hold LightTheSky 0.75");
        // Holding for 0.75 s does nothing: the bar stays at 0, no fuel is spent and no forge timer
        // appears.
        Assert.Equal(0f, bar.value);
        Assert.Equal(fuel, Inventory.fuel);
        Assert.Null(GameObject.Find("ForgeTimer"));
        Do("hold LightTheSky 2");
        Assert.Equal(1f, bar.value);
        // A 2 s hold fills the bar and moves 60 fuel from the player into SmithLight.
        Assert.Equal(fuel - 60f, Inventory.fuel, 0.1f);
        LightScript smithLight = GameObject.Find("SmithLight").GetComponent<LightScript>();
        Assert.Equal(60f, smithLight.fuel, 0.01f);
        Do("click CloseMenu", "wait 0.5");
        TMP_Text message = GameObject.Find("Message").GetComponent<TMP_Text>();
        Assert.Equal(1f, message.color.a, 0.05f);
        Do("wait 4.3");
        Assert.Null(GameObject.Find("Message"));
        // SmithLight burns 3 fuel per second: 60 − 3 × 4.82 ≈ 45.5 after the 0.5 + 4.3 s of
        // waiting, by which time the Message is gone.
        Assert.Equal(60f - 3f * 4.82f, smithLight.fuel, 0.1f);
        Assert.Equal("00:16", GameObject.Find("ForgeTimer").GetComponent<TMP_Text>().text);
        // The spawn interval then reads 8 s, and the victory screen must appear and stop time once
        // the 16 s shown on the timer have passed.
        Assert.Equal(8f, One<EnemyObjectSpawner>().GetCurrentSpawnInterval(), 0.01f);
        Do("wait 16");
        Assert.NotNull(GameObject.Find("VictoryScreen"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Restart_builds_the_scene_anew_and_quit_ends_the_game()
    {
        Until(() => GameObject.Find("GameOverScreen") != null, 120f);
        Do("click Restart");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(100f, Inventory.health);
        Assert.Empty(All<EnemyStats_script>());
        Do("move 1 0", "wait 0.5", "move 0 0");
        // Half a second at about 5 units per second gives some 2.5, so x > 2 shows that movement
        // works after the restart.
        Assert.True(PlayerPosition.x > 2f);
        Until(() => GameObject.Find("GameOverScreen") != null, 120f);
        bool quit = false;
        System.Action onQuit = () => quit = true;
        // The handler is removed right after the click so that it does not stay on the static
        // event after this method.
        Application.quitting += onQuit;
        Do("click Quit");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void Sound_plays_at_the_stored_volumes_and_one_manager_survives()
    {
        AudioSource music = All<AudioSource>().Single(s => s.name == "MusicSource");
        Assert.True(music.isPlaying && music.loop);
        Do("slide MusicVolume 0.3", "slide UiVolume 0.5", "slide SfxVolume 1.5");
        Assert.Equal(0.3f, AudioManager.Instance.GetMusicVolume());
        // The SFX slider's 1.5 is clamped to 1, its maximum.
        Assert.Equal(1f, AudioManager.Instance.GetSfxVolume());
        Do("attack");
        Assert.Contains("plays Swing at volume 1", output.ToString());
        Host.Start();
        // Rebuilding the scene must leave a single AudioManager and restore the music slider to
        // the stored 0.3.
        Assert.Single(All<AudioManager>());
        Assert.Equal(0.3f, GameObject.Find("MusicVolume").GetComponent<Slider>().value);
        Do("move 1 0", "wait 0.6", "move 0 0", "interact", "click CloseMenu");
        // The UI click sound must use the stored UI volume of 0.5.
        Assert.Contains("plays Click at volume 0.5", output.ToString());
        // Puts the UI and music volumes back to 1, since the stored values survive a rebuild, as
        // shown above.
        Do("slide UiVolume 1", "slide MusicVolume 1");
    }

    [Fact]
    public void The_camera_follows_the_player_smoothly()
    {
        Transform camera = Camera.main.transform;
        Do("move 1 0", "wait 0.2");
        float lag = PlayerPosition.x - camera.position.x;
        // After 0.2 s of walking the camera trails the player by more than 0.1 units.
        Assert.True(lag > 0.1f);
        Do("move 0 0", "wait 3");
        Assert.Equal(PlayerPosition.x, camera.position.x, 0.05f);
        // Three seconds after stopping, the camera has caught up to within 0.05 and kept its z of
        // −10.
        Assert.Equal(-10f, camera.position.z);
    }
}
