/*
 * Plays the situations: shows one with its zones hidden, travels its camera over the nodes, then
 * runs the round (score panel, one turn per student) and its end (effects, scores, traces and the
 * end panel). Leaving a situation resets the round and hides every play screen. The state is kept
 * in the timer's event arguments too, so that an elapsed timer during a turn ends the round with
 * the students who had not played scoring 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public TutorialManager TutoManager;

    [SerializeField] private List<Details> _situations;
    [SerializeField] private UIMainMenu _mainMenu;
    [SerializeField] private UIOverview _overview;
    [SerializeField] private UIPlay _uiPlay;
    [SerializeField] private UIEndGame _endGame;
    [SerializeField] private ScoreDisplayer _scoreDisplayer;
    [SerializeField] private TurnDisplayManager _turnDisplay;
    [SerializeField] private Timer _timer;

    private State _state;
    private bool _isPaused;

    public bool IsRandomSequence { get; private set; }
    public Details CurrentSituationDetails { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        _timer.TimerElapsed += OnTimerElapsed;
    }

    public void LoadSituation(SceneEnum scene)
    {
        IsRandomSequence = false;
        PlaySituation(_situations[(int)scene]);
    }

    public void NextRandomSituation()
    {
        IsRandomSequence = true;
        PlaySituation(_situations[Random.Range(0, _situations.Count)]);
    }

    public void Replay()
    {
        PlaySituation(CurrentSituationDetails);
    }

    public void PauseTravelling()
    {
        _isPaused = !_isPaused;
        if (_isPaused)
            NSTrace.Instance.PauseStart(CurrentSituationDetails.gameObject.name);
        else
            NSTrace.Instance.PauseEnd(CurrentSituationDetails.gameObject.name);
    }

    public void StartGame()
    {
        if (_state == State.DEFAULT)
        {
            _overview.ActivateUI(false);
            PlayersManager.Instance.StartGame();
            _scoreDisplayer.Create();
            SetState(State.WAITING);
        }
        else if (_state == State.WAITING)
        {
            NSTrace.Instance.GameSessionStart();
            if (!_timer.IsRunning)
            {
                _timer.StartStop();
            }
            _uiPlay.Activate(true);
            _uiPlay.ActivateEndTurn(false);
            SetState(State.PLAYING);
            NewTurn();
        }
    }

    public void StartTurn()
    {
        PlayersManager.Instance.PlayTurn();
        _turnDisplay.PlayerTurn();
        _uiPlay.ActivateSamu(true);
    }

    public void EndTurn()
    {
        PlayersManager.Instance.EndTurn();
        _uiPlay.ActivateSamu(false);
        if (PlayersManager.Instance.NextPlayer != null)
        {
            NewTurn();
        }
        else
        {
            _turnDisplay.TurnOff();
            _turnDisplay.SetBoxText("Tout le monde a joué !");
            _uiPlay.ActivateEndTurn(true);
        }
    }

    public void EndGame()
    {
        SetState(State.DEFAULT);
        _turnDisplay.TurnOff();
        PlayersManager.Instance.EndGame();
        StartCoroutine(EndGameSequence());
    }

    public void ToggleZoneDisplay()
    {
        ShowZones(!CurrentSituationDetails.VehiculeList[0].Danger.gameObject.activeSelf);
    }

    public void PlayIntro()
    {
        AnimatorManager.Instance.StartIntroAnim();
        LoadSituation(SceneEnum.Scene1);
        TutoManager.gameObject.SetActive(true);
    }

    public void BackToMainMenu()
    {
        LeaveSituation();
        _mainMenu.ActivateUI(true);
    }

    public void BackToSituationSelection()
    {
        LeaveSituation();
        MenuController.Instance.ActivateSceneSelection(true);
    }

    private void PlaySituation(Details details)
    {
        LeaveSituation();
        CurrentSituationDetails = details;
        details.gameObject.SetActive(true);
        ShowZones(false);
        details.SituationCamera.transform.position = details.Travelling[0].Node.transform.position;
        MenuCamera.Instance.SwitchCamera(details.SituationCamera);
        AnimatorManager.Instance.FadeToBlack();
        NSTrace.Instance.MenuChoice("Situation", details.gameObject.name);
        _overview.ActivateUI(true);
        _isPaused = false;
        StartCoroutine(Travelling());
    }

    // Moves the camera from node to node at each node's speed, in units a second.
    private IEnumerator Travelling()
    {
        Transform cam = CurrentSituationDetails.SituationCamera.transform;
        for (int i = 1; i < CurrentSituationDetails.Travelling.Count; i++)
        {
            NodeListClass node = CurrentSituationDetails.Travelling[i];
            while (cam.position != node.Node.transform.position)
            {
                if (!_isPaused)
                {
                    cam.position = Vector3.MoveTowards(cam.position, node.Node.transform.position, node.Speed * Time.deltaTime);
                }
                yield return null;
            }
        }
        _overview.TravellingOver();
    }

    private void NewTurn()
    {
        PlayersManager.Instance.NewWaitTurn(CurrentSituationDetails.SpawnPoint.position);
        _turnDisplay.WaitForNextTurn();
    }

    // A scored dummy's effects last 0.5 + 2.4 s after PlayersManager starts them.
    private IEnumerator EndGameSequence()
    {
        yield return StartCoroutine(PlayersManager.Instance.Animation());
        yield return new WaitForSeconds(3f);

        _scoreDisplayer.ShowScores(true);
        foreach (Student s in PlayersManager.Instance.CurrentPlayers)
        {
            NSTrace.Instance.PositionScore(s.Name, s.Score().ToString());
        }
        NSTrace.Instance.GameSessionEnd();
        _endGame.ActivateUI();
        _endGame.ActivateEndGameButtons(true);
    }

    private void OnTimerElapsed(object sender, TimerElapsedEventArgs e)
    {
        _turnDisplay.OnTimerEllapseSpecialDisplay();
        if (_state == State.PLAYING)
        {
            // The students still waiting get their characters at the spawn point, unplaced.
            PlayersManager.Instance.EndTurn();
            while (PlayersManager.Instance.NextPlayer != null)
            {
                PlayersManager.Instance.NewWaitTurn(CurrentSituationDetails.SpawnPoint.position);
                PlayersManager.Instance.EndTurn();
            }
            _uiPlay.Activate(false);
            EndGame();
        }
    }

    private void LeaveSituation()
    {
        StopAllCoroutines();
        PlayersManager.Instance.QuitSituation();
        _scoreDisplayer.Flush();
        _turnDisplay.TurnOff();
        _uiPlay.Activate(false);
        _overview.ActivateUI(false);
        _endGame.gameObject.SetActive(false);
        TutoManager.gameObject.SetActive(false);
        if (CurrentSituationDetails != null)
        {
            CurrentSituationDetails.gameObject.SetActive(false);
        }
        MenuCamera.Instance.SwitchCamera(null);
        SetState(State.DEFAULT);
    }

    private void ShowZones(bool show)
    {
        foreach (Vehicule v in CurrentSituationDetails.VehiculeList)
        {
            v.Danger.gameObject.SetActive(show);
            v.DeadAngles[0].transform.parent.gameObject.SetActive(show);
        }
    }

    private void SetState(State state)
    {
        _state = state;
        _timer.TimerEventArgs.GameState = state;
    }
}
