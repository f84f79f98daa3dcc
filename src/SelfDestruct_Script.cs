/*
 * Destroys its GameObject once the time summed over physics steps reaches lifeTime.
 */
using UnityEngine;

public class SelfDestruct_Script : MonoBehaviour
{
    public float lifeTime;
    private float lifetime_current;

    private void FixedUpdate()
    {
        lifetime_current += Time.deltaTime;
        if (lifetime_current >= lifeTime)
        {
            Destroy(gameObject);
        }
    }
}
