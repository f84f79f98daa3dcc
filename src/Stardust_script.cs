/*
 * A pickup that adds its fuel value to the player inventory, then spawns optional sparks, plays a
 * sound and destroys itself. If no inventory instance exists, nothing happens and the pickup
 * stays.
 */
using UnityEngine;

public class Stardust_script : MonoBehaviour
{
    public float fuelValue;
    [SerializeField] GameObject pickUpSparks;
    [SerializeField] AudioClip pickupSound;

    public void PickedUp()
    {
        if (PlayerInventory_Script.Inventory!=null)
        {
            PlayerInventory_Script.Inventory.fuel += fuelValue;
            if (pickUpSparks!=null)
            {
                Instantiate(pickUpSparks,transform.position,transform.rotation);
            }
            if (AudioManager.Instance!=null)
            {
                AudioManager.Instance.PlaySFX(pickupSound);
            }
            Destroy(gameObject);
        }
    }
}
