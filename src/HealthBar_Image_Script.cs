/*
 * Picks a health-bar sprite for a health value. SetMaxHP must run first to set the amount of
 * health each sprite covers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HealthBar_Image_Script : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private List<Sprite> sprites;
    private float maxHP;
    private float hpPerImage;
    public void SetMaxHP(float maxhealth)
    {
        maxHP = maxhealth;
        hpPerImage = maxHP / sprites.Count;
    }
    public void UpdateUI(float newHealth)
    {
        // With max 100 and 4 sprites (25 each), health 60 gives 2 + 1 - 1 = 2, full health gives 4
        // - 1 = 3, and 0 gives 0.
        int index = Mathf.FloorToInt(newHealth / hpPerImage);
        if (newHealth < maxHP)
        {
            index += 1;
        }
        index -= 1;
        image.sprite = sprites[index];
    }
}
