/*
 * Base for show and hide animations; by default, InstantHide just calls Hide.
 */
using UnityEngine;

public abstract class ShowHideTweener : MonoBehaviour
{
    public abstract void Show();

    public abstract void Hide();

    public virtual void InstantHide()
    {
        Hide();
    }
}
