/*
 * Tracks health for either the player or an enemy, chosen in Start by whether a
 * PlayerInventory_Script is present. Health is loaded from the inventory or from
 * EnemyStats_script. TakeDamage scales each hit by armor reduction and light debuff, calls
 * Defeated on every IDamagable component at zero, and writes the result back to that source. Block
 * sets the reduction to 1 for blockTime, so hits taken during a block deal no damage.
 */
using System.Collections;
using UnityEngine;

public class Health_Script : MonoBehaviour
{
    [SerializeField] private HealthBar_Image_Script healthBar;
    [SerializeField] private float damageReductionPerLevel;
    [SerializeField] private float debuffArmorByLightLevel;

    public float blockTime;
    [SerializeField] private AudioClip blockSound;
    float armorDebuff;
    EnemyStats_script enemyStats;
    bool isPlayer;
    float maxHealth;
    float currentHealth;
    float damageReduction;
    bool blockingCorout = false;
    Animator animator;
    void Start()
    {

        if (gameObject.GetComponent<PlayerInventory_Script>() != null)
        {
            isPlayer = true;
            animator = GetComponent<Animator>();
            currentHealth = PlayerInventory_Script.Inventory.health;
            maxHealth = currentHealth;
            // For example, armorLevel 2 with 0.1 per level gives a reduction of 0.2, so a hit
            // keeps 80% of its damage.
            damageReduction = PlayerInventory_Script.Inventory.armorLevel * damageReductionPerLevel;

            if (healthBar != null) { healthBar.SetMaxHP(maxHealth); }
            UpdateUI();
            return;
        }
        isPlayer = false;
        enemyStats = gameObject.GetComponent<EnemyStats_script>();
        // Enemies must carry an EnemyStats_script, which also receives health after each hit.
        currentHealth = enemyStats.health;
        maxHealth = currentHealth;

    }

    public void UpdateUI()
    {
        if (healthBar != null) { healthBar.UpdateUI(currentHealth); }
    }
    public void TakeDamage(float damage)
    {
        // The block sound plays for any hit that lands while the block coroutine is running.
        if (blockingCorout && AudioManager.Instance != null)
        {
            AudioManager.Instance.PlaySFX(blockSound);
        }
        if (!isPlayer)
        {
            // Light increases damage taken by enemies: lightIntensity 2 with 0.25 per level gives
            // a multiplier of 1 - 0 + 0.5 = 1.5.
            armorDebuff = enemyStats.lightIntensity * debuffArmorByLightLevel;
        }
        else if (!blockingCorout)
        {
            // Armor bought since the last hit applies from this one; a block keeps its full reduction.
            damageReduction = PlayerInventory_Script.Inventory.armorLevel * damageReductionPerLevel;
        }

        // Damage 10 with reduction 0.2 removes 8 health, while a block (reduction 1) removes 0 for
        // the player, whose debuff stays 0.
        currentHealth -= (damage * (1 - damageReduction + armorDebuff));
        // Every hit that leaves health at zero calls Defeated again, not only the first.
        if (currentHealth <= 0) 
        { 
            currentHealth = 0; 
            MonoBehaviour[] components = gameObject.GetComponents<MonoBehaviour>();
            for (int i = 0; i < components.Length; i++)
            {
                if (components[i] is IDamagable)
                {
                    (components[i] as IDamagable).Defeated();
                }
            }
        }
        if (isPlayer)
        {
            PlayerInventory_Script.Inventory.health = currentHealth;
            UpdateUI();
        }
        else
        {
            enemyStats.health = currentHealth;
        }
    }
    public void Block()
    {
        if (blockingCorout) return;
        Debug.Log("StartBlock");
        blockingCorout = true;
        StartCoroutine(Blocking());
    }
    IEnumerator Blocking()
    {
        // animator is only fetched in the player branch of Start.
        animator.SetBool("Blocking", true);
        // The reduction in place before the block is restored when blockTime ends.
        float prevReduction = damageReduction;
        damageReduction = 1;
        yield return new WaitForSeconds(blockTime);
        damageReduction = prevReduction;
        blockingCorout = false;
        animator.SetBool("Blocking", false);
    }
}
