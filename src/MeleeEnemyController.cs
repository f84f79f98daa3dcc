/*
 * Moves an enemy toward the player through its Rigidbody2D and attacks when in range. Each physics
 * step it finds the player if none is known yet and picks Chase or Attack from the distance. It
 * then either sets a velocity toward the player or stops and fires the attack script on a
 * cooldown. Start replaces the inspector cooldown with the attack time from the enemy stats.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class MeleeEnemyController : MonoBehaviour
{
    private enum EnemyState
    {
        Chase,
        Attack
    }

    [Header("Movement")]
    [SerializeField, Min(0f)] private float moveSpeed = 3f;
    [SerializeField, Min(0f)] private float attackRange = 1.25f;
    [SerializeField, Min(0f)] private float stoppingDistance = 0.8f;

    [Header("Attack")]
    [SerializeField, Min(0f)] private float attackCooldown = 1f;
    [SerializeField] private Attack_script attackSctipt;

    [Header("Target")]
    [SerializeField] Transform player;
    [SerializeField] private string playerObjectName = "Player";
    [SerializeField] EnemyStats_script enemyStats;

    private Rigidbody2D rb;
    private EnemyState state;

    private float nextAttackTime;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        FindPlayerIfNeeded();
    }

    private void Start()
    {
        attackCooldown = enemyStats.attackTime;
    }

    private void FixedUpdate()
    {
        // The lookup runs only while no player is known, so a player that appears later is still
        // picked up.
        FindPlayerIfNeeded();

        if (player == null)
        {
            state = EnemyState.Chase;
            return;
        }

        float distance = Vector2.Distance(rb.position, player.position);
        // The enemy chases while farther than attackRange and switches to attacking once within
        // it.
        state = distance <= attackRange ? EnemyState.Attack : EnemyState.Chase;
        if (player == null)
        {
            rb.linearVelocity = Vector2.zero;
            return;
        }

        switch (state)
        {
            case EnemyState.Chase:
                ChasePlayer();
                break;
            case EnemyState.Attack:
                AttackPlayer();
                break;
        }
    }

    private void ChasePlayer()
    {
        Vector2 directionToPlayer = (Vector2)player.position - rb.position;

        // Comparing squared lengths gives the same result as comparing distances without taking a
        // square root.
        if (directionToPlayer.sqrMagnitude <= stoppingDistance * stoppingDistance)
        {
            rb.linearVelocity = Vector2.zero;
            return;
        }

        rb.linearVelocity = directionToPlayer.normalized * moveSpeed;
    }

    private void AttackPlayer()
    {
        rb.linearVelocity = Vector2.zero;

        // nextAttackTime starts at 0, so the first attack happens as soon as the player is in
        // range. Later attacks wait the cooldown: an attack at 10 s with a 1 s cooldown allows the
        // next at 11 s.
        if (Time.time < nextAttackTime)
        {
            return;
        }

        nextAttackTime = Time.time + attackCooldown;
        attackSctipt.Attack();
    }

    private void FindPlayerIfNeeded()
    {
        if (player != null)
        {
            return;
        }

        // The tag is tried first; a search by name runs only when no tagged object exists and a
        // name is set.
        GameObject playerObject = GameObject.FindWithTag("Player");
        if (playerObject == null && !string.IsNullOrWhiteSpace(playerObjectName))
        {
            playerObject = GameObject.Find(playerObjectName);
        }

        if (playerObject != null)
        {
            player = playerObject.transform;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
    }
}
