/*
 * Shows queued text messages as sliding popups. Other code appends to messageList or
 * longMessageList. Two looping coroutines, started each time the component is enabled, check their
 * queue once per interval. Each takes the oldest message, sets the label and runs a slide-in, hold
 * and slide-out animation before checking again. The first queue moves popupBox between its start
 * position and a fixed point; the second moves popupBox2 between two fixed points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core;

public class PopupManager : Base
{
    public static PopupManager instance;
    public List<string> messageList;
    public List<string> longMessageList;

    public Transform popupBox;
    public Transform popupBox2;

    public tk2dTextMesh popupMessageText;
    public tk2dTextMesh popupMessageText1;

    Vector3 startPos;

    /// <summary>
    /// Caches popupBox's scene position as the rest position and exposes this component through the
    /// static instance, so the last instance to wake is the one stored.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        instance = this;
        startPos = popupBox.position;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(PopupAnimation(1f));
        StartCoroutine(PopupAnimation1(1f));
        // Puts the box back at rest each time the component is enabled.
        popupBox.position = startPos;
    }

    IEnumerator PopupAnimation1(float interval)
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);
            if (longMessageList.Count > 0)
            {
                popupMessageText1.text = longMessageList[0];

                longMessageList.RemoveAt(0);

                // Waiting on the animation keeps messages strictly one at a time; the queue is
                // checked again only after the animation finishes.
                yield return StartCoroutine(StartPopupAnimation1(2f));
            }
        }
    }

    IEnumerator PopupAnimation(float interval)
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);
            if (messageList.Count > 0)
            {
                popupMessageText.text = messageList[0];

                messageList.RemoveAt(0);

                yield return StartCoroutine(StartPopupAnimation(2f));
            }
        }
    }

    IEnumerator StartPopupAnimation(float time)
    {
        float i = 0;
        // rate is 4 / time, so with time 2 each slide takes 0.5 s and the box holds for 2 s. One
        // message therefore occupies about 3 s, plus the 1 s check interval.
        float rate = 1 / (time / 4f);
        Vector3 fromPos = startPos;
        Vector3 toPos = new Vector3(-4.5f, 5f, 0f);

        while (i < 1)
        {
            // i can overshoot 1 on the last frame; Vector3.Lerp clamps it, so the box ends exactly
            // at the target.
            i += rate * Time.deltaTime;

            popupBox.position = Vector3.Lerp(fromPos, toPos, i);
            yield return 0;
        }

        yield return new WaitForSeconds(time);
        i = 0;

        while (i < 1)
        {
            i += rate * Time.deltaTime;

            popupBox.position = Vector3.Lerp(toPos, fromPos, i);
            yield return 0;
        }
    }

    IEnumerator StartPopupAnimation1(float time)
    {
        float i = 0;
        float rate = 1 / (time / 4f);
        Vector3 fromPos = new Vector3(0f, 5.8f, 0f);
        Vector3 toPos = new Vector3(0f, 5f, 0f);

        while (i < 1)
        {
            i += rate * Time.deltaTime;

            popupBox2.position = Vector3.Lerp(fromPos, toPos, i);
            yield return 0;
        }

        yield return new WaitForSeconds(time);
        i = 0;

        while (i < 1)
        {
            i += rate * Time.deltaTime;

            popupBox2.position = Vector3.Lerp(toPos, fromPos, i);
            yield return 0;
        }
    }

}
