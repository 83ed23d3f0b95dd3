/*
 * A hidden item on the map. kill plays the hide tween, whose OnHide destroys the entity, or
 * destroys the entity at once when there is no tween. spriteName sets the child sprite, and alpha
 * sets the panel alpha.
 */
using UnityEngine;

public class hiddenGameObject : MonoBehaviour {



	private	UISprite	spr;

	public void kill() {
		ShowHideTweener sht = GetComponent<ShowHideTweener> ();
		if(sht != null)
		{
			sht.Hide();	
		}
		else
		{
			Debug.Log("no tween");
			Entities.DestroyEntity(gameObject);
		}
	}
	
	private void OnHide() {
		Entities.DestroyEntity(gameObject);
	}

	public float alpha {
		set {
			UIPanel p = GetComponent<UIPanel> (); 
			if (p != null) p.alpha = value;
		}
	}

	public string spriteName {
		get {
			// Empty until the setter has looked up the child sprite.
			if (spr) return spr.spriteName; else return string.Empty;
		}
		set {
			spr=GetComponentInChildren<UISprite>() ;
			if (spr) {
				spr.spriteName=value;
				spr.MakePixelPerfect();
			}
		}
	}
}
