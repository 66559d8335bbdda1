/*
 * Drives the local player's betting panel. ShowView slides the panel in with the CONTROL_PANEL
 * clip and decides which action buttons are usable from blind or seen state, table limits and the
 * number of players; HideView plays the same clip backwards. OnEnable wires each button's click,
 * so InitializeButtonDelegates must have cached the tk2dUIItems and their "Deactive" overlays
 * first. Blind, chal, pack and show clicks hide the panel and send a MoveData with the next
 * player's id through NetworkMessageManager. Plus and minus double or halve GameManager's
 * currentChaalAmount within table and wallet limits.
 */
using UnityEngine;
using System.Collections;
using System;

public class ControlView : BaseView 
{
    public Animation buttonAnimation;
    public GameObject blindButton;
    public GameObject chalButton;
    public GameObject plusChalButton;
    public GameObject minusChalButton;
    public GameObject packButton;
    public GameObject slideShowButton;
    public GameObject showButton;
    public tk2dTextMesh challAmountText;

    private tk2dUIItem blindButtonItem;
    private tk2dUIItem chalButtonItem;
    private tk2dUIItem plusChalButtonItem;
    private tk2dUIItem minusChalButtonItem;
    private tk2dUIItem packButtonItem;
    private tk2dUIItem slideShowButtonItem;
    private tk2dUIItem showButtonItem;

    /// <summary>
    /// Overlay children named "Deactive". The visibility setters switch an overlay on to mark its
    /// button unusable and off to mark it usable.
    /// </summary>
    private GameObject blindDeactive;
    private GameObject chalDeactive;
    private GameObject plusChalDeactive;
    private GameObject minusChalDeactive;
    private GameObject packDeactive;
    private GameObject slideDeactive;
    private GameObject showDeactive;

    /// <summary>
    /// Counts blind moves since the last game start. Once it reaches MaxBlindLimit,
    /// SetControlFixtures triggers OnSee on the first seat.
    /// </summary>
    internal int blindCounter;
    internal bool isPreviousUserBlind;
    /// <summary>
    /// Stays true until OnSee runs. Every game-start message sets it back to true.
    /// </summary>
    internal bool isBlind = true;
    /// <summary>
    /// Set while the reverse animation is running so a second HideView does not restart it;
    /// MonitorHiddenState clears it.
    /// </summary>
    private bool isHiding;
    /// <summary>
    /// Taken from ShowView's argument so that a later OnSee can enable slide show when the previous
    /// player made a chal.
    /// </summary>
    private bool isPreviousUserHasChaled;

