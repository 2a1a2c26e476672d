using UnityEngine;
using UnityEngine.UI;

// Something to handle the animation and displaying of the score and name.
// It is linked to a student and tie their score to the score right part that is actually displayed. 
public class ScoreDisplay : MonoBehaviour
{
    /// Not too good for design purposes because it is hardcoded with the content of the prefab
    [SerializeField] private Image        _badSamurai;
    [SerializeField] private Image        _badDummy;
    [SerializeField] private GameObject _scoreHolder;
    public Text                         NameText;
    public Student                      Student;
    
    
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// A score of zero or less shows the matching "bad" image for that character. Student and both
    /// its characters must be set first.
    /// </summary>
    public void ShowScore(bool showScore)
    {
        _scoreHolder.SetActive(showScore);
        if (showScore)
        {
            _badDummy.gameObject.SetActive(this.Student.Dummy.Score() <= 0);
            _badSamurai.gameObject.SetActive(this.Student.Samurai.Score() <= 0);
        }
    }
}
