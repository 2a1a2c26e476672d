/*
 * Overview panel with a pause button and a start button. Pause is visible while the travelling
 * runs, and TravellingOver swaps it for the start button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOverview : MonoBehaviour
{
    [SerializeField]
    private Button _startButton;
    [SerializeField]
    private Button _pause;

    private void Start()
    {

        _startButton.onClick.AddListener(() =>
        {
            GameManager.Instance.StartGame();
            AudioManager.Instance.UISound("Normal", null);
        });

        _pause.onClick.AddListener(() =>
        {
            GameManager.Instance.PauseTravelling();
            AudioManager.Instance.UISound("Normal", null);

        });
    }

    private void OnDisable()
    {
        _pause.gameObject.SetActive(true);
        // Resetting on disable restores the pause-visible state for the next time the panel is
        // shown.
        _startButton.gameObject.SetActive(false);
    }

    public void ActivateUI(bool b)
    {
        gameObject.SetActive(b);
    }

    public void TravellingOver()
    {
        _pause.gameObject.SetActive(false);
        _startButton.gameObject.SetActive(true);
    }
}
