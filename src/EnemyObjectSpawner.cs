/*
 * Spawns random enemy prefabs on a ring around this object at an interval that shrinks down to a
 * floor. A single coroutine, tracked by spawnRoutine, waits the current interval, adds that wait
 * to elapsedSpawnTime and then spawns one object. StartSpawning and StopSpawning guard the
 * coroutine so at most one runs, and enabling or disabling the component starts or stops it.
 * SetSpawnInterval replaces the starting interval and restarts the shrinking from zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyObjectSpawner : MonoBehaviour
{
    [Header("Object")]
    [SerializeField] List<GameObject> prefabs;
    [SerializeField] Transform spawnedObjectsParent;
    [SerializeField] bool randomizeRotation;

    [Header("Spawn Timing")]
    [SerializeField, Min(0.01f)] float initialSpawnInterval = 2f;
    [SerializeField, Min(0.01f)] float minimumSpawnInterval = 0.25f;
    [SerializeField, Min(0f)] float intervalDecreasePerSecond = 0.02f;
    [SerializeField] bool spawnOnEnable = true;
    bool isCustomInterval = false;

    [Header("Spawn Distance")]
    [SerializeField, Min(0f)] float approximateDistance = 5f;
    [SerializeField, Min(0f)] float distanceVariation = 1f;

    Coroutine spawnRoutine;
    /// <summary>
    /// This is the sum of completed waits, not wall-clock time, and it is the only input to the
    /// interval reduction.
    /// </summary>
    float elapsedSpawnTime;

    void OnEnable()
    {
        if (spawnOnEnable)
        {
            StartSpawning();
        }
    }

    void OnDisable()
    {
        StopSpawning();
    }

    public void StartSpawning()
    {
        // A repeated call while the routine is running neither restarts it nor resets the elapsed
        // time.
        if (spawnRoutine != null)
        {
            return;
        }

        elapsedSpawnTime = 0f;
        spawnRoutine = StartCoroutine(SpawnRoutine());
    }

    public void StopSpawning()
    {
        if (spawnRoutine == null)
        {
            return;
        }

        StopCoroutine(spawnRoutine);
        spawnRoutine = null;
    }

    public void SetSpawnInterval(float newInterval)
    {
        initialSpawnInterval = newInterval;
        isCustomInterval = true;
        elapsedSpawnTime = 0; //optional reset
    }

    /// <summary>
    /// The interval falls linearly and never drops below the minimum, which is itself at least
    /// 0.01. With a start of 2, a decrease of 0.02 and a minimum of 0.25, the interval is 1 after
    /// 50 seconds of waits and stays at 0.25 from 87.5 seconds on.
    /// </summary>
    public float GetCurrentSpawnInterval()
    {
        return Mathf.Max(
            Mathf.Max(0.01f, minimumSpawnInterval),
            initialSpawnInterval - elapsedSpawnTime * intervalDecreasePerSecond);
    }

    IEnumerator SpawnRoutine()
    {
        while (true)
        {
            float waitTime = GetCurrentSpawnInterval();
            yield return new WaitForSeconds(waitTime);

            elapsedSpawnTime += waitTime;
            SpawnObject();
        }
    }

    void SpawnObject()
    {
        if (prefabs.Count == 0)
        {
            return;
        }

        // Normalizing a zero vector gives zero, so the fallback keeps the direction a unit vector.
        Vector2 direction = Random.insideUnitCircle.normalized;
        if (direction == Vector2.zero)
        {
            direction = Vector2.right;
        }

        GameObject prefab = prefabs[Random.Range(0,prefabs.Count)];
        // The distance is uniform within approximateDistance plus or minus the variation, clamped
        // at 0, so 5 with a variation of 1 gives 4 to 6.
        float spawnDistance = Mathf.Max(0f, approximateDistance + Random.Range(-distanceVariation, distanceVariation));
        Vector3 spawnPosition = transform.position + (Vector3)(direction * spawnDistance);
        Quaternion spawnRotation = randomizeRotation
            ? Quaternion.Euler(0f, 0f, Random.Range(0f, 360f))
            : prefab.transform.rotation;

        Instantiate(prefab, spawnPosition, spawnRotation, spawnedObjectsParent);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(transform.position, approximateDistance);
        Gizmos.DrawWireSphere(transform.position, approximateDistance + distanceVariation);
    }
}
