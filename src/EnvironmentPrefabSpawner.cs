/*
 * Scatters copies of one prefab at random points inside a rectangle in this object's local space.
 * The count is area times density, capped at a maximum. With useRandomSeed off, a fixed seed makes
 * the same layout on every run. Unity's global random state is saved before the loop and restored
 * after it, so later random calls elsewhere continue as if nothing had happened. Spawning runs on
 * Start or from the context menu.
 */
using UnityEngine;

public class EnvironmentPrefabSpawner : MonoBehaviour
{
    [Header("Spawn Settings")]
    [SerializeField] private GameObject prefab;
    [SerializeField] private Vector2 rectangleSize = new Vector2(10f, 10f);
    [SerializeField] private Vector2 rectangleCenter = Vector2.zero;
    [SerializeField, Min(0f)] private float densityPerSquareUnit = 0.1f;
    [SerializeField, Min(0)] private int maxPrefabCount = 100;
    [SerializeField] private bool spawnOnStart = true;
    [SerializeField] private bool useRandomSeed = false;
    [SerializeField] private int randomSeed = 12345;
    [SerializeField] private Transform spawnedObjectsParent;

    private void Start()
    {
        if (spawnOnStart)
        {
            SpawnPrefabs();
        }
    }

    [ContextMenu("Spawn Prefabs")]
    public void SpawnPrefabs()
    {
        if (prefab == null || maxPrefabCount <= 0 || densityPerSquareUnit <= 0f)
        {
            return;
        }

        Vector2 safeSize = new Vector2(
            Mathf.Max(0f, rectangleSize.x),
            Mathf.Max(0f, rectangleSize.y)
        );

        // The count rounds up: a 10 by 10 rectangle at 0.1 per unit gives 10, at 0.015 it gives
        // ceil(1.5) = 2, and the result never exceeds maxPrefabCount.
        int prefabCount = Mathf.Min(Mathf.CeilToInt(safeSize.x * safeSize.y * densityPerSquareUnit), maxPrefabCount);
        Random.State previousState = Random.state;

        if (!useRandomSeed)
        {
            Random.InitState(randomSeed);
        }

        for (int i = 0; i < prefabCount; i++)
        {
            Vector2 localPoint = new Vector2(
                Random.Range(-safeSize.x * 0.5f, safeSize.x * 0.5f),
                Random.Range(-safeSize.y * 0.5f, safeSize.y * 0.5f)
            );

            // TransformPoint applies this object's position, rotation and scale, matching the
            // gizmo drawn with localToWorldMatrix.
            Vector3 spawnPosition = transform.TransformPoint(rectangleCenter + localPoint);
            Instantiate(prefab, spawnPosition, Quaternion.identity, spawnedObjectsParent);
        }

        Random.state = previousState;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Matrix4x4 previousMatrix = Gizmos.matrix;
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.DrawWireCube(rectangleCenter, rectangleSize);
        Gizmos.matrix = previousMatrix;
    }
}
