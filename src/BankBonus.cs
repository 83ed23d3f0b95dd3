/*
 * Shows one bonus: its name selects the sprite, sized pixel-perfect, and its count becomes the
 * label text.
 */
using UnityEngine;

public class BankBonus : MonoBehaviour {

    public UISprite sprite;
    public UILabel label;


    public void init(virtualBonus bonus)
    {
        sprite.spriteName = bonus.name;
        sprite.MakePixelPerfect();


        label.text = bonus.count.ToString();
    }
}
