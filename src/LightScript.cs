/*
 * Burns fuel each physics step and maps the remaining fuel to the Light2D's intensity and radius.
 * The player's light reads and writes fuel in the shared inventory, so the inventory holds the
 * live value. Other lights use their own fuel, which SetFuel sets along with the burn rate.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class LightScript : MonoBehaviour
{
    [SerializeField] private bool isPlayersLight;
    public float fuel;
    [SerializeField] private Light2D light2D;
    [SerializeField] private float burnPerSec;
    [SerializeField] private float light_perFuel;
    [SerializeField] private float light_max;

    [SerializeField] private float radius_perFuel;
    [SerializeField] private float radius_max;
    [SerializeField] private float lightStrength_min;

    public float lightStrength;
    private float lightRadius;

    public void SetFuel(float newFuel, float burnSpeed)
    {
        fuel = newFuel;
        burnPerSec = burnSpeed;
    }
    void FixedUpdate()
    {
        if (isPlayersLight && PlayerInventory_Script.Inventory != null) { fuel = PlayerInventory_Script.Inventory.fuel; }
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so burnPerSec is consumed per
        // second of game time.
        fuel = fuel - (burnPerSec * Time.deltaTime);
        if (fuel < 0) { fuel = 0; }
        if (isPlayersLight && PlayerInventory_Script.Inventory != null) { PlayerInventory_Script.Inventory.fuel = fuel; }

        // Fuel 50 with light_perFuel 0.02 gives intensity 1.0, which is then clamped between
        // lightStrength_min and light_max.
        lightStrength = fuel * light_perFuel;
        if (lightStrength < lightStrength_min) { lightStrength = lightStrength_min; }
        else if (lightStrength > light_max) { lightStrength = light_max; }

        light2D.intensity = lightStrength;

        // The radius has only an upper limit, so with no fuel the radius is zero even though
        // intensity stays at its minimum.
        lightRadius = radius_perFuel * fuel;
        if (lightRadius > radius_max) { lightRadius = radius_max; }
        light2D.pointLightOuterRadius = lightRadius;
    }
}
