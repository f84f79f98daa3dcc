/*
 * On interaction, registers itself with the upgrade manager and opens its menu. StartForging,
 * called from that menu, gives the linked light the fuel amount and burn speed and activates the
 * forge manager object.
 */
using UnityEngine;

public class StarSmith_Script : MonoBehaviour, IInterractable
{
    [SerializeField] LightScript starsmithLight;
    [SerializeField] GameObject forgeManager;
    public void Interract()
    {
        UpgadeManager_Script.Instance.starSmith = this;
        UpgadeManager_Script.Instance.OpenMenu();
    }

    public void StartForging(float fuel, float burnSpeed)
    {
        starsmithLight.SetFuel(fuel, burnSpeed);
        forgeManager.SetActive(true);
    }
}
