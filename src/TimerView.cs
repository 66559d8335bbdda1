using UnityEngine;
using System.Collections;

public class TimerView : BaseView
{
    public SpriteRenderer timerSprite;
    public Sprite[] timerSprites;

	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}
    /// <summary>
    /// Negative values clear the sprite. Values past the end show the last frame: with 10 sprites,
    /// 12 shows frame 9.
    /// </summary>
    public void TimerValue(int val)             // this is for changing value of timer sprites.
    {
        if (val >= 0)
        {
            val = Mathf.Clamp(val, 0, timerSprites.Length - 1);
            this.timerSprite.sprite = this.timerSprites[val];
        }
        else
        {
            this.timerSprite.sprite = null;
        }
    }
    public void StartTimer(string userId)
    {
        // Started by name so StopTimer can cancel it. A stopped timer never raises the timer-over
        // event.
        StartCoroutine("ProcessTimer", userId);      // this is for processing timer form start to end.
    }
    public void StopTimer()
    {
        StopCoroutine("ProcessTimer");       // this is for stopping timer.
    }

    #region Coroutine Methods
    /// <summary>
    /// i runs from 0 to 1 over playerMoveTime seconds, which must be above zero. With 10 sprites
    /// and a 6-second move time, at 2 seconds i is 1/3 and frame 3 is shown.
    /// </summary>
    IEnumerator ProcessTimer(string userId)        // this function is for timer.
    {
        float i = 0.0f;
        float rate = 1.0f / GameManager.Instance.playerMoveTime;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            TimerValue(Mathf.RoundToInt(Mathf.Lerp(0f, this.timerSprites.Length - 1, i)));
            yield return 0;
        }
        GameDelegate.RaiseOnTimerOver(userId);
    }
    #endregion Coroutine Methods
}
