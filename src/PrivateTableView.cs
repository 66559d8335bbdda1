/*
 * Lets the player pick a boot amount with a slider and create a private room. Each slider move
 * sets the boot from a fixed table and derives the table limit and max bet from it through
 * Utility, and each property setter also updates its label.
 */
using UnityEngine;

public class PrivateTableView : BaseView
{
    public tk2dUIProgressBar progressBar;
    public tk2dUIToggleButton noLimitToggle;

    public tk2dTextMesh bootAmountText;
    public tk2dTextMesh noOfBlingText;
    public tk2dTextMesh maxBetText;
    public tk2dTextMesh tableLimitText;

    int _booAmount;
    long _tableLimit;
    long _maxBet;
    /// <summary>
    /// Twenty choices in ascending order, indexed by the slider position in OnSlide.
    /// </summary>
    int[] bootAmounts = {2,4,8,10,20,40,50,
                             80,100,200,400,500,800,
                             1000,2000,5000,6000,
                             10000,20000,25000};

    public int BootAmount
    {
        get
        {
            return _booAmount;
        }
        set
        {
            _booAmount = value;
            bootAmountText.text = string.Empty + value;
        }
    }
    public long TableLimit
    {
        get
        {
            return _tableLimit;
        }
        set
        {
            _tableLimit = value;
            tableLimitText.text = string.Empty + value;
        }
    }
    public long MaxBet
    {
        get
        {
            return _maxBet;
        }
        set
        {
            _maxBet = value;
            maxBetText.text = string.Empty + value;
        }
    }
    void OnEnable()
    {
        // The slider starts at 0, so the boot, table limit and max bet are those of the first choice.
        progressBar.Value = 0;
        OnSlide();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HideView();
        }
    }
    #region UGUI Methods
    public void OnSlide()
    {
        // Lerp maps the slider's 0–1 value onto 0–19, and the cast truncates: a value of 0.5 gives
        // 9.5, so index 9 and a boot of 200, and only a value of exactly 1 reaches 25000.
        BootAmount = bootAmounts[(int)Mathf.Lerp(0, bootAmounts.Length - 1, 
            progressBar.Value)];
        TableLimit = (long)Utility.GetPotLimit(BootAmount);
        MaxBet = (long)Utility.GetMaxChaalAmount(BootAmount);
    }
    /// <summary>
    /// Table properties are set from the boot before the room request goes out.
    /// </summary>
    public void OnCreateTable()
    {
        HideView();
        Singleton<TableInfo>.Instance.SetTablePropertiesOnBootAmount(BootAmount);
        appwarp.GetInstance().CreateNewPrivateRoom(BootAmount);
    }
    public void OnClose()
    {
        HideView();
    }
    #endregion UGUI Methods
}
