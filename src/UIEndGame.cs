/*
 * End-of-game panel with three buttons that each play the click sound, hand control to GameManager
 * and then hide this panel. ActivateUI shows the panel with the positioning feedback panels on and
 * the samurais off. ActivateEndGameButtons shows or hides the button row and offers the
 * next-random button only during a random sequence.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEndGame : MonoBehaviour
{
    [SerializeField] private Button _backMenuButton;
    [SerializeField] private Button _replayButton;
    [SerializeField] private Button _nextRandomButton;
    [SerializeField] private HorizontalLayoutGroup _buttons;

    public PositioningFeedback PosFeedback;

    private void Start()
    {
        _backMenuButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.UISound("Normal", null);
            // In a random sequence, going back leads to the main menu; otherwise it leads to
            // situation selection.
            if (GameManager.Instance.IsRandomSequence)
            {
                GameManager.Instance.BackToMainMenu();
            }
            else
            {
                GameManager.Instance.BackToSituationSelection();
            }
            
            gameObject.SetActive(false);
        });

        _replayButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.UISound("Normal", null);
            GameManager.Instance.Replay();
            gameObject.SetActive(false);

        });

        _nextRandomButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.UISound("Normal", null);
            GameManager.Instance.NextRandomSituation();
            gameObject.SetActive(false);

        });
    }

    public void ActivateUI()
    {
        gameObject.SetActive(true);
        PosFeedback.ActivatePanels(true);
        PosFeedback.ActivateSamurais(false);
    }

    public void ActivateEndGameButtons(bool b)
    {
        _buttons.gameObject.SetActive(b);
        // Example: ActivateEndGameButtons(true) outside a random sequence shows the row without
        // the next-random button; passing false hides that button as well as the row.
        if (b && GameManager.Instance.IsRandomSequence)
        {
            _nextRandomButton.gameObject.SetActive(true);
        }
        else
        {
            _nextRandomButton.gameObject.SetActive(false);
        }
    }
}
