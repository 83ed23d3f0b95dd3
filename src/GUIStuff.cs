/*
 * Three empty `PropertyAttribute` markers for tagging serialized fields; they hold no data.
 */
using UnityEngine;

public class ItemAttribute : PropertyAttribute
{
    public ItemAttribute()
    {
    }
}

public class QuestAttribute : PropertyAttribute
{
    public QuestAttribute()
    {
    }
}

public class SpriteAttribute : PropertyAttribute
{
    public SpriteAttribute()
    {
    }
}
