/*
 * A serializable recipe: the item made, its ingredient prices, the time and the required level.
 */
using System;
using UnityEngine;

[Serializable]
public class EntityRecipeType
{
    public ItemPrice item;
    public ItemPrice[] price;
    public float time;
    public int requiredLevel;
}
