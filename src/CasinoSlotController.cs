/*
 * Controls one reel column. It fills its elements randomly for its slotIndex or forces a winning
 * or losing layout, and it moves the reel by setting or adding to its local y position.
 */
using UnityEngine;

public class CasinoSlotController : MonoBehaviour
{

    public int slotIndex;
    public CasinoStuff[] elements;
    /// <summary>
    /// Static, so the fake-symbol cycle is shared by every reel and continues across calls.
    /// </summary>
    public static CasinoStuff.STUFF_TYPE lastFake = CasinoStuff.STUFF_TYPE.RUBY_5;

    public void UpdateSlot()
    {
        for (int count = 0; count < elements.Length; count++)
        {
            elements[count].StuffType = CasinoStuff.GetRandomStuff(slotIndex);
        }
    }

    private CasinoStuff.STUFF_TYPE GetFakeStuff()
    {

        switch (lastFake)
        {
            // Cycles RUBY_5 to NAIL_1 to COIN_1000 and back to RUBY_5. From the start value,
            // successive calls return NAIL_1, then COIN_1000, then RUBY_5.
            case CasinoStuff.STUFF_TYPE.RUBY_5: lastFake = CasinoStuff.STUFF_TYPE.NAIL_1; break;
            case CasinoStuff.STUFF_TYPE.NAIL_1: lastFake = CasinoStuff.STUFF_TYPE.COIN_1000; break;
            default : lastFake = CasinoStuff.STUFF_TYPE.RUBY_5; break;
        }

        return lastFake;
    }

	public void SetSlotWin(int lineIndex)
	{
        // Fakes are never COIN_500, so lineIndex is the only row of this reel showing it.
        elements[lineIndex].StuffType = CasinoStuff.STUFF_TYPE.COIN_500;

        for (int iElem = 0; iElem < elements.Length; iElem++)
            if (iElem != lineIndex) elements[iElem].StuffType = GetFakeStuff();
	}

	public void SetSlotLoose(CasinoStuff[] excludeSlot)
	{
        for (int iElem = 0; iElem < elements.Length; iElem++)
        {
            // Each row gets a type different from the same row of excludeSlot, which must have at
            // least as many elements as this reel.
            if (excludeSlot[iElem].StuffType == CasinoStuff.STUFF_TYPE.COIN_500)
                elements[iElem].StuffType = CasinoStuff.STUFF_TYPE.RUBY_1;
            else
                elements[iElem].StuffType = CasinoStuff.STUFF_TYPE.COIN_500;

        }
	}
	public void AddToPosition(Vector3 addVector)
	{
		// Scaled by frame time, so addVector acts as a speed in units per second when this is
		// called every frame.
		transform.localPosition += addVector * Time.deltaTime;
	}
	public void SetPositionY(float newPositionY)
	{
		transform.localPosition = new Vector3(transform.localPosition.x, newPositionY, transform.localPosition.z);
	}
	public float GetPositionY()
	{
		return transform.localPosition.y;
	}

    // Update is called once per frame
	void Update()
    {
	
	}

}
