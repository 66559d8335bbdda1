/*
 * Start view that shows a heading and exposes the text typed into the name input box. UIManager
 * reads nameText as the username when connecting.
 */
using UnityEngine;


public class TempMainView : BaseView
{
	//-----------------------------------------------------------------
	public string heading;
	public tk2dTextMesh headingLabel;
	public tk2dUITextInput nameTextBox;
	/// <summary>
	/// Reads and writes the input field's Text directly, with no cached copy.
	/// </summary>
	public string nameText
	{
		get
		{
			return nameTextBox.Text;
		}
		set
		{
			nameTextBox.Text = value;
		}
	}
	//-----------------------------------------------------------------


	public override void Awake()
	{
		base.Awake();
	}


	public override void Start()
	{
		base.Start();
		// Copies the inspector-set heading string into the label once, at start.
		headingLabel.text = heading;



	}

	#region debug
	private void OnGUI()
	{
	}
	#endregion
}
