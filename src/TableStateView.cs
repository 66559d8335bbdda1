/*
 * Table rules panel: each time it is shown, it fills its three labels from TableInfo, and it
 * closes on Escape or the close button.
 */
using UnityEngine;

public class TableStateView : BaseView
{
    public tk2dTextMesh bootAmountText;
    public tk2dTextMesh maxChalText;
    public tk2dTextMesh potLimitText;

	void Start ()
    {
	}
	
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HideView();
        }
	}
    /// <summary>
    /// Values are read when the panel opens, so changes to TableInfo made while it is open are not
    /// reflected until it is shown again.
    /// </summary>
    public override void ShowView()
    {
        bootAmountText.text = "On this table boot amount is " + TableInfo.Instance.BootAmount;
        maxChalText.text = "[2] You can play chaal of maximum " + TableInfo.Instance.MaxChal 
            + " chips.";
        potLimitText.text = "[3] Pot limit is " + TableInfo.Instance.TablePotLimit
            + " chips. When pot limit is reached, each player will be forced to show cards and results will be declared.";
        base.ShowView();
    }
    #region UGUI Methods
    public void OnClose()
    {
        HideView();
    }
    #endregion UGUI Methods
}
