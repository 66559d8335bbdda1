/*
 * Fades a sprite panel in and then out once at start: alpha rises from 0 to 1 and falls back, each
 * half lasting time seconds, then the panel is deactivated.
 */
using UnityEngine;
using System.Collections;
using Core;


public class GuiManager : Base {
	public static GuiManager instance;
	public GameObject alphaPanel;
	public SpriteRenderer alphaSpriteRenderer;
	
	public override  void  Start ()
		{
		base.Start();
		StartCoroutine(FadeAlpha(1));
		}
	
	private IEnumerator FadeAlpha(float time)
	{
		alphaPanel.SetActive (true);
		float i = 0.0f;
		// With time 1 at 60 frames per second, each step adds about 0.017, so each loop runs about
		// 60 frames.
		float rate = 1.0f / time;
		Color alphaColor = alphaSpriteRenderer.color;
		while (i < 1.0f) {
			i += rate * Time.deltaTime;
			alphaColor.a = Mathf.Lerp(0.0f,1.0f,i);
			alphaSpriteRenderer.color = alphaColor;
			yield return 0;
		}
		i = 0.0f;
		while (i < 1.0f) {
			i += rate * Time.deltaTime;
			alphaColor.a = Mathf.Lerp(1.0f,0.0f,i);
			alphaSpriteRenderer.color = alphaColor;
			yield return 0;
		}
		alphaPanel.SetActive (false);
		
	}
}