    /// <summary>
    /// The button items are only assigned in InitializeButtonDelegates, which must therefore run
    /// before the first enable.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        blindButtonItem.OnClick += OnBlind;
        chalButtonItem.OnClick += OnChal;
        plusChalButtonItem.OnClick += OnPlusChal;
        minusChalButtonItem.OnClick += OnMinusChal;
        packButtonItem.OnClick += OnPackHand;
        slideShowButtonItem.OnClick += OnSlideShowHand;
        showButtonItem.OnClick += OnShowHand;
        GameNetworkMessageDelegate.onGameStateDataReceived += OnGameStateDataReceived;
    }

    /// <summary>
    /// Removes exactly the handlers added in OnEnable, so enabling the panel again does not attach
    /// them twice.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();
        blindButtonItem.OnClick -= OnBlind;
        chalButtonItem.OnClick -= OnChal;
        plusChalButtonItem.OnClick -= OnPlusChal;
        minusChalButtonItem.OnClick -= OnMinusChal;
        packButtonItem.OnClick -= OnPackHand;
        slideShowButtonItem.OnClick -= OnSlideShowHand;
        showButtonItem.OnClick -= OnShowHand;
        GameNetworkMessageDelegate.onGameStateDataReceived -= OnGameStateDataReceived;
    }

    #region Public Method

    /// <summary>
    /// The amount label first shows the minimum chaal. SetControlFixtures then overwrites it with
    /// the clamped current amount, unless it bails out for lack of funds.
    /// </summary>
    public void ShowView(bool isChal = false)
    {
        buttonAnimation.Stop();
        buttonAnimation[Literals.CONTROL_PANEL].speed = 1;
        buttonAnimation[Literals.CONTROL_PANEL].time = 0.0f;
        buttonAnimation.Play(Literals.CONTROL_PANEL);
        challAmountText.text = "$" + Singleton<GameManager>.Instance.minimumChaalAmount.ToString();
        SetControlFixtures(isChal);
        base.ShowView();
    }

    /// <summary>
    /// Runs only when no hide is in progress and the object is active. The clip is played backwards
    /// from its end. The panel is hidden by the animation alone, so its GameObject stays active.
    /// </summary>
    public override void HideView()
    {
        if ((!isHiding) && (gameObject.activeSelf))
        {
            buttonAnimation.Stop();
            buttonAnimation[Literals.CONTROL_PANEL].speed = -1;
            buttonAnimation[Literals.CONTROL_PANEL].time = buttonAnimation[Literals.CONTROL_PANEL].length;
            buttonAnimation.Play(Literals.CONTROL_PANEL);
            isHiding = true;
            StartCoroutine(MonitorHiddenState());
        }
    }

    /// <summary>
    /// Every button must carry a tk2dUIItem and a child named "Deactive", or the lookups here fail.
    /// </summary>
    public void InitializeButtonDelegates()
    {
        blindButtonItem = blindButton.GetComponent<tk2dUIItem>();
        chalButtonItem = chalButton.GetComponent<tk2dUIItem>();
        plusChalButtonItem = plusChalButton.GetComponent<tk2dUIItem>();
        minusChalButtonItem = minusChalButton.GetComponent<tk2dUIItem>();
        packButtonItem = packButton.GetComponent<tk2dUIItem>();
        slideShowButtonItem = slideShowButton.GetComponent<tk2dUIItem>();
        showButtonItem = showButton.GetComponent<tk2dUIItem>();

        blindDeactive = blindButton.transform.Find("Deactive").gameObject;
        chalDeactive = chalButton.transform.Find("Deactive").gameObject;
        plusChalDeactive = plusChalButton.transform.Find("Deactive").gameObject;
        minusChalDeactive = minusChalButton.transform.Find("Deactive").gameObject;
        packDeactive = packButton.transform.Find("Deactive").gameObject;
        slideDeactive = slideShowButton.transform.Find("Deactive").gameObject;
        showDeactive = showButton.transform.Find("Deactive").gameObject;
    }

    /// <summary>
    /// Passing true deactivates the overlay. The other six setters follow the same inverted rule
    /// for their buttons.
    /// </summary>
    public void SetBliendButtonVisibility(bool visible)
    {
       blindDeactive.SetActive(!visible);
    }

    public void SetChalButtonVisibility(bool visible)
    {
        chalDeactive.SetActive(!visible);
    }

    public void SetPlusChalButtonVisibility(bool visible)
    {
        plusChalDeactive.SetActive(!visible);
    }

    public void SetMinusChalButtonVisibility(bool visible)
    {
        minusChalDeactive.SetActive(!visible);
    }

    public void SetPackButtonVisibility(bool visible)
    {
        packDeactive.SetActive(!visible);
    }

    public void SetSlideShowButtonVisibility(bool visible)
    {
        slideDeactive.SetActive(!visible);
    }

    public void SetShowButtonVisibility(bool visible)
    {
        showDeactive.SetActive(!visible);
    }

    /// <summary>
    /// Despite the name, slide show stays disabled; every other button is enabled.
    /// </summary>
    public void ShowAllButtons()
    {
        SetShowButtonVisibility(true);
        SetSlideShowButtonVisibility(false);
        SetPackButtonVisibility(true);
        SetMinusChalButtonVisibility(true);
        SetPlusChalButtonVisibility(true);
        SetChalButtonVisibility(true);
        SetBliendButtonVisibility(true);
    }

    public void HideAllButtons()
    {
        SetShowButtonVisibility(false);
        SetSlideShowButtonVisibility(false);
        SetPackButtonVisibility(false);
        SetMinusChalButtonVisibility(false);
        SetPlusChalButtonVisibility(false);
        SetChalButtonVisibility(false);
        SetBliendButtonVisibility(false);
    }

    #endregion;

    #region Internal Support Functions
    /// <summary>
    /// Steps run in order: a funds check that can abort, then blind or seen button rules, the show
    /// rule, the forced see at the blind limit, and finally clamping the amount.
    /// </summary>
    void SetControlFixtures(bool isChal = false)
    {
        isPreviousUserHasChaled = isChal;

        SetMinusChalButtonVisibility(false);
        Debug.Log((Singleton<GameManager>.Instance.currentChaalAmount > Singleton<GameManager>.Instance.iam.totalAmountHave)+": "+Singleton<GameManager>.Instance.currentChaalAmount +" - "+ Singleton<GameManager>.Instance.iam.totalAmountHave);
        // If the current chaal is more than the player holds, the panel hides, an error shows and
        // the player goes back to the lobby. For example, a chaal of 50 with 40 held leaves at
        // this point.
        if (Singleton<GameManager>.Instance.currentChaalAmount > Singleton<GameManager>.Instance.iam.totalAmountHave)
        {
            HideView();
            Singleton<UIManager1>.Instance.messageView.ShowMessage("Error", "Not have enough amount");
            Singleton<UIManager1>.Instance.inGamePauseView.OnBackToLobby();
            return;
        }

        SetSlideShowButtonVisibility(false);
        // While blind, plus is allowed only below BlindAmountLimit and only the blind button is
        // usable. Once seen, plus is allowed below MaxChal and chal replaces blind.
        if (isBlind)
        {
            if (Singleton<GameManager>.Instance.currentChaalAmount < Singleton<TableInfo>.Instance.BlindAmountLimit)
            {
                SetPlusChalButtonVisibility(true);
            }
            else
            {
                SetPlusChalButtonVisibility(false);
            }
            SetBliendButtonVisibility(true);
            SetChalButtonVisibility(false);
        }
        else
        {
            if (Singleton<GameManager>.Instance.currentChaalAmount < Singleton<TableInfo>.Instance.MaxChal)
            {
                SetPlusChalButtonVisibility(true);
            }
            else
            {
                SetPlusChalButtonVisibility(false);
            }
            SetChalButtonVisibility(true);
            SetBliendButtonVisibility(false);

            //check if active user is chaled
            if (isChal)
            {
                SetSlideShowButtonVisibility(true);
            }
        }
        // Show starts disabled and comes back below only when exactly two players are playing.
        SetShowButtonVisibility(false);

        // Once the blind count reaches the table's MaxBlindLimit, OnSee is called on seat 0 of the
        // game view.
        if (blindCounter >= Singleton<TableInfo>.Instance.MaxBlindLimit)
        {
            Singleton<UIManager1>.Instance.gameview.playerSits[0].OnSee();
        }

        //check if playing user is only 2
        if (Singleton<GameManager>.Instance.GetPlayingUserCount().Equals(2))
        {
            SetShowButtonVisibility(true);
        }

        SetChaalAmount(Singleton<GameManager>.Instance.currentChaalAmount);
    }

    /// <summary>
    /// Clamps to the range 1 to MaxChal, and to the player's chips. With MaxChal 100, doubling 80
    /// gives 100.
    /// </summary>
    void SetChaalAmount(float chaalAmount)
    {
        // When the player holds less than MaxChal, the player's total is the cap. With 30 held and
        // MaxChal 100, doubling 80 gives 30.
        Singleton<GameManager>.Instance.currentChaalAmount = Mathf.Clamp(chaalAmount, 1, Mathf.Min(Singleton<TableInfo>.Instance.MaxChal, Singleton<GameManager>.Instance.iam.totalAmountHave));
        challAmountText.text = "$" + Singleton<GameManager>.Instance.currentChaalAmount.ToString();
    }

    /// <summary>
    /// Polls every frame until the reversed clip's time is back at 0, then allows another hide.
    /// </summary>
    IEnumerator MonitorHiddenState()
    {
        while (buttonAnimation[Literals.CONTROL_PANEL].time != 0)
        {
            yield return 0;
        }
        isHiding = false;
    }
    #endregion


    #region UI methods
    public void OnShowHand()
    {
        HideView();
        // Differs from OnChal's message only in that the seventh constructor flag is true.
        MoveData moveData = new MoveData(Singleton<GameManager>.Instance.iam.id, Singleton<GameManager>.Instance.GetPlayerIdBasedOnPosition(Singleton<GameManager>.Instance.GetNextTurnUserPos(Singleton<GameManager>.Instance.iam.playerPosition), false), Singleton<GameManager>.Instance.currentChaalAmount, false, false, false, true, false);
        Singleton<NetworkMessageManager>.Instance.SendGameMoveData(moveData);
    }

    public void OnSlideShowHand()
    {
        Debug.Log("Slide Show Request");
    }

    public void OnPlusChal()
    {
        // Doubling disables plus and enables minus, so only one step up is possible before
        // stepping down. For example, 10 becomes 20, and minus then gives 10.
        SetChaalAmount(Singleton<GameManager>.Instance.currentChaalAmount * 2);
        SetPlusChalButtonVisibility(false);
        SetMinusChalButtonVisibility(true);
    }

    public void OnMinusChal()
    {
        SetChaalAmount(Singleton<GameManager>.Instance.currentChaalAmount / 2);
        SetMinusChalButtonVisibility(false);
        SetPlusChalButtonVisibility(true);
    }

    public void OnChal()
    {
        HideView();
        MoveData moveData = new MoveData(Singleton<GameManager>.Instance.iam.id, Singleton<GameManager>.Instance.GetPlayerIdBasedOnPosition(Singleton<GameManager>.Instance.GetNextTurnUserPos(Singleton<GameManager>.Instance.iam.playerPosition), false), Singleton<GameManager>.Instance.currentChaalAmount, false, false, false, false, false);
        Singleton<NetworkMessageManager>.Instance.SendGameMoveData(moveData);
    }

    public void OnPackHand()
    {
        HideView();
        // A pack sends an amount of 0 with the fifth flag true, instead of the current chaal.
        MoveData moveData = new MoveData(Singleton<GameManager>.Instance.iam.id, Singleton<GameManager>.Instance.GetPlayerIdBasedOnPosition(Singleton<GameManager>.Instance.GetNextTurnUserPos(Singleton<GameManager>.Instance.iam.playerPosition), false), 0, false, true, false, false, false);
        Singleton<NetworkMessageManager>.Instance.SendGameMoveData(moveData);
    }

    public void OnBlind()
    {
        // Counted before sending, so the limit check in the next SetControlFixtures sees this
        // blind. The message sets the fourth flag.
        blindCounter++;
        HideView();
        MoveData moveData = new MoveData(Singleton<GameManager>.Instance.iam.id, Singleton<GameManager>.Instance.GetPlayerIdBasedOnPosition(Singleton<GameManager>.Instance.GetNextTurnUserPos(Singleton<GameManager>.Instance.iam.playerPosition), false), Singleton<GameManager>.Instance.currentChaalAmount, true, false, false, false, false);
        Singleton<NetworkMessageManager>.Instance.SendGameMoveData(moveData);
    }

    public void OnStandUp()
    {

    }

    public void OnExit()
    {

    }

    /// <summary>
    /// Leaves blind mode: blind turns off and chal turns on. Slide show turns on if the previous
    /// player made a chal, and the chaal doubles through the clamp, e.g. 10 becomes 20.
    /// blindCounter is left as it is.
    /// </summary>
    public void OnSee()
    {
        isBlind = false;

        SetBliendButtonVisibility(false);
        if (isPreviousUserHasChaled)
        {
            SetSlideShowButtonVisibility(true);
        }

        SetChalButtonVisibility(true);

		SetChaalAmount(Singleton<GameManager>.Instance.currentChaalAmount * 2);
    }
    #endregion

    #region Delegate Callback Methods
    /// <summary>
    /// Only a message with isStart resets the blind state and counter; every other game-state
    /// message is ignored.
    /// </summary>
    void OnGameStateDataReceived(GameStateData gameStateData)
    {
        if (gameStateData.isStart)
        {
            isBlind = true;
            isPreviousUserBlind = false;
            blindCounter = 0;
        }
    }
    #endregion
}
