/*
 * Builds one ScoreDisplay per current player from PlayersManager, with scores hidden, the start
 * button shown and the intro message set. ShowScores then hides the button, swaps in the score
 * message and shows or hides every entry's score together. The start button hands control to
 * GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreDisplayer : MonoBehaviour
{
    [SerializeField] private GameObject    _scoreDisplayHolder;
    [SerializeField] private ScoreDisplay prefab;
    [SerializeField] private GameObject    _startButton;
    [SerializeField] private Text          _msg;
    [SerializeField] private string        _msgIntroText;
    [SerializeField] private string        _msgScoreText;
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Create()
    {
        // Clears entries from any earlier round before new ones are added under the same holder.
        Flush();
        _startButton.SetActive(true);
        
        foreach (Student s in PlayersManager.Instance.CurrentPlayers)
        {
            ScoreDisplay sd = Instantiate(prefab, _scoreDisplayHolder.transform);
            sd.NameText.text = s.Name;
            sd.Student       = s;
            // Hiding reads no score, so this is fine before the student's characters exist.
            sd.ShowScore(false);
        }

        _msg.text = _msgIntroText;
    }

    public void ShowScores(bool showScore)
    {
        _startButton.SetActive(false);
        _msg.text = _msgScoreText;
        foreach (ScoreDisplay sd in _scoreDisplayHolder.GetComponentsInChildren<ScoreDisplay>())
        {
            sd.ShowScore(showScore);
        }
    }

    public void Flush()
    {
        // Destroy is deferred to the end of the frame, so childCount and indexes stay fixed during
        // this loop; children without a ScoreDisplay are kept.
        for (int i = 0; i < _scoreDisplayHolder.transform.childCount; i++)
        {// Doing the loop this way so we can destroy the iterate object while the loop is ongoing
            Transform child = _scoreDisplayHolder.transform.GetChild(i);
            if (child.GetComponent<ScoreDisplay>() != null)
            {
                Destroy(child.gameObject);
            }
        }
    }

    public void OnStartClicked()
    {
        _startButton.SetActive(false);
        GameManager.Instance.StartGame();
    }
}
