/*
 * Estimates how brightly 2D point lights shine on a world position by adding up each nearby
 * light's contribution. Lights are found through colliders on the chosen layers within
 * searchRadius. A light with no such collider in range is not counted. Each light counts once and
 * adds its intensity scaled by a linear falloff between its inner and outer radius.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class EnemyPointLightIntensitySensor : MonoBehaviour
{
    [Header("Sampling")]
    [SerializeField, Min(0f)] float searchRadius = 10f;
    [SerializeField] LayerMask lightSourceLayers = ~0;
    [SerializeField] bool includeLightColorLuminance = false;

    public float GetLightIntensityAtPosition(Vector3 worldPosition)
    {
        Collider2D[] overlaps = Physics2D.OverlapCircleAll(worldPosition, searchRadius, lightSourceLayers);
        HashSet<Light2D> seenLights = new HashSet<Light2D>();
        float combinedIntensity = 0f;

        foreach (Collider2D overlap in overlaps)
        {
            Light2D light = overlap.GetComponentInParent<Light2D>();
            // HashSet.Add returns false for a light already counted, so a light with several
            // colliders is added only once.
            if (light == null || !light.isActiveAndEnabled || light.lightType != Light2D.LightType.Point || !seenLights.Add(light))
            {
                continue;
            }

            combinedIntensity += CalculateContribution(light, worldPosition);
        }

        return combinedIntensity;
    }

    private float CalculateContribution(Light2D light, Vector3 worldPosition)
    {
        float distance = Vector2.Distance(light.transform.position, worldPosition);
        float innerRadius = Mathf.Max(0f, light.pointLightInnerRadius);
        float outerRadius = Mathf.Max(innerRadius, light.pointLightOuterRadius);

        if (distance > outerRadius)
        {
            return 0f;
        }

        // The light is at full strength inside the inner radius and falls linearly to zero at the
        // outer one; with inner 1 and outer 5, a distance of 3 gives 0.5.
        float distanceFalloff = distance <= innerRadius || outerRadius <= innerRadius
            ? 1f
            : Mathf.InverseLerp(outerRadius, innerRadius, distance);

        float lightStrength = Mathf.Max(0f, light.intensity);
        if (includeLightColorLuminance)
        {
            // grayscale is the colour's perceived brightness, so darker colours weaken the
            // contribution.
            lightStrength *= light.color.grayscale;
        }

        return lightStrength * distanceFalloff;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, searchRadius);
    }
}
