using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class TArrow : MonoBehaviour
{
    /// <summary>
    /// Визуальные константы части подсказок
    /// </summary>
    const string CURSOR_HAND = "hand1";
    const string CURSOR_HAND_POINT = "hand2";
    const string CURSOR_ARROW_DOWN = "help_arrow_down";
    const string CURSOR_ARROW_RIGHT = "help_arrow_right";
    const float ARROW_OFFSET = 200f;
    const float HAND_OFFSET_X = 90f;
    const float HAND_OFFSET_Y = -55f;
    const float HAND_MOVE_TIME = 0.5f;
    const float HAND_MOVE_START_OFFSET_X = 200f;
    const float HAND_MOVE_START_OFFSET_Y = -200f;

    // пока только два (повторяющихся) анимационных паттерна
    public const int ANIM_CATCH = 1;
    public const int ANIM_ARROW = 2;

    // components and resources
    public UISprite ArrowSprite;

    // flow state
    static List<IHOTweenComponent> Tweeners = new List<IHOTweenComponent>();
    public static bool waitFlag = false;

    // static variables
    private static TArrow instance;

    // инициализация 
    void Awake()
    {
        // Single instance. Every static member dereferences it, so none may run before this Awake.
        instance = this;

        // A high render queue draws the hint after ordinary interface materials.
        instance.ArrowSprite.material.renderQueue = 7500;

        instance.ArrowSprite.transform.localPosition = new Vector2(0f, ARROW_OFFSET);

        instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Показать подсказку
    /// </summary>
    public static bool visible
    {
        get
        {
            // Uses activeSelf, so a hint whose parent is hidden can still read as visible.
            return instance.gameObject.activeSelf;
        }

        set
        {
            // у подсказки может быть независимое от включения собственное скрытие
            var tweener = instance.GetComponent<ShowHideTweener>();

            if (value)
            {
                instance.gameObject.SetActive(true);

                if (tweener)
                {
                    tweener.Show();
                }
            }
            else
            {
                // Running tweens are killed before hiding, so no loop keeps moving a hidden hint.
                StopAllAnims();

                if (tweener)
                {
                    tweener.Hide();
                }
                else
                {
                    // Without a ShowHideTweener, hiding is an immediate deactivation.
                    OnHide();
                }
            }
        }
    }

    /// <summary>
    /// Задать положение локальных координат
    /// </summary>
    /// <param name="pos"></param>
    public static void SetCoord(Vector3 pos)
    {
        // screenToWorld transform scale is (32, 32) for interface - is not constant variable, so have to find
        // correct tutorial hand for current scale
        var ratio = UIRoot.list[0].pixelSizeAdjustment;

        // Maps screen pixels (origin bottom-left) to root-local units with y going down from the
        // top. With height 640, ratio 1.5 and pos (100, 540), the result is (150, -150, -20).
        instance.transform.localPosition = new Vector3(pos.x * ratio, (pos.y - Screen.height) * ratio,-20);
    }

    public static Vector3 ConvertCoord(Vector3 vec)
    {
        // screenToWorld transform scale is (32, 32) for interface - is not constant variable, so have to find
        // correct tutorial hand for current scale
        var ratio = UIRoot.list[0].pixelSizeAdjustment;

        Vector3 screenPoint = Camera.main.WorldToScreenPoint(vec);

        return new Vector3(screenPoint.x * ratio, (screenPoint.y - Screen.height) * ratio, -20);
    }

    public static Vector3 ConvertGUICoord(Vector3 vec)
    {
        // Adds -20 minus the local z, so the result's z is always exactly -20.
        return instance.transform.parent.InverseTransformPoint(vec) + new Vector3(0f, 0f, -20f - instance.transform.parent.InverseTransformPoint(vec).z);
    }

    /// <summary>
    /// Координаты ячейки панели здания в зависимости от ее количества count и индекса id
    /// </summary>
    /// <param name="count"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static Vector3 GetSeedCoord(int count, int id)
    {
        // id is 1-based and centred. With count 3, middle is 2, so ids 1..3 shift by -250, 0 and 250.
        // With count 4, id 1 shifts by -375.
        float middle = 0.5f * (count + 1);

        float shift = (id - middle ) * 250f;

        float vert_shift = 250f;

        // screenToWorld transform scale is (32, 32) for interface - is not constant variable, so have to find
        // correct tutorial hand for current scale
        float ratio = UIRoot.list[0].pixelSizeAdjustment;
        // The shifts are not scaled by ratio. The slot row sits 250 units below the screen centre.
        return new Vector3(Screen.width * 0.5f * ratio + shift, -Screen.height * 0.5f * ratio - vert_shift, 0f);
    }

    /// <summary>
    /// Вывести анимированную подсказку
    /// </summary>
    /// <param name="coords">Ключевые точки анимационного паттерна</param>
    /// <param name="rotate">Вращая "стрелка" указывает вбок</param>
    public static void PlayAnim(List<Vector3> coords, bool rotate = false)
    {
        // анимировать есть что?
        if (coords.Count <= 0)
        {
            // An empty list returns before StopAllAnims, so the current hint keeps playing.
            return;
        }
        
		// новый анимационный паттерн должен затереть остальные
		StopAllAnims();

        // показать, при необходимости
        visible = true;

        // одноточечный анимационный паттерн - стрелка
        if (coords.Count == 1)
        {
            // всегда на заданной позиции
            instance.transform.localPosition = coords[0];
            // Alpha is reset because the hand pattern ends with the sprite faded to 0.
            instance.ArrowSprite.color = new Color(1f, 1f, 1f, 1f);

            if (rotate)
            {
                SetCursor(CURSOR_ARROW_RIGHT);

                instance.transform.localScale = new Vector3(0.9f, 1.05f, 1f);

                // Starts 400 units left of and 200 below the target, then bounces 70 units right
                // forever, unsquashing to scale 1 at the far end.
                instance.transform.localPosition += new Vector3(-400f, HAND_MOVE_START_OFFSET_Y, 0f);

                var moving = HOTween.To(instance.transform, 0.4f, new TweenParms()
                               .Prop("localPosition",
                                     instance.transform.localPosition + new Vector3(70f, 0f, 0f))
                               .Prop("localScale", new Vector3(1f, 1f, 1f))
                               .Ease(EaseType.EaseOutQuad)
                               .Loops(-1, LoopType.Yoyo));

                moving.Play();

                Tweeners.Add(moving);
            }
            else
            {
                SetCursor(CURSOR_ARROW_DOWN);

                // The squash here is vertical, matching the upward 70-unit bounce of the down
                // arrow.
                instance.transform.localScale = new Vector3(1.05f, 0.9f, 1f);

                var moving = HOTween.To(instance.transform, 0.4f, new TweenParms()
                               .Prop("localPosition",
                                     instance.transform.localPosition + new Vector3(0f, 70f, 0f))
                               .Prop("localScale", new Vector3(1f, 1f, 1f))
                               .Ease(EaseType.EaseOutQuad)
                               .Loops(-1, LoopType.Yoyo));

                moving.Play();

                Tweeners.Add(moving);
            }
        }
        // многополинейный анимационный паттерн - палец
        else
        {
            SetCursor(CURSOR_HAND);

            // screenToWorld transform scale is (32, 32) for interface - is not constant variable, so have to find
            // correct tutorial hand for current scale
            float ratio = UIRoot.list[0].pixelSizeAdjustment;

            // Each cycle starts from three quarters across and down the screen, fully transparent.
            instance.transform.localPosition = new Vector3(Screen.width * 0.75f * ratio, -Screen.height * 0.75f * ratio, -20);

            instance.ArrowSprite.color = new Color(1f, 1f, 1f, 0f);

            var sequence = new Holoville.HOTween.Sequence(new SequenceParms().Loops(-1,LoopType.Restart));

            sequence.Insert(0f, HOTween.To(instance.ArrowSprite, 0.75f, new TweenParms()
                                            .Prop("color", Color.white)
                                            .Ease(EaseType.EaseInOutQuad)));

            // Appended steps run after the 0.75 s fade-in inserted at time 0.
            sequence.Append(HOTween.To(instance.transform, 1.25f, new TweenParms()
                                        .Prop("localPosition", coords[0])
                                        .Ease(EaseType.EaseOutBack)));

            // A short 5/-10 nudge mimics a tap, then switches to the pointing sprite.
            sequence.Append(HOTween.To(instance.transform, 0.07f, new TweenParms()
                                        .Prop("localPosition", coords[0] + new Vector3(5f, -10f, 0f))
                                        .OnComplete(() => SetCursor(CURSOR_HAND_POINT))));

            // не на первой и не на последней точке палец просто движется
            for (var i = 1; i < coords.Count; ++i)
            {
                // Each following point takes 0.5 s. One cycle with 3 points lasts
                // 0.75+1.25+0.07+1.0+0.1+0.5 = 3.67 s.
                sequence.Append(HOTween.To(instance.transform, HAND_MOVE_TIME, new TweenParms()
                                            .Prop("localPosition", coords[i])
                                            .Ease(EaseType.EaseInOutQuad)));    // ставлю обычную квадратичную - хочу чтобы скорость была равномерной
            }

            // последняя точка
            sequence.Append(HOTween.To(instance.transform, 0.1f, new TweenParms()
                                        .Prop("localPosition", coords[coords.Count - 1])
                                        .Ease(EaseType.EaseInOutQuad)
                                        .OnComplete(() => SetCursor(CURSOR_HAND))));

            // последний полет пальца
            sequence.Append(HOTween.To(instance.ArrowSprite, 0.5f, new TweenParms()
                                        .Prop("color", new Color(1f, 1f, 1f, 0f))
                                        .Ease(EaseType.EaseOutQuad)));

            sequence.Play();

            Tweeners.Add(sequence);
        }
    }

    public static void StopAllAnims()
    {
        for (var i = 0; i < Tweeners.Count; ++i)
        {
            Tweeners[i].Kill();
        }

        // The list is static, so this stops tweens from every PlayAnim call.
        Tweeners.Clear();
    }

    static void SetCursor(string cursorType, bool invert = false)
    {
        instance.ArrowSprite.spriteName = cursorType;
        // Resizes to the new sprite's native size. The hand and arrow sprites differ in size.
        instance.ArrowSprite.MakePixelPerfect();

        instance.ArrowSprite.transform.localPosition = (cursorType == CURSOR_HAND || cursorType == CURSOR_HAND_POINT) ?
            new Vector2(HAND_OFFSET_X, HAND_OFFSET_Y)
            : new Vector2(0f, ARROW_OFFSET);
    }

    /// <summary>
    /// Действия при скрытии
    /// </summary>
    static void OnHide()
    {
        instance.gameObject.SetActive(false);
    }
}
