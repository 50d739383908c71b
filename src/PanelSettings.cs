using UnityEngine;
using UnityEngine.UI;

public class PanelSettings : MonoBehaviour
{
    /// <summary>
    /// Binds two sliders to the ManagerSounds flags. Start copies each flag into its slider as 1 or
    /// 0. Moving a slider writes back any nonzero value as on and plays a click. The restore button
    /// calls ManagerPurchase.RestorePurchases.
    /// </summary>
    [SerializeField] private Slider Slider_BackgroundMusic;
    [SerializeField] private Slider Slider_SoundFX;
    [SerializeField] private GameObject GO_Restore;

    private void Start()
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        Slider_BackgroundMusic.value = (ManagerSounds.SoundOnBackgrounds ? 1 : 0);
        Slider_SoundFX.value = (ManagerSounds.SoundOnEffects ? 1 : 0);

        // The restore object is activated and then at once deactivated, so it ends hidden.
        GO_Restore.SetActive(true);
        GO_Restore.SetActive(false);
    }

    public void Trigger_ButtonClick_ToggleBackgroundMusic(float value)
    {
        ManagerSounds.SoundOnBackgrounds = (value == 0 ? false : true);
        ManagerSounds.PlayEffect("fx_buttonclick");
    }

    public void Trigger_ButtonClick_ToggleSoundFX(float value)
    {
        ManagerSounds.SoundOnEffects = (value == 0 ? false : true);
        ManagerSounds.PlayEffect("fx_buttonclick");
    }

    public void Trigger_ButtonClick_RestorePurchases()
    {
        ManagerPurchase.RestorePurchases();

        ManagerSounds.PlayEffect("fx_buttonclick");
    }
}
