/*
 * Holds the player's progress, shared through the static Inventory that the most recently enabled
 * instance claims. Other scripts read and write fuel, health and levels directly. Each upgrade
 * method adds one level.
 */
using UnityEngine;

public class PlayerInventory_Script : MonoBehaviour
{
    public static PlayerInventory_Script Inventory;

    public float attackCooldown;

    public float fuel;
    public float maxFuel;
    public int swordLevel;
    public int armorLevel;
    public float health;
    private void OnEnable()
    {
        Inventory = this;
    }
 
    public void UpgradeSword()
    {
        swordLevel += 1;
    }
    public void UpgradeArmor()
    {
        armorLevel += 1;
    }
}
