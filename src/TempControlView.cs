/*
 * Asks appwarp to make a move under appwarp's current username.
 */
using App42Helper;
using Core;
using UnityEngine;

public class TempControlView : BaseView {

	public void MakeMyMove()
	{
		appwarp.GetInstance().MakeMove(appwarp.GetInstance().username);
	}
}
