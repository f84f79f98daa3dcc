/*
 * Runs the star smith's upgrade menu and pauses the game while it is open. Prices are counted in
 * stardust pieces, and one piece is worth maxFuel divided by the number of stardust sprites.
 * CheckIfCanBuy copies fuel and levels from the player inventory and enables each button only when
 * its price is affordable. Each purchase subtracts fuel, writes the fuel and level back to the
 * inventory, plays a sound, refreshes the fuel counter and re-checks the buttons. LightTheSky also
 * tells the registered star smith to start forging.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgadeManager_Script : MonoBehaviour
{
    [SerializeField] float timeToForge;
    /// <summary>
    /// Reassigned on each OnEnable, so the most recently enabled manager becomes the instance.
    /// </summary>
    public static UpgadeManager_Script Instance;
    [SerializeField] GameObject upgradesWindow;

    [SerializeField] Button UpgradeSword_Btn;
    [SerializeField] Button UpgradeArmor_Btn;
    [SerializeField] Button LightTheSky_Btn;
    [SerializeField] List<Sprite> stardustSprites;

    [SerializeField] List<float> swordUpgradePrices;
    [SerializeField] Image swordUpgradePrice_Img;
    [SerializeField] List<float> armorUpgradePrices;
    [SerializeField] Image armorUpgradePrice_Img;
    public StarSmith_Script starSmith;

    [SerializeField] float priceOfPieceInFuel;
    [SerializeField] float lightTheSkyPrice;

    private float fuel;
    private int swordLevel;
    private int armorLevel;

    [SerializeField] AudioClip upgradeSound;

    private void OnEnable()
    {
        Instance = this;
    }

    public void OpenMenu()
    {
        Time.timeScale = 0f;
        upgradesWindow.SetActive(true);
        CheckIfCanBuy();
    }

    public void CloseMenu()
    {
        upgradesWindow.SetActive(false);
        Time.timeScale = 1f;
    }
    void CheckIfCanBuy()
    {
        // For example, a maxFuel of 100 with 5 sprites makes one piece worth 20 fuel, so a price
        // of 3 pieces costs 60.
        priceOfPieceInFuel = PlayerInventory_Script.Inventory.maxFuel / stardustSprites.Count;
        Debug.Log("priceorPiece = " + priceOfPieceInFuel.ToString());
        fuel = PlayerInventory_Script.Inventory.fuel;
        swordLevel = PlayerInventory_Script.Inventory.swordLevel;
        armorLevel = PlayerInventory_Script.Inventory.armorLevel;
        UpgradeSword_Btn.interactable = CanSwordUpgrade();
        UpgradeArmor_Btn.interactable = CanArmorUpgrade();
        Debug.Log(fuel.ToString() + " >= " + (lightTheSkyPrice * priceOfPieceInFuel).ToString());
        LightTheSky_Btn.interactable = fuel >= lightTheSkyPrice * priceOfPieceInFuel;
    }

    bool CanSwordUpgrade()
    {
        // Only levels below the last price index can upgrade: with four prices, levels 0 to 2
        // qualify and level 3 does not.
        if (swordLevel >= swordUpgradePrices.Count-1)
        {
            return false;
        }
        // The price image is set before the affordability check, so it shows the next price even
        // when the button ends up disabled.
        swordUpgradePrice_Img.sprite = stardustSprites[swordLevel];
        if (fuel < swordUpgradePrices[swordLevel] * priceOfPieceInFuel)
        {
            return false;
        }
        return true;
    }
    bool CanArmorUpgrade()
    {
        if (armorLevel >= armorUpgradePrices.Count-1)
        {
            return false;
        }
        armorUpgradePrice_Img.sprite = stardustSprites[armorLevel];
        if (fuel < armorUpgradePrices[armorLevel] * priceOfPieceInFuel)
        {
            return false;
        }
        return true;
    }

    public void UpgradeSword()
    {
        // Purchases use the fuel and level cached by the last CheckIfCanBuy, which runs when the
        // menu opens and after each purchase.
        fuel -= swordUpgradePrices[swordLevel] * priceOfPieceInFuel;
        swordLevel++;

        PlayerInventory_Script.Inventory.fuel = fuel;
        PlayerInventory_Script.Inventory.swordLevel = swordLevel;
        PlayUpgradeSound();
        UpdateCoinsUI();
        CheckIfCanBuy();
    }
    public void UpgradeArmor()
    {
        fuel -= armorUpgradePrices[armorLevel] * priceOfPieceInFuel;
        armorLevel++;

        PlayerInventory_Script.Inventory.fuel = fuel;
        PlayerInventory_Script.Inventory.armorLevel = armorLevel;

        PlayUpgradeSound();
        UpdateCoinsUI();
        CheckIfCanBuy();
    }
    public void LightTheSky()
    {
        fuel -= lightTheSkyPrice * priceOfPieceInFuel;
        Debug.Log("TODO LIGHT UP");
        PlayerInventory_Script.Inventory.fuel = fuel;
        PlayUpgradeSound();
        UpdateCoinsUI();
        CheckIfCanBuy();
        // The burn speed is the spent amount divided by timeToForge, so 60 fuel over 30 seconds
        // gives 2.
        starSmith.StartForging(lightTheSkyPrice * priceOfPieceInFuel, lightTheSkyPrice * priceOfPieceInFuel / timeToForge);
    }

    private void UpdateCoinsUI()
    {
        FuelCounterUI_script.Instance.UpdateUI(fuel);
    }

    private void PlayUpgradeSound()
    {
        if (AudioManager.Instance != null)
        {
            // The upgrade sound plays three times in a row on the UI source.
            AudioManager.Instance.PlayUISoundMultiple(upgradeSound, 3);
        }
    }
}
