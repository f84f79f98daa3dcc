/*
 * Runs a melee attack. Attack refreshes damage and cooldown, plays a sound and starts a coroutine.
 * The coroutine raises the animator flag, waits attackDelay, then damages each Health_Script found
 * in a circle around attackMarker on targetMask. It keeps the attacking flag set for attackTime
 * before clearing it. Player damage grows with sword level in the shared inventory, while enemies
 * copy their EnemyStats_script values.
 */
using System.Collections;
using UnityEngine;

public class Attack_script : MonoBehaviour
{
    [SerializeField] private Transform attackMarker;
    [SerializeField] private float attackRadius;
    [SerializeField] private LayerMask targetMask;
    [SerializeField] private float attackTime;
    [SerializeField] private bool isPlayer;
    [SerializeField] private float defaultDamage;
    private float damage;
    [SerializeField] private float damagePerLevel;
    [SerializeField] private Animator animator;
    [SerializeField] private AudioClip attackSound;

    [SerializeField] private float attackDelay;
    private bool attacking;
    public void Attack()
    {
        // While the coroutine holds attacking true, further calls do nothing, so an attack in
        // progress is never restarted.
        if (attacking) { return; }
        GetDamage();
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlaySFX(attackSound);
        }
        Debug.Log("attack");
        StopAllCoroutines();
        StartCoroutine(AttackCoroutine());
    }
    public void GetDamage()
    {
        if (isPlayer)
        {
            // With defaultDamage 10, swordLevel 2 and damagePerLevel 5, damage is 10 + 2 * 5 = 20.
            damage = defaultDamage + (PlayerInventory_Script.Inventory.swordLevel * damagePerLevel);
            attackTime = PlayerInventory_Script.Inventory.attackCooldown;
            return;
        }
        // Without an EnemyStats_script, damage and attackTime keep whatever values they already
        // had.
        EnemyStats_script stats = gameObject.GetComponent<EnemyStats_script>();
        if (stats != null)
        {
            damage = stats.damage;
            attackTime = stats.attackTime;
        }
    }
    IEnumerator AttackCoroutine()
    {
        attacking = true;
        animator.SetBool("Attacking", true);
        if (attackDelay != 0)
        {
            yield return new WaitForSeconds(attackDelay);
        }
        // Only colliders on targetMask inside attackRadius of the marker are hit, and any without
        // a Health_Script are skipped.
        Collider2D[] hits = Physics2D.OverlapCircleAll(attackMarker.position, attackRadius, targetMask);
        foreach (Collider2D hit in hits)
        {
            Health_Script target = hit.GetComponent<Health_Script>();
            if (target != null)
            {
                target.TakeDamage(damage);
            }
        }
        // attackTime acts as the recovery time after the hit, during which Attack is ignored.
        yield return new WaitForSeconds(attackTime);
        animator.SetBool("Attacking", false);
        attacking = false;

    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(attackMarker.position, attackRadius);
    }
}
