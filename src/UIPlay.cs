/*
 * In-game controls whose buttons play the click sound and call GameManager or MenuController:
 * toggling the tutorial, ending the game, leaving, toggling the zone display and toggling the
 * sound panel. Activate, ActivateSamu and ActivateEndTurn let other code show or hide the whole
 * panel or parts of it, and SamuIcon exposes the icon object.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIPlay : MonoBehaviour
{
    [SerializeField]
    private GameObject _samuIcon;
    [SerializeField]
    private Button _endTurnButton;
    [SerializeField]
    private Button _backToMenuButton;
    [SerializeField]
    private Button _displayAnglesButton;
    [SerializeField]
    private Button _audioSettingsButton;
    [SerializeField]
    private Button _playTuto;
    [SerializeField]
    private GameObject _audioPanel;

    private void Start()
    {

        _playTuto.onClick.AddListener(() =>
        {
            // The tutorial object is toggled by flipping its own active state, so repeated presses
            // show and hide it.
            GameManager.Instance.TutoManager.gameObject.SetActive(!GameManager.Instance.TutoManager.gameObject.activeSelf);
            AudioManager.Instance.UISound("Normal", null);

        });

        _endTurnButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.UISound("Normal", null);
            GameManager.Instance.EndGame();
            // The end-turn button is hidden before the panel itself, so it stays hidden when the
            // panel is re-enabled until ActivateEndTurn(true) is called.
            _endTurnButton.gameObject.SetActive(false);
            gameObject.SetActive(false);

            

        });

        _backToMenuButton.onClick.AddListener(() =>
        {
            // This makes the same choice as the end-game back button: main menu for a random
            // sequence, situation selection otherwise.
            if (GameManager.Instance.IsRandomSequence)
            {
                GameManager.Instance.BackToMainMenu();
            }
            else
            {
                GameManager.Instance.BackToSituationSelection();
            }

            

            gameObject.SetActive(false);
            // The sound still plays even though it comes after the panel is hidden, because the
            // listener keeps running after SetActive(false) on its own object.
            AudioManager.Instance.UISound("Normal", null);

        });

        _displayAnglesButton.onClick.AddListener(() =>
        {
            GameManager.Instance.ToggleZoneDisplay() ;
            AudioManager.Instance.UISound("Normal", null);

        });

        _audioSettingsButton.onClick.AddListener(() =>
        {
            MenuController.Instance.ToggleSoundPanel();
            AudioManager.Instance.UISound("Normal", null);

        });


    }

    public void Activate(bool b)
    {
        gameObject.SetActive(b);
    }

    public void ActivateSamu(bool b)
    {
        _samuIcon.SetActive(b);
    }

    public  void ActivateEndTurn(bool b)
    {
        _endTurnButton.gameObject.SetActive(b);
    }

    public GameObject SamuIcon
    {
        get { return _samuIcon; }
    }
}
