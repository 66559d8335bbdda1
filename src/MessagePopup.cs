/*
 * Popup with a single message line that animates in and out like Message and reports through
 * isVisible whether it is showing; it raises no close event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MessagePopup : BaseView {
	public tk2dTextMesh messageLabel;
	public Animation thisAnimation;
	private bool _isVisible;
	public bool isVisible
	{
		get {return _isVisible;}
		set {_isVisible = value;}
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowView(string message)
	{
		// Set at once on show but reset only after the hide delay, so isVisible stays true during
		// the reverse animation.
		isVisible = true;
		// A hide still waiting from an earlier HideView would close this message.
		StopAllCoroutines ();
		thisAnimation.Stop ();
		thisAnimation [Literals.PROGRESS_POPUP].speed = 1f;
		thisAnimation [Literals.PROGRESS_POPUP].time = 0;
		thisAnimation.Play (Literals.PROGRESS_POPUP);
		messageLabel.text = message;
		base.ShowView ();
	}

	public override void HideView()
	{
		thisAnimation.Stop ();
		thisAnimation [Literals.PROGRESS_POPUP].speed = -1f;
		thisAnimation [Literals.PROGRESS_POPUP].time = thisAnimation[Literals.PROGRESS_POPUP].length;
		thisAnimation.Play (Literals.PROGRESS_POPUP);
		// The hide coroutine needs an active object; when the popup is inactive, only the
		// animation is reset.
		if (gameObject.active) 
		{
			StartCoroutine (HidePopup (thisAnimation [Literals.PROGRESS_POPUP].length));
		}
	}

	IEnumerator  HidePopup(float time)
	{
		yield return new WaitForSeconds (time);
		isVisible = false;
		base.HideView ();
		messageLabel.text = string.Empty;
	}
}
