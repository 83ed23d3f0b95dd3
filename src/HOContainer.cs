using UnityEngine;

/// <summary>
/// The hidden-object panel: the round's result with the time left (button 0), then one button per
/// item to find, with its hint price or a found mark. Finding the last item gives the reward.
/// </summary>
public class HOContainer : MonoBehaviour
{
	public HoButtonScript[] hoButtons;

	public void Init(HORecipe recipe)
	{
		bool allFound = true;
		// Each hint costs one ruby more than the last.
		ItemPrice hintPrice = new ItemPrice(PlayerItems.rubyName, HiddenObjectProcessor.hintCount + 1);
		for (int i = 1; i < hoButtons.Length; i++)
		{
			bool used = i - 1 < recipe.ingridients.Length;
			hoButtons[i].gameObject.SetActive(used);
			if (used)
			{
				ItemPrice ingr = recipe.ingridients[i - 1];
				if (ingr.count == 0)
					allFound = false;
				hoButtons[i].init(ingr.typeName, ingr.count == 1, hintPrice);
			}
		}
		hoButtons[0].init(recipe.name, allFound, null);
		// Only a running round (negative timeStatus) is rewarded; the reward ends it.
		if (allFound && HiddenObjectProcessor.timeStatus < 0)
			HiddenObjectProcessor.instance.doRewart();
	}

	void Update()
	{
		if (HiddenObjectProcessor.timeStatus < 0)
			hoButtons[0].showTime(Clocks.secToStr(-HiddenObjectProcessor.timeStatus - Clocks.time));
	}
}
