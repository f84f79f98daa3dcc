/*
 * Shows the player's fuel as one of a list of sprites. SetMaxStardust splits the maximum fuel into
 * equal bands, one per sprite. Each physics step, UpdateUI picks the band that holds the
 * inventory's current fuel. Instance is claimed on enable.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FuelCounterUI_script : MonoBehaviour
{
    public static FuelCounterUI_script Instance;


    [SerializeField] TMP_Text counter_TMP;
    [SerializeField] private Image image;
    [SerializeField] private List<Sprite> sprites;
    private float maxStars;
    private float starsPerImage;
    private void OnEnable()
    {
        Instance = this;
    }
    void Start()
    {
        if (PlayerInventory_Script.Inventory != null)
        {
            SetMaxStardust(PlayerInventory_Script.Inventory.maxFuel);
        } 
    }

    void FixedUpdate()
    {
        if (PlayerInventory_Script.Inventory != null) { UpdateUI(PlayerInventory_Script.Inventory.fuel); }
    }
    public void SetMaxStardust(float maxStardust)
    {
        maxStars = maxStardust;
        starsPerImage = maxStars / sprites.Count;
    }
    public void UpdateUI(float newStars)
    {
        // With max 100 and 5 sprites, each band is 20, so fuel 45 gives index 2 and fuel 100 gives
        // 5, which is clamped to 4.
        int index = Mathf.FloorToInt(newStars / starsPerImage);
        index = Mathf.Clamp(index, 0, sprites.Count - 1);

        image.sprite = sprites[index];
    }
}
