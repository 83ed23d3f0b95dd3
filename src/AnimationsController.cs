using pumpkin.display;
using UnityEngine;

/// <summary>
/// Takes no arguments, so a handler gets no data about the animation that finished.
/// </summary>
public delegate void AnimationCompleteHandler();
