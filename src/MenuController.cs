/*
 * Opens and closes the menu's panels: situation selection, views and credits each show with the
 * main menu hidden, and hide with it shown again. The selection's buttons, one per SceneEnum value,
 * play a situation or go back to the menu; ToggleSoundPanel shows or hides the sound panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public static MenuController Instance;

    [SerializeField] private GameObject _sceneSelection;
    [SerializeField] private GameObject _viewsUI;
    [SerializeField] private GameObject _credits;
    [SerializeField] private UIMainMenu _mainMenu;
    [SerializeField] private UISoundOptionPanel _soundPanel;
    [SerializeField] private UIPlay _uiPlay;
    [SerializeField] private List<Button> _sceneButtons;

    public GameObject SamuIcon => _uiPlay.SamuIcon;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // The button at index i stands for (SceneEnum)i.
        for (int i = 0; i < _sceneButtons.Count; i++)
        {
            SceneEnum scene = (SceneEnum)i;
            _sceneButtons[i].onClick.AddListener(() =>
            {
                AudioManager.Instance.UISound("Normal", null);
                if (scene == SceneEnum.BackToMenu)
                {
                    ActivateSceneSelection(false);
                }
                else
                {
                    _sceneSelection.SetActive(false);
                    GameManager.Instance.LoadSituation(scene);
                }
            });
        }
    }

    public void ActivateSceneSelection(bool b)
    {
        _sceneSelection.SetActive(b);
        _mainMenu.ActivateUI(!b);
    }

    public void ActivateViewsUI(bool b)
    {
        _viewsUI.SetActive(b);
        _mainMenu.ActivateUI(!b);
    }

    public void ActivateCredits(bool b)
    {
        _credits.SetActive(b);
        _mainMenu.ActivateUI(!b);
    }

    public void ToggleSoundPanel()
    {
        _soundPanel.TogglePanel();
    }
}
