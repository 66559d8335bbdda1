using UnityEngine;
using System.Collections;

public class DabboView : BaseView 
{
    public Animation thisAnimation;

    public override void ShowView()
    {
        base.ShowView();        
        thisAnimation.Stop();
        thisAnimation[Literals.DABBO].speed = 1;
        thisAnimation[Literals.DABBO].time = 0.0f;
        thisAnimation.Play(Literals.DABBO); 
    }

    /// <summary>
    /// Plays the opening animation backwards from its end and deactivates only after its full
    /// length. This is skipped when inactive (itself or a parent), since Unity cannot start a
    /// coroutine on an inactive object.
    /// </summary>
    public override void HideView()
    {
        if (gameObject.activeInHierarchy)
        {
            thisAnimation.Stop();
            thisAnimation[Literals.DABBO].speed = -1;
            thisAnimation[Literals.DABBO].time = thisAnimation[Literals.DABBO].length;
            thisAnimation.Play(Literals.DABBO);
            StartCoroutine(_ProcessHideDabbo(thisAnimation[Literals.DABBO].length));
        }
    }

    IEnumerator _ProcessHideDabbo(float time)
    {
        yield return new WaitForSeconds(time);
        base.HideView();
    }
}
