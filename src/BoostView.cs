/*
 * Shows one player boost as a card with its name, remaining time, price and time dots, and runs
 * its buy button. Start looks up the boost for boostID and fills the card. The buy flow does one
 * of three things: it opens the permanent-boost panel, spends a free boost, or pays coins. When
 * coins fall short, it falls back to a crystal exchange or a not-enough-coins notice. Each time
 * gain plays AddMinuteAnim first, then UpdateTimerAndDots redraws from the new time.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Events;


public class BoostView : MonoBehaviour
{

    /// <summary>
    /// When true, a coin purchase refreshes PanelCoins and a coin shortage opens the in-game
    /// not-enough-coins panel; when false, a shortage raises Shop.OnProductPurchaseNotEnoughCoins
    /// instead.
    /// </summary>
    public bool isInGame;
    public Image Image_Glow;


    //EDITOR
    [SerializeField]
    Boosts boostID;

    [SerializeField]
    GameObject GO_Permanent;

    [SerializeField]
    GameObject GO_Consumable;

    [SerializeField]
    GameObject GO_Free;

    [SerializeField]
    GameObject GO_Paid;

    [SerializeField]
    Text Text_Name;

    [SerializeField]
    Text Text_Time;

    [SerializeField]
    Text Text_Price;

    [SerializeField]
    Image[] Images_Timedots;


    /// <summary>
    /// Null until Start runs; Unity calls OnEnable before Start on the first activation, which is
    /// why OnEnable checks it.
    /// </summary>
    DataBoost _boost;

    private void Awake()
    {

    }

    void Start()
    {
        CanvasPanels.OnPermanentBoostPurchased += CanvasPanels_OnPermanentBoostPurchased;

        //PLAYER BOOST
        _boost = ManagerGame.Instance.Player.GetBoostByID(boostID);

        //UI
        Text_Name.text = _boost.Name.ToUpper();
        Text_Time.text = DataBoost.FormatedTime(_boost.CurrentTime);
        Text_Price.text = _boost.PriceInCoins.ToString();
        UpdatePermanentConsumableControls();
        UpdateFreePaidControls();

        UpdateTimerAndDots();

        //INIT GLOW
        Image_Glow.gameObject.GetComponent<CanvasGroup>().alpha = 0;
    }

    void OnDestroy()
    {
        CanvasPanels.OnPermanentBoostPurchased -= CanvasPanels_OnPermanentBoostPurchased;
    }

    void OnEnable()
    {
        // Redraws the time whenever the view is shown again, so an active consumable boost shows
        // its current time rather than the one drawn before it was hidden.
        if(_boost != null && _boost.State == BoostState.ACTIVE && !_boost.IsPermanent)
            UpdateTimerAndDots();
    }

    private void CanvasPanels_OnPermanentBoostPurchased(DataBoost boost)
    {
        // Reference comparison: only the purchase of this view's own boost object swaps its
        // groups.
        if (_boost == boost)
            UpdatePermanentConsumableControls();
    }


    /// <summary>
    /// Types 1 and 2 pick the tint; any other value keeps the last tint. Running tweens are stopped
    /// and alpha is reset to 0, so a repeated call restarts the flash: fade in over 0.2 s, then out
    /// over 0.25 s.
    /// </summary>
    public void Glow(int type)
    {
        if (type == 1) //STATISTICS MINUTES
            Image_Glow.color = new Color(255.0f/255, 229.0f/255, 134.0f/255);
        else if (type == 2) //CHARACTER / WANDS
            Image_Glow.color = new Color(146.0f/255, 105.0f/255, 162.0f/255);

        iTween.Stop(Image_Glow.gameObject);
        CanvasGroup cg = Image_Glow.gameObject.GetComponent<CanvasGroup>();
        cg.alpha = 0;

        iTween.ValueTo(Image_Glow.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack, "onupdate", (System.Action<float>)((newValue) => {
            cg.alpha = newValue;
        }), "onComplete", (System.Action)(() => {
            iTween.ValueTo(Image_Glow.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.25f, "easetype", iTween.EaseType.easeOutBack, "onupdate", (System.Action<float>)((newValue) => {
                   cg.alpha = newValue;
               }), "onComplete", (System.Action)(() => {
               })));
        })));
    }

    public void AddMinuteAnim()
    {
        Glow(1);

        // Called before time is added, so the count of filled dots points at the first unfilled
        // dot; for example, with 2 filled dots this pulses Images_Timedots[2].
        int i = DataBoost.TotalDots(_boost.CurrentTime);
        Transform imageTr = Images_Timedots[i].transform;
        iTween.Stop(imageTr.gameObject);

        iTween.ValueTo(imageTr.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.1f, "easetype", iTween.EaseType.easeOutBack, "onupdate", (System.Action<float>)((newValue) => {
            imageTr.transform.localScale = Vector3.one + Vector3.one * newValue * 0.3f;
        }), "onComplete", (System.Action)(() => {
            iTween.ValueTo(imageTr.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "easetype", iTween.EaseType.easeOutBack, "onupdate", (System.Action<float>)((newValue) => {
                   imageTr.transform.localScale = Vector3.one + Vector3.one * (1 - newValue) * 0.3f;
               }), "onComplete", (System.Action)(() => {

               })));
        })));
    }

    void UpdateTimerAndDots()
    {
        Text_Time.text = DataBoost.FormatedTime(_boost.CurrentTime);
        int numDots = DataBoost.TotalDots(_boost.CurrentTime);

        for (int i = 0; i < Images_Timedots.Length; i++)
        {
            // A dot is filled when its 1-based position is within numDots: with numDots 2 and five
            // dots, indices 0 and 1 are filled and 2 to 4 are dark.
            if (i + 1 <= numDots)
            {
                Color c = new Color(254.0f / 255, 199.0f / 255, 0.0f / 255);
                c.a = 1;
                Images_Timedots[i].color = c;
            }
            else
            {
                Images_Timedots[i].color = new Color(4.0f / 255, 23.0f / 255, 31.0f / 255);
            }
        }
    }

    void UpdatePermanentConsumableControls()
    {
        GO_Permanent.SetActive(_boost.IsPermanent);
        GO_Consumable.SetActive(!_boost.IsPermanent);
    }

    void UpdateFreePaidControls()
    {
        GO_Free.SetActive(_boost.HasFreeBoost);
        GO_Paid.SetActive(!_boost.HasFreeBoost);
    }

    public void BuyFromExchange()
    {
        // Reruns the buy flow after 0.32 s; PanelBuyMissingCoins calls this after it has added the
        // exchanged coins, so the coin check runs again on the new balance.
        ManagerTime.Instance.Delay(0.32f, () => {
            Trigger_ButtonClick_BuyBoost();
        });
    }

    public void Trigger_ButtonClick_BuyBoost()
    {
        // A ready permanent upgrade takes priority over free and paid minutes; the panel is shown
        // instead of adding time.
        if (_boost.IsReadyToBuyPermanentBoost)
        {
            CanvasPanels.Instance.Panel_PermanentBoost.Show(_boost);
        }
        else
        {
            if (_boost.HasFreeBoost)
            {
                // Must precede UseFreeBoost, since AddMinuteAnim reads the pre-gain time to pick
                // its dot.
                AddMinuteAnim();
                _boost.UseFreeBoost();
                UpdateTimerAndDots();
                ManagerSounds.PlayEffect("fx_timer");
                UpdateFreePaidControls();
            }
            else
            {
                BuyState s = ManagerGame.Instance.TryToBuyByCoins(_boost.PriceInCoins);
                if (s == BuyState.CAN_BUY)
                {
                    //BUY
                    ManagerGame.Instance.Player.SubCoins(_boost.PriceInCoins);
                    if (isInGame)
                        PanelCoins.Instance.UpdateContent(false);

                    ManagerAnalytics.Analytics_ResourceRemove("Coins", _boost.PriceInCoins, "boost", _boost.BoostID.ToString());

                    AddMinuteAnim();
                    ManagerGame.Instance.Player.AddTimeToBoost(_boost.BoostID, 1);
                    UpdateTimerAndDots();
                    ManagerSounds.PlayEffect("fx_timer");
                }
                else if (s == BuyState.CAN_EXCHANGE)
                {
                    // result[0] is passed as crystals and result[1] as coins; the panel later
                    // calls BuyFromExchange on this view.
                    int[] result = ManagerGame.Instance.WantExchange(_boost.PriceInCoins);
                    CanvasPanels.Instance.Panel_BuyMissingCoins.Open(this, result[0], result[1]);
                }
                else if (s == BuyState.NO_MONEY)
                {
                    if (!isInGame)
                    {
                        if (Shop.OnProductPurchaseNotEnoughCoins != null)
                            Shop.OnProductPurchaseNotEnoughCoins();
                    }
                    else
                        CanvasPanels.Instance.Panel_NotEnoughCoinsForBoost.gameObject.SetActive(true);
                }
            }
        }
    }
}
