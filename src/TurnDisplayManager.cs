/*
 * Drives the turn display through three states: everything hidden (TurnOff, also run on Start and
 * OnDisable), waiting for the next turn (start button and both player boxes), and the active turn
 * (end button, drag images and only one player box). WaitForNextTurn and PlayerTurn read the
 * current and next Student from the PlayersManager singleton. When that singleton or its current
 * player is missing, they log an error and leave the text unchanged. SetBoxText reuses the
 * next-player box for free text, and OnTimerEllapseSpecialDisplay hides the turn controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnDisplayManager : MonoBehaviour
{

    [SerializeField]
    private Button _startTurnButton;
    [SerializeField]
    private Button _endTurnButton;


    [SerializeField]
    private Text _currentPlayer;
    [SerializeField]
    private Text _nextPlayer;

    [SerializeField]
    private GameObject _nextPlayerBox;
    [SerializeField]
    private GameObject _currentPlayerBox;

    /// <summary>
    /// Only PlayerTurn shows these drag images, and only TurnOff hides them.
    /// </summary>
    [SerializeField]
    private GameObject _uiDragImages;

    // Start is called before the first frame update
    void Start()
    {
        TurnOff();
    }


    /// <summary>
    /// Cache les boutons juste ce qu'il faut
    /// </summary>
    public void TurnOff()
    {
        _startTurnButton.gameObject.SetActive(false);
        _endTurnButton.gameObject.SetActive(false);

        _nextPlayerBox.SetActive(false);
        _currentPlayerBox.SetActive(false);

        _uiDragImages.gameObject.SetActive(false);
    }

    /// <summary>
    /// Affiche la box avec des informations du type "joueurs en realité"; en première itération on pourra mettre "prochain joueur" et "placement warcy"
    /// </summary>
    /// <param name="text"></param>
    public void SetBoxText(string text)
    {
        // The box is activated only when it is inactive, but the text is set either way, so
        // repeated calls just replace the text.
        if (!_nextPlayerBox.activeSelf)
        {
            _nextPlayerBox.SetActive(true);
        }
        _nextPlayer.text = text;
    }

    public void WaitForNextTurn()
    {
        _startTurnButton.gameObject.SetActive(true);
        _endTurnButton.gameObject.SetActive(false);
        _currentPlayerBox.SetActive(true);
        _nextPlayerBox.SetActive(true);

        // The buttons and boxes are already switched before this check, so with no PlayersManager
        // the boxes appear still holding whatever text they had before.
        PlayersManager p = PlayersManager.Instance;
        if (p == null)
        {
            Debug.LogError("This turnDisplayManager needs a PlayersManager to work");
            return;
        }

        if (p.CurrentPlayer != null)
        {
            _currentPlayer.text = p.CurrentPlayer.Name + ", prépare-toi à jouer!";
            Student next = p.NextPlayer;
            // With no next player, the next-player box keeps its previous text.
            if (next != null)
            { 
                _nextPlayer.text = "Prochain joueur: "+next.Name;
            } 
        }
        else
        {
            Debug.LogError("There is no currentPlayer");
        }


    }

    public void PlayerTurn()
    {
        _startTurnButton.gameObject.SetActive(false);
        _endTurnButton.gameObject.SetActive(true);
        _currentPlayerBox.gameObject.SetActive(true);
        _nextPlayerBox.gameObject.SetActive(true);

        _uiDragImages.gameObject.SetActive(true);

        PlayersManager p = PlayersManager.Instance;
        if (p == null)
        {
            Debug.LogError("This turnDisplayManager needs a PlayersManager to work");
            return;
        }

        if (p.CurrentPlayer != null)
        {
            // During the turn the current player's name goes into the next-player box, and the
            // current-player box that was just shown above is hidden again, so only one box stays
            // visible.
            _nextPlayer.text = "Joueur du moment: " + p.CurrentPlayer.Name ;

            _currentPlayerBox.SetActive(false);
        }
        else
        {
            Debug.LogError("There is no currentPlayer");
        }
    }

    public void OnStartTurn()
    {
        GameManager.Instance.StartTurn();
    }

    public void OnEndTurn()
    {
        GameManager.Instance.EndTurn();
    }

    public void OnSwitchDeadAngleDisplay()
    {
        GameManager.Instance.ToggleZoneDisplay();
    }

    public void OnTimerEllapseSpecialDisplay()
    {

       // The drag images are not touched here, so they stay as PlayerTurn left them.
       _endTurnButton.gameObject.SetActive(false);
        _currentPlayerBox.gameObject.SetActive(false);
        _nextPlayerBox.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Because the display is hidden on disable, re-enabling the object starts from the
        // all-hidden state until WaitForNextTurn or PlayerTurn is called again.
        TurnOff();
    }
}
