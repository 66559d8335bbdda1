/*
 * Dealer info panel. ShowView resets the sub-panels, hides the dealer list and purchase dialog,
 * and fills the current dealer's sprite, name, collected tips and dealing time from CardSuffler.
 * The first tip click swaps the buttons for a slider that sets the tip amount. The second click
 * passes the tip to GameManager.CheckIsAmountSetToMe, sends a TipData with the player's name as
 * JSON through appwarp chat and closes the panel.
 */
using UnityEngine;

public class DealerView : BaseView {

    public SpriteRenderer dealerSpriteRenderer;
    public tk2dTextMesh dealerNameText;
    public GameObject tipsAndChangeDealer;
    public GameObject tipsAndSlider;
    public tk2dTextMesh tipAmountText;
    public tk2dTextMesh dealerTime;
    public DealerPurchaseView dealerPurchaseView;
    public BaseView dealersView;
    public GameObject dealerInfo;
    public tk2dUIProgressBar sliderValue;

    public tk2dUIScrollbar tipScroll;
    public tk2dTextMesh tipText;

    /// <summary>
    /// Reset to 2 on every enable, so tipping without moving the slider sends 2.
    /// </summary>
    private float tip;

    private void OnEnable()
    {
        base.OnEnable();
        tip = 2.0f;
        tipScroll.Value = 0;
    }

    private void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HideView();
        }
    }

    public void OnFirstTip()
    {
        tipsAndChangeDealer.SetActive(false);
        tipsAndSlider.SetActive(true);
    }

    public void OnSecondTip()
    {
        Singleton<GameManager>.Instance.CheckIsAmountSetToMe(Singleton<GameManager>.Instance.iam.id, tip, true);
        TipData tipData = new TipData(tip, Singleton<GameManager>.Instance.iam.name);

        string dataInJson = Newtonsoft.Json.JsonConvert.SerializeObject(tipData);
        appwarp.GetInstance().SendChat(dataInJson);
        HideView();
        Singleton<UIManager1>.Instance.dealerView.HideView();
    }

    public void OnTipCancel()
    {
        tipsAndChangeDealer.SetActive(true);
        tipsAndSlider.SetActive(false);
    }

    public void OnTipSlider()
    {
        // Maps the slider's 0 to 1 range onto 2 up to 80% of the player's total, cut to a whole
        // number. With 1000 held and the slider at 0.5, the tip is 401.
        tip = (long)Mathf.Lerp(2, (Singleton<GameManager>.Instance.iam.totalAmountHave*0.8f), sliderValue.Value);
        tipText.text = string.Empty + tip;
    }

    public void OnChangeDealer()
    {
        dealerInfo.SetActive(false);
        dealersView.ShowView();
    }

    public void OnEmptyCollider()
    {
        HideView();
    }

    public void ShowView()
    {
        base.ShowView();
        dealerInfo.SetActive(true);
        tipsAndChangeDealer.SetActive(true);
        tipsAndSlider.SetActive(false);
        dealersView.HideView();
        dealerPurchaseView.HideView();
        dealerSpriteRenderer.sprite  =  Singleton<CardSuffler>.Instance.girls[Singleton<CardSuffler>.Instance.dealergirlID];
        dealerNameText.text = string.Empty + Singleton<CardSuffler>.Instance.girls[Singleton<CardSuffler>.Instance.dealergirlID].name;
        tipAmountText.text = string.Empty + Singleton<CardSuffler>.Instance.dealerTips;
        // Elapsed seconds since CardSuffler's dealingStartTime, on the same Time.time clock.
        dealerTime.text = GetDealerTimeText(Time.time - Singleton<CardSuffler>.Instance.dealingStartTime);
    }

    /// <summary>
    /// Uses the largest whole unit, cutting the count down by integer division. 3725 s gives "1
    /// Hours Ago", 125 s gives "2 Minutes Ago", and 42.6 s is rounded to "43 Seconds Ago".
    /// </summary>
    string GetDealerTimeText(float seconds)
    {
        if (((long)seconds / 60 / 60) > 0)
        {
            return "Dealing Since " + ((long)seconds / 60 / 60) + " Hours Ago";
        }else if (((long)seconds / 60) > 0)
        {
            return "Dealing Since " + ((long)seconds / 60) + " Minutes Ago";
        }else
        {
            return "Dealing Since " + Mathf.Round(seconds) + " Seconds Ago";
        }
    }
}
