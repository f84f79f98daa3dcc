/*
 * Collects stardust on trigger contact only when its fuelValue is strictly below the fuel still
 * missing from the inventory's maximum.
 */
using UnityEngine;

public class PickUpDust_script : MonoBehaviour
{
    private PlayerInventory_Script inv;
    void Start()
    {
        inv = PlayerInventory_Script.Inventory;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Stardust_script star = collision.GetComponent<Stardust_script>();
        if (star != null)
        {
            float neededFuel = inv.maxFuel - inv.fuel;
            // With maxFuel 100 and fuel 90, a star worth 8 is picked up but one worth 10 is not.
            if (star.fuelValue < neededFuel)
            {
                star.PickedUp();
            }
        }
    }
}
