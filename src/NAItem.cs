/*
 * Draws one resource cell: each init overload sets the sprite at native size and shows the count
 * label, the comment label, or neither.
 */
using UnityEngine;

public class NAItem : MonoBehaviour
{
	public UILabel label = null;
	public UILabel altLabel = null;
	public UISprite sprite = null;

	public void init(string pName, int pCount)
	{
		label.gameObject.SetActive(true);
		altLabel.gameObject.SetActive(false);
		sprite.spriteName = pName;
		sprite.MakePixelPerfect();
		label.text = pCount.ToString();
	}

	public void init(string pName, string comment)
	{
		label.gameObject.SetActive(false);
		altLabel.gameObject.SetActive(true);
		sprite.spriteName = pName;
		sprite.MakePixelPerfect();
		altLabel.text = comment;
	}

	public void init(string pName)
	{
		label.gameObject.SetActive(false);
		altLabel.gameObject.SetActive(false);
		sprite.spriteName = pName;
		sprite.MakePixelPerfect();
	}
}
