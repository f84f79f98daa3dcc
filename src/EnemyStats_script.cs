/*
 * Holds an enemy's combat values and refreshes the light intensity at its position on each physics
 * step from the linked sensor. Defeated spawns the optional death particles and destroys the
 * enemy.
 */
using UnityEngine;

public class EnemyStats_script : MonoBehaviour, IDamagable
{
    public float damage;
    public float attackTime;
    public float health;
    public float speed;
    public float lightIntensity;
    [SerializeField] EnemyPointLightIntensitySensor pointLightIntensitySensor;
    [SerializeField] private GameObject deathParticles;

    private void FixedUpdate()
    {
        lightIntensity = pointLightIntensitySensor.GetLightIntensityAtPosition(transform.position);
    }

    public void Defeated()
    {
        if (deathParticles != null)
        {
            Instantiate(deathParticles,transform.position,transform.rotation);
        }
        Destroy(gameObject);
    }

}
