/*
 * Keeps the top bar's level, coin and crystal labels matching the player. The labels are filled
 * from the player once at Start and then rewritten from the values carried by the shop's change
 * events. When the shop reports a purchase that lacked coins or crystals, the matching label plays
 * its Alert animation. Handlers are removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelUpper : MonoBehaviour
{
    [SerializeField] private Text Text_PlayerLevel;
    [SerializeField] private Text Text_CoinsValue;
    [SerializeField] private Text Text_CrystalsValue;


    private void Start()
    {
        Shop.OnPlayerLevelChanged += OnPlayerLevelChanged;
        Shop.OnCoinsValueChanged += OnCoinsValueChanged;
        Shop.OnCrystalsValueChanged += OnCrystalsValueChanged;
        Shop.OnProductPurchaseNotEnoughCoins += OnProductPurchaseNotEnoughCoins;
        Shop.OnProductPurchaseNotEnoughCrystals += OnProductPurchaseNotEnoughCrystals;

        // The change events carry only later values, so the current numbers are read from the
        // player here once.
        Text_PlayerLevel.text = ManagerGame.Instance.Player.Level.ToString();
        Text_CrystalsValue.text = ManagerGame.Instance.Player.Crystals.ToString();
        Text_CoinsValue.text = ManagerGame.Instance.Player.Coins.ToString();
    }

    private void OnDestroy()
    {
        Shop.OnPlayerLevelChanged -= OnPlayerLevelChanged;
        Shop.OnCoinsValueChanged -= OnCoinsValueChanged;
        Shop.OnCrystalsValueChanged -= OnCrystalsValueChanged;
        Shop.OnProductPurchaseNotEnoughCoins -= OnProductPurchaseNotEnoughCoins;
        Shop.OnProductPurchaseNotEnoughCrystals -= OnProductPurchaseNotEnoughCrystals;
	}

    void OnPlayerLevelChanged(int level)
    {
        Text_PlayerLevel.text = level.ToString();
    }

    void OnCoinsValueChanged(int count)
    {
        Text_CoinsValue.text = count.ToString();
    }

    void OnCrystalsValueChanged(int count)
    {
        Text_CrystalsValue.text = count.ToString();
    }

    void OnProductPurchaseNotEnoughCoins()
    {
        // The label needs an Animator with an Alert trigger; the crystal label below needs the
        // same.
        Text_CoinsValue.GetComponent<Animator>().SetTrigger("Alert");
    }

    void OnProductPurchaseNotEnoughCrystals()
    {
        Text_CrystalsValue.GetComponent<Animator>().SetTrigger("Alert");
    }



    public void Trigger_ClearGame()
    {

    }

    /// <summary>
    /// Button hook that asks ManagerGame for a new set of tasks.
    /// </summary>
    public void Trigger_ClearTaks()
    {
        ManagerGame.Instance.NewTasksForTest();
    }
}
