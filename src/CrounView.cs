/*
 * A BaseView holding an Animation reference; its ShowView and HideView pass straight through to
 * the base view.
 */
using UnityEngine;
using System.Collections;

public class CrounView : BaseView 
{
    public Animation thisAnimation;

    public override void ShowView()
    {
        base.ShowView();
    }

    public override void HideView()
    {
        base.HideView();
    }

    IEnumerator _ProcessHideDabbo(float time)
    {
        yield return new WaitForSeconds(time);
        base.HideView();
    }
}
