/*
 * Queues item gains and spends against world objects and plays them one at a time as flying UI
 * icons. DropItem adds a request, Update counts wait down and calls doDrop when it goes below
 * zero, and doDrop takes the front entry and hands it to Use for spends or to Drop for gains.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DropContainer : MonoBehaviour
{

	private List<stackClass> stack = new List<stackClass>();
	/// <summary>
	/// A negative value means the queue is idle, so Update does nothing until a gain is queued; a
	/// value at or above zero is a running countdown in seconds.
	/// </summary>
	private float wait = -0.1f;

	public DropItem DropItemPrefab;
	public UISprite MainStar;
	public UISprite CoinIcon;
	public UISprite RubyIcon;

	public void DropItem(string pType, GameObject obj, int pCount)
	{
		var item = new stackClass();
		
		item.name = pType;
		item.obj = obj;
		item.count = pCount;
		
		// Spends (negative counts) go to the front of the queue and skip the timer, since doDrop
		// always takes the entry at the front.
		stack.Insert(item.count < 0 ? 0 : stack.Count, item);
		
		if (item.count < 0) doDrop();
		else
		{
			// The timer is armed only when idle, so queuing during a countdown does not restart
			// it; the first gain plays after roughly one frame.
			if (wait <= 0) wait = 0.01f;
		}
	}

	void Update()
	{
		if (wait >= 0)
		{
			wait -= Time.deltaTime;
			if(wait < 0) doDrop();
		}
	}

	void doDrop()
	{
		stackClass item = stack[0];
		stack.RemoveAt(0);
		
		if (item.obj != null)
		{
			if (item.count < 0) Use(item.name, item.obj, -item.count);
			else Drop(item.name, item.obj, item.count);
		}

		if (stack.Count > 0)
		{
			// Remaining entries play 0.1 s apart; once the queue is empty, wait stays below zero
			// and the timer stops.
			wait = 0.1f;
		}
	}
	
	private void Drop(string pType, GameObject obj, int count)
	{
		Vector3 scrPos = Camera.main.WorldToScreenPoint(obj.transform.position);
		float adj = UIRoot.list[0].pixelSizeAdjustment;

		var newDropItem = Instantiate(DropItemPrefab) as DropItem;
		newDropItem.transform.parent = transform;
		// Screen y counts up from the bottom, so subtracting Screen.height gives a negative offset
		// from the top edge; for example, y 100 on a 768-high screen with adj 1 gives -668.
		newDropItem.transform.localPosition = new Vector3(scrPos.x * adj, (scrPos.y - Screen.height) * adj, 0);
		newDropItem.transform.localScale = Vector3.one;
		newDropItem.Icon.spriteName = pType;
		newDropItem.Icon.MakePixelPerfect();
		if (count > 0) newDropItem.Count.text = "+" + count.ToString();
		else newDropItem.Count.gameObject.SetActive(false);
		Vector3 endPos;
		bool disappear;

		switch (pType)
		{
			case ItemId.experience:
				endPos = transform.InverseTransformPoint(MainStar.transform.position);
				disappear = true;
				break;
			case ItemId.coin:
				endPos = transform.InverseTransformPoint(CoinIcon.transform.position);
				disappear = true;
				break;
			case ItemId.ruby:
				endPos = transform.InverseTransformPoint(RubyIcon.transform.position);
				disappear = true;
				break;
			default:
				// Any other item type flies to a point 600 units right of the star, and disappear
				// is passed as false.
				endPos = transform.InverseTransformPoint(MainStar.transform.position) + new Vector3(600, 0, 0);
				disappear = false;
				break;
		}

		newDropItem.DoDrop(endPos, disappear);
	}

	private void Use(string pType, GameObject obj, int count)
	{
		Vector3 scrPos = Camera.main.WorldToScreenPoint(obj.transform.position);
		float adj = UIRoot.list[0].pixelSizeAdjustment;
		
		var newDropItem = Instantiate(DropItemPrefab) as DropItem;
		newDropItem.transform.parent = transform;
		// The spend icon starts 30 px above the object and up to 50 px to the right at random,
		// then moves 25 scaled units down.
		newDropItem.transform.localPosition = new Vector3((scrPos.x + (1 - UnityEngine.Random.value) * 50) * adj, (scrPos.y + 30 - Screen.height) * adj, 0);
		newDropItem.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		newDropItem.Icon.spriteName = pType;
		newDropItem.Icon.MakePixelPerfect();
		if (count > 0) newDropItem.Count.text = "-" + count;
		else newDropItem.Count.gameObject.SetActive(false);
		Vector3 endPos = newDropItem.transform.localPosition;
		
		endPos.y -= 25 * adj;
		newDropItem.doUse(endPos);
	}
}
