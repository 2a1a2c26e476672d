/*
 * Volume panel where each slider forwards its value to AudioManager on every change and plays the
 * click sound. TogglePanel flips the panel's active state, so the same call both shows and hides
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
public class UISoundOptionPanel : MonoBehaviour
{
    [SerializeField]
    private Slider _masterSlider;
    [SerializeField]
    private Slider _sfxSlider;
    [SerializeField]
    private Slider _musicSlider;

    [SerializeField]
    private Button _OKbutton;

    private void Start()
    {
        _masterSlider.onValueChanged.AddListener((float _) =>
        {
            // The callback argument is ignored and the slider's value is read instead; both hold
            // the same value when the slider raises the event. A drag fires this on every change,
            // so the click sound repeats while dragging.
            AudioManager.Instance.ChangeMasterVolume(_masterSlider.value);

        AudioManager.Instance.UISound("Normal", null);
        });

        _sfxSlider.onValueChanged.AddListener((float _) =>
        {
            AudioManager.Instance.ChangeSFXvolume(_sfxSlider.value);

        AudioManager.Instance.UISound("Normal", null);
        });

        _musicSlider.onValueChanged.AddListener((float _) =>
        {
            AudioManager.Instance.ChangeMusicVolume(_musicSlider.value);
        AudioManager.Instance.UISound("Normal", null);

        });

        _OKbutton.onClick.AddListener(() =>
        {
            // From the OK button this always hides the panel, since the button can only be clicked
            // while the panel is active.
            TogglePanel();
            AudioManager.Instance.UISound("Normal", null);

        });

        
    }

    public void TogglePanel()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
