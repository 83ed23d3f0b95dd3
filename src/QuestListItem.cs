/*
 * Drives one journal row: its icon, a badge for done, new or updated, a speech bubble and its
 * slide to a new slot. init binds a quest and runs check; playBubble swaps the row into bubble
 * mode, and Update fades the bubble after five seconds, then restores the icon and runs check
 * again. check does nothing while the bubble is showing. Slides are started by moveTo and carried
 * out frame by frame in Update.
 */
using UnityEngine;
using System;

public class QuestListItem : MonoBehaviour {

    public UISprite done;
    public UISprite face;
    public StoryQuest quest;
    public UILabel label;
    public UILabel text;
    public int noPos;
    public UIPanel bubble;

    private bool moving;
    private Vector3 _moveTo = Vector3.zero;
    private float step;
    /// <summary>
    /// Last progress reading; -1 means none has been taken since init or zeroProgress.
    /// </summary>
    public int prognum = -1;
    /// <summary>
    /// Seconds the bubble stays fully shown before its fade tween is enabled.
    /// </summary>
    private float time = -1f;

    public void moveTo(int pPos) {
        _moveTo = new Vector3(0, (float)pPos, 0);
        // Step per frame for a slide of about half a second at the current frame rate: 250 units
        // at a 0.02 s frame gives 10 per frame, 25 frames.
        step = (transform.localPosition.y - pPos) * Time.deltaTime / 0.5f;
        if (step < 0) {
            step = -step;
        }
        moving = true;
    }

    private void Update() {
        if (moving) {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, _moveTo, step);
            // Snaps into place once within 0.1 units, since the squared distance is compared.
            if (Vector3.SqrMagnitude(transform.localPosition - _moveTo) < 0.01f) {
                moving = false;
                transform.localPosition = _moveTo;
                _moveTo = Vector3.zero;
            }
        } else if (bubble.gameObject.activeInHierarchy) {
            // Alpha reaching zero means the fade has ended, so the row returns to its quest icon
            // and badges.
            if (bubble.alpha == 0) {
                bubble.gameObject.SetActive(false);
                face.spriteName = quest.getIcon(0);
                face.MakePixelPerfect();
                check();
            } else if (time > 0){
                time -= Time.deltaTime;
                if (time < 0) {
                        bubble.GetComponent<UITweener>().enabled = true;
                    }
                }
        }
    }
    public void OnPress(bool isPressed) {
        if (isPressed) {
            Control.GUIClick = true;
        }
    }

    public void init(StoryQuest inQuest) {
        StopAllCoroutines();
        bubble.gameObject.SetActive(false);
        quest = inQuest;
        quest.progress = false;
        face.spriteName = quest.getIcon(0);
        face.MakePixelPerfect();
        prognum = -1;
        check();
    }

    public void playBubble() {
        done.gameObject.SetActive(false);
        label.gameObject.SetActive(false);
        // While the bubble shows, the face is the quest giver's small sprite and the badge and
        // label are hidden.
        face.spriteName = quest.questgiver + "_small";
        face.MakePixelPerfect();
        text.text = Language.GetValue("SQ_" + quest.name.ToUpper());
        bubble.gameObject.SetActive(true);
        UITweener fade = bubble.GetComponent<UITweener>();
        // The tween stays off and reset, so the bubble remains at full alpha until time runs out
        // in Update.
        fade.enabled = false;
        fade.Reset();
        bubble.alpha = 1f;
        time = 5.0f;
    }

    public void check() {
        if (!Profile.MyFarm) {
            return;
        }
        if (quest == null || bubble.gameObject.activeSelf) {
            return;
        }
        int newProgress = quest.checkProgress();
        // A change after a first reading flags progress; the first reading itself never does.
        if (newProgress != prognum && prognum >= 0) {
            quest.progress = true;
        }
        prognum = newProgress;
        bool showLabel = false;
        // Badge priority: done, then new (which also shows the label), then progress, else none.
        if (quest.checkDone()) {
            done.spriteName = "ico_but_ok";
            done.MakePixelPerfect();
            done.gameObject.SetActive(true);
        } else if (!quest.seen) {
            showLabel = true;
            done.spriteName = "stiker_new";
            done.MakePixelPerfect();
            done.gameObject.SetActive(true);
        } else if (quest.progress) {
            done.spriteName = "but_ico_update";
            done.MakePixelPerfect();
            done.gameObject.SetActive(true);
        } else {
            done.gameObject.SetActive(false);
        }
        if (label.gameObject.activeSelf != showLabel) {
            label.gameObject.SetActive(showLabel);
        }
}

    public void OnClick() {
        GUID.instance.openStory(quest);
    }
}
