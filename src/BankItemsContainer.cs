/*
 * Supplies the bank's item slots, building them from a prefab on first request when the inspector
 * array is empty.
 */
using UnityEngine;

public class BankItemsContainer : MonoBehaviour {

    public BankItem[] BankItems;
    public BankItem itemPrefab;


    public BankItem[] getItems()
    {
        if (BankItems.Length < 1)
        {
            BankItems = new BankItem[6];
            GameObject slot;
            for (int i = 0; i < 6; i++)
            {
                slot = (GameObject)Instantiate(itemPrefab.gameObject);
                slot.transform.parent = gameObject.transform;
                // Slots sit 290 apart on x at z -200, so slot 5 is at x 1450; later calls return
                // this same array.
                slot.transform.localPosition = new Vector3(i * 290, 0, -200);
                slot.transform.localScale = Vector3.one;
                BankItems[i] = slot.GetComponent<BankItem>();
            }
        }
        return BankItems;
    }
}
