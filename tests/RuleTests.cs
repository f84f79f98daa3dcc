/*
 * Checks game rules against the running scene: which smith upgrades the fuel and sword level
 * unlock, which HUD sprite an amount selects, how the spawn interval shrinks, how a light's
 * counted intensity falls with distance, and that a blank scene name loads nothing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : Play
{
    /// <summary>
    /// Reopens the smith menu where the player already stands and reads whether the sword, armor
    /// and sky buttons are clickable, in that order.
    /// </summary>
    bool[] SmithButtons(float fuel, int swordLevel)
    {
        Inventory.fuel = fuel;
        Inventory.swordLevel = swordLevel;
        Do("interact");
        bool[] enabled = new[] { "UpgradeSword", "UpgradeArmor", "LightTheSky" }.Select(n => GameObject.Find(n).GetComponent<Button>().interactable).ToArray();
        Do("click CloseMenu");
        return enabled;
    }

    [Fact]
    public void The_smith_enables_each_upgrade_whose_price_the_fuel_covers_until_the_last_level()
    {
        OpenSmith();
        Do("click CloseMenu");
        // At level 0, 19.9 fuel enables nothing and 20 enables both upgrades; at level 1, 39.9
        // leaves only armor; level 2 with 60 enables all three; at level 3 the sword stays off
        // even with 100 fuel.
        Assert.Equal(new[] { false, false, false }, SmithButtons(19.9f, 0));
        Assert.Equal(new[] { true, true, false }, SmithButtons(20f, 0));
        Assert.Equal(new[] { false, true, false }, SmithButtons(39.9f, 1));
        Assert.Equal(new[] { true, true, true }, SmithButtons(60f, 2));
        Assert.Equal(new[] { false, true, true }, SmithButtons(100f, 3));
    }

    [Fact]
    public void The_hud_picks_the_sprite_for_empty_partial_and_full()
    {
        Do("wait 0.1");
        HealthBar_Image_Script healthBar = One<HealthBar_Image_Script>();
        FuelCounterUI_script fuelCounter = One<FuelCounterUI_script>();
        Image health = healthBar.GetComponent<Image>(), fuel = fuelCounter.GetComponent<Image>();
        // Amounts 0, 45 and 100 must pick sprite index 0, 2 and 4 for both health and fuel.
        foreach ((float amount, string index) in new[] { (0f, "0"), (45f, "2"), (100f, "4") })
        {
            healthBar.UpdateUI(amount);
            fuelCounter.UpdateUI(amount);
            Assert.Equal("health_" + index, health.sprite.name);
            Assert.Equal("fuel_" + index, fuel.sprite.name);
        }
    }

    [Fact]
    public void The_spawn_interval_shrinks_with_each_spawn_down_to_its_floor()
    {
        EnemyObjectSpawner spawner = One<EnemyObjectSpawner>();
        Assert.Equal(10f, spawner.GetCurrentSpawnInterval());
        Do("wait 10.1");
        Assert.Equal(8f, spawner.GetCurrentSpawnInterval(), 0.01f);
        Do("move 1 0", "wait 28");
        Assert.Equal(3f, spawner.GetCurrentSpawnInterval());
    }

    [Fact]
    public void A_light_counts_fully_inside_its_inner_radius_fading_to_nothing_at_its_outer()
    {
        EnemyPointLightIntensitySensor sensor = EnemyInReach().GetComponent<EnemyPointLightIntensitySensor>();
        Light2D light = GameObject.Find("PlayerLight").GetComponent<Light2D>();
        Vector3 player = PlayerPosition;
        // Between lies halfway from 0.5 to the outer radius, where a linear fade starting at 0.5
        // gives half intensity; with outer 3 it is 1.75.
        float outer = light.pointLightOuterRadius, between = (0.5f + outer) / 2f;
        Assert.True(outer > 1f);
        Assert.Equal(light.intensity, sensor.GetLightIntensityAtPosition(player + new Vector3(-0.3f, 0f, 0f)), 0.001f);
        Assert.Equal(light.intensity / 2f, sensor.GetLightIntensityAtPosition(player + new Vector3(-between, 0f, 0f)), 0.001f);
        Assert.Equal(0f, sensor.GetLightIntensityAtPosition(player + new Vector3(-outer - 0.1f, 0f, 0f)));
    }

    [Fact]
    public void An_empty_scene_name_is_refused_but_time_runs_again()
    {
        OpenSmith();
        GameObject player = GameObject.FindWithTag("Player");
        One<LevelManager_Script>().LoadScene(" ");
        Assert.Contains("Warning: Cannot load a scene with an empty name.", output.ToString());
        Assert.Equal(1f, Time.timeScale);
        // Unity's equality compares the objects, so the same player still exists and no reload
        // replaced it.
        Assert.True(player == GameObject.FindWithTag("Player"));
    }
}
