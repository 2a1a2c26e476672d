/*
 * Main menu whose buttons each open another screen through GameManager or MenuController and then
 * hide this menu. The settings button instead toggles the sound panel and leaves the menu visible,
 * and the quit button ends the application. Listeners are added once in Start, and each time the
 * menu is enabled MenuCamera.SwitchCamera is called with null.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenu : MonoBehaviour
{
    [SerializeField]
    private Button _play;
    [SerializeField]
    private Button _situations;
    [SerializeField]
    private Button _views;
    [SerializeField]
    private Button _settings;
    [SerializeField]
    private Button _intro;
    [SerializeField]
    private Button _credits;
    [SerializeField]
    private Button _quit;

    private void Start()
    {


        _play.onClick.AddListener(() =>
        {
            // Play goes straight into a random situation rather than through situation selection.
            GameManager.Instance.NextRandomSituation();
            gameObject.SetActive(false);
            AudioManager.Instance.UISound("Normal", null);

        });

        _situations.onClick.AddListener(() =>
        {
            MenuController.Instance.ActivateSceneSelection(true);
            gameObject.SetActive(false);

            AudioManager.Instance.UISound("Normal", null);
        });

        _views.onClick.AddListener(() =>
        {
            MenuController.Instance.ActivateViewsUI(true);
            gameObject.SetActive(false);

            AudioManager.Instance.UISound("Normal", null);

        });

        _settings.onClick.AddListener(() =>
        {

            // Unlike the other buttons, this one does not hide the menu, so the sound panel opens
            // on top of it.
            MenuController.Instance.ToggleSoundPanel();
            AudioManager.Instance.UISound("Normal", null);

        });

        _intro.onClick.AddListener(() =>
        {
            GameManager.Instance.PlayIntro();
            gameObject.SetActive(false);

            AudioManager.Instance.UISound("Normal", null);
        });

        _credits.onClick.AddListener(() =>
        {
            MenuController.Instance.ActivateCredits(true);
            gameObject.SetActive(false);

            AudioManager.Instance.UISound("Normal", null);
        });

        _quit.onClick.AddListener(() =>
        {
            AudioManager.Instance.UISound("Normal", null);
            // Application.Quit has no effect inside the Unity editor, so this button only closes a
            // built player.
            Application.Quit();
        });
    }

    // called when the UI is enabled
    private void OnEnable()
    {
        // OnEnable runs every time the menu is shown again, including on return from a game, so
        // the camera call repeats on each return; on the first enable it runs before Start.
        MenuCamera.Instance.SwitchCamera(null);
    }

    public void ActivateUI(bool b)
    {
        gameObject.SetActive(b);
    }
}
