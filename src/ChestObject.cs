/*
 * Drives a chest on the map. init stores its data and plays the waiting animation. A click points
 * Control, the chest processor and the camera at it. kill plays the destroy animation while a
 * coroutine spawns an effect and, after 1.5 seconds, removes the entity and the effect.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Holoville.HOTween;


public class chestObject : MonoBehaviour, iClickable 
{

	private StatePlayer player;
    public PercentView waitView;
    public PercentView destroyView;
	public chestData data;
	
	public void init(chestData pData)
	{
        data = pData;
        playAnim(waitView);
	}
    void playAnim(PercentView view)
    {
        // The StatePlayer is found lazily among the children; without one nothing plays.
        if (player == null)
            player = GetComponentInChildren<StatePlayer>();
        if (player != null)
        {
            if (data != null)
                view.SymbolName = view.SymbolName.Replace("1", data.intType.ToString());
            player.playAnimation(view);
        }
    }
    public void kill()
    {
       StartCoroutine(dyer());
       playAnim(destroyView);
    }
    System.Collections.IEnumerator dyer()
    {
        GameObject destroyEffect = Effects.Spawn("destroy", transform.position);
        yield return new WaitForSeconds(1.5f);
        Entities.DestroyEntity(gameObject);
        Destroy(destroyEffect);
    }
	public void OnClick()
	{
		ShowMenu();
	}
	public void ShowMenu()
	{
		Control.instance.ChangeCurrentTarget(gameObject);
        Chestprocessor.instance.clickChest(this);
        IsoCameraMove.SetTarget(transform.position);
        

	}

    public EntityBase getElementAtPoint(Vector3 pPoint, PlaintState pState)
    {
        return null;
    }


    public void AnimateClick()
    {
        // Scales up and back twice with an overshoot ease, then re-enables the collider.
        HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1.1f, 1.05f, 1.1f)).Ease(EaseType.EaseOutBack).Loops(2, LoopType.YoyoInverse).OnComplete(() =>
        { 
            if (collider) collider.enabled = true; }));
    }

    public bool canMove()
    {
        return false;
    }
    public bool canClick()
    {
        return true;
    }
}
