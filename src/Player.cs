using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-player record tying a score label to that player's samurai and dummy. The score is the sum
/// of their two scores.
/// </summary>
[System.Serializable]
public class Player
{
    public int Score;
    public Text ScoreText;
    public Dummy Dummy;
    public Samurai Samurai;

    public void ScoreUpdate()
    {
        Score = Samurai.Score() + Dummy.Score();
    }

    public int GetScore()
    {
        // Score is recomputed on every call, so reading the field directly can give an outdated
        // value.
        ScoreUpdate();
        return Score;
    }

    public void Reset()
    {
        Dummy.CharReset();
        Samurai.CharReset();
        Score = 0;
    }
}
