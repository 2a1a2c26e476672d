// Jobs 4, 5, 6, 9 and 10: the overview, a round of turns, its scores and end, the zones and leaving.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : GameTest
{
    /// <summary>
    /// Start, End, Begin and Scores are whole commands for Run, while Turn and Bar are path
    /// prefixes ending in a slash.
    /// </summary>
    const string Turn = "Canvas/TurnDisplay/", Start = "click Canvas/TurnDisplay/StartTurn", End = "click Canvas/TurnDisplay/EndTurn";
    const string Begin = "click Canvas/Overview/Start", Scores = "click Canvas/ScorePanel/Start", Bar = "Canvas/EndPanel/Buttons/";

    static bool Shown(string path) => Find(path).activeInHierarchy;
    static string Text(string path) => Find<Text>(path).text;
    /// <summary>
    /// The live list from PlayersManager; its order is the order of play, as the turn texts checked
    /// below show.
    /// </summary>
    static List<Student> Players => PlayersManager.Instance.CurrentPlayers;

    /// <summary>
    /// The 3-second wait covers the overview's camera travel, after which Start is offered.
    /// </summary>
    static void Open(string scene) => Run("click Canvas/MainMenu/MenuSelection/Situations", "click Canvas/SceneSelection/" + scene, "wait 3");

    /// <summary>
    /// Plays one full round without placing any pieces and returns who took part. The names are
    /// copied before the turns, and one Start/End pair is run per name. The 4-second wait covers
    /// the end effects and the switch to scores.
    /// </summary>
    static List<string> Round()
    {
        Run(Begin, Scores);
        var names = Players.Select(s => s.Name).ToList();
        foreach (var _ in names) Run(Start, End);
        Run("click Canvas/Play/End", "wait 4");
        return names;
    }

    [Fact]
    public void ChosenSituationTravelsItsNodesWithPauseThenOffersStart()
    {
        Register("Alice");
        Run("click Canvas/MainMenu/MenuSelection/Situations", "click Canvas/SceneSelection/Scene1");
        var camera = Find<Camera>("Scene1/Camera");
        // While the camera travels, Pause is offered and Start is hidden, and the menu camera is
        // switched off.
        Assert.True(camera.enabled && Shown("Canvas/Overview/Pause") && !Shown("Canvas/Overview/Start"));
        Assert.False(Find<Camera>("MenuCamera").enabled);
        Run("wait 1", "click Canvas/Overview/Pause");
        var held = camera.transform.position;
        // After 1 s of travel the camera is near x = -10; pausing freezes it through the next 2 s.
        Assert.InRange(held.x, -11, -9);
        Run("wait 2");
        Assert.Equal(held, camera.transform.position);
        // Resuming finishes the travel at (0, 0, -10) and swaps Pause for Start.
        Run("click Canvas/Overview/Pause", "wait 2");
        Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
        Assert.True(Shown("Canvas/Overview/Start") && !Shown("Canvas/Overview/Pause"));
    }

    [Fact]
    public void RoundGivesEachStudentATurnThenOffersTheEnd()
    {
        Register("Alice", "Bob");
        Open("Scene1");
        Run(Begin);
        var p = Players;
        // Sorted because only who plays is checked here; the order of play is then read from p.
        Assert.Equal(new[] { "Alice", "Bob" }, p.Select(s => s.Name).OrderBy(n => n));
        Assert.Equal(p.Select(s => s.Name), Find("Canvas/ScorePanel/Scores").GetComponentsInChildren<Text>().Select(t => t.text));
        Run(Scores);
        Assert.Equal(p[0].Name + ", prépare-toi à jouer!", Text(Turn + "CurrentPlayerBox/Text"));
        Assert.Equal("Prochain joueur: " + p[1].Name, Text(Turn + "NextPlayerBox/Text"));
        // A drag before StartTurn is ignored, so the samurai stays at (-13, -9).
        Run("drag Samurai(Clone) 10 -6");
        Assert.Equal(new Vector3(-13, -9), p[0].Samurai.transform.position);
        Run(Start, "drag Samurai(Clone) 10 -6", "drag Dummy(Clone) 5 0");
        Assert.Equal(new Vector3(10, -6), p[0].Samurai.transform.position);
        Assert.Equal(new Vector3(5, 0), p[0].Dummy.transform.position);
        Assert.True(Shown("Canvas/Play/SamuIcon") && !Shown("Canvas/Play/End"));
        Run(End);
        // Ending a turn hides that student's samurai and dummy.
        Assert.False(p[0].Samurai.gameObject.activeSelf || p[0].Dummy.gameObject.activeSelf);
        Assert.Equal(p[1].Name + ", prépare-toi à jouer!", Text(Turn + "CurrentPlayerBox/Text"));
        Run(Start, End);
        Assert.Equal("Tout le monde a joué !", Text(Turn + "NextPlayerBox/Text"));
        Assert.True(Shown("Canvas/Play/End") && !Shown(Turn + "StartTurn"));
    }

    [Fact]
    public void StudentsWhoJustEndedACycleWaitWhileTheOthersPlay()
    {
        // Eight students split into rounds of four. The second round is exactly the other four,
        // and the third brings back the first four. After a ninth student joins, the newcomer
        // plays next, and the following round shares no one with it.
        Register("A", "B", "C", "D", "E", "F", "G", "H");
        Open("Scene1");
        var first = Round();
        Run($"click {Bar}Replay", "wait 3");
        var second = Round();
        Run($"click {Bar}Replay", "wait 3");
        var third = Round();
        Assert.Equal(4, first.Distinct().Count());
        Assert.Equal("ABCDEFGH".Select(c => c.ToString()).Except(first).OrderBy(n => n), second.OrderBy(n => n));
        Assert.Equal(first.OrderBy(n => n), third.OrderBy(n => n));
        Run($"click {Bar}Back", "click Canvas/SceneSelection/BackToMenu");
        Register("I");
        Open("Scene1");
        var fourth = Round();
        Run($"click {Bar}Replay", "wait 3");
        var fifth = Round();
        Assert.Contains("I", fourth);
        Assert.Equal(4, fourth.Distinct().Count());
        Assert.Equal(4, fifth.Distinct().Count());
        Assert.Empty(fifth.Intersect(fourth));
    }

    [Fact]
    public void EndPlaysTheEffectsThenShowsScoresAndFeedback()
    {
        Register("Alice", "Bob");
        Open("Scene1");
        // Alice places both pieces; Bob moves only his samurai and leaves his dummy where it
        // started.
        Run(Begin, Scores, Start, "drag Samurai(Clone) 10 -6", "drag Dummy(Clone) 5 0", End, Start, "drag Samurai(Clone) -10 6", End, "click Canvas/Play/End");
        var p = Players;
        // Ending the round shows every student's pieces again for the effects.
        Assert.True(p.All(s => s.Samurai.gameObject.activeSelf && s.Dummy.gameObject.activeSelf));
        Run("wait 1");
        // Smiley and Skull each sit 1.5 above their aura; HolyAura is on Alice's dummy at (5, 0).
        Assert.Equal(new Vector3(5, 1.5f), Find("Smiley").transform.position);
        Assert.Equal(new Vector3(5, 0), Find("HolyAura").transform.position);
        Assert.Equal(new Vector3(-13, -7.5f), Find("Skull").transform.position);
        Assert.Equal(new Vector3(-13, -9), Find("DarkAura").transform.position);
        // Only Alice's dummy gets its first child shown, the "hit" trigger and the Hay at its
        // spot; Bob's dummy gets no trigger.
        Assert.True(p[0].Dummy.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(p[1].Dummy.transform.GetChild(0).gameObject.activeSelf);
        Run("wait 1");
        Assert.Equal("hit", p[0].Dummy.GetComponent<Animator>().LastTrigger);
        Assert.Null(p[1].Dummy.GetComponent<Animator>().LastTrigger);
        Assert.Equal(new Vector3(5, 0), Find("Hay").transform.position);
        Run("wait 2");
        const string Display = "Canvas/ScorePanel/Scores/ScoreDisplay(Clone)";
        // Alice's row shows no bad marks; Bob's row shows only the bad-dummy mark.
        Assert.False(Shown(Display + "[0]/Score/BadSamurai") || Shown(Display + "[0]/Score/BadDummy"));
        Assert.True(!Shown(Display + "[1]/Score/BadSamurai") && Shown(Display + "[1]/Score/BadDummy"));
        Assert.Equal("Voici les résultats", Text("Canvas/ScorePanel/Message"));
        Assert.True(Shown("Canvas/EndPanel/Feedback/SamuraiTip") && Shown("Canvas/EndPanel/Feedback/DummyTip"));
        // After the scores the samurai are hidden and the dummies stay shown.
        Assert.True(p.All(s => !s.Samurai.gameObject.activeSelf && s.Dummy.gameObject.activeSelf));
        // Scene1 was picked from the selection, so NextRandom is not offered.
        Assert.True(Shown(Bar + "Replay") && !Shown(Bar + "NextRandom"));
        Run($"click {Bar}Replay");
        Assert.True(Shown("Scene1") && Shown("Canvas/Overview/Pause") && !Shown("Canvas/EndPanel"));
        Run("wait 3");
        Round();
        Run($"click {Bar}Back");
        Assert.True(Shown("Canvas/SceneSelection") && !Shown("Scene1"));
    }

    [Fact]
    public void OnlyASecureSamuraiAndADummyInADeadAngleScoreWithZonesHiddenOrShown()
    {
        Register("Alice");
        Open("Scene1");
        Run(Begin, Scores, Start);
        var s = PlayersManager.Instance.CurrentPlayer;
        foreach (var shown in new[] { false, true })
        {
            Assert.Equal(shown, Shown("Scene1/Vehicule/Danger"));
            // Both pieces are dropped on the same point and the expected samurai and dummy scores
            // are checked. For example, (10, -6) scores the samurai only and (5, 0) the dummy
            // only. The same table runs with the zones hidden and then shown, so display does not
            // change scoring.
            foreach (var (place, samurai, dummy) in new[] { ("10 -6", 1, 0), ("5 0", 0, 1), ("0 0", 0, 0), ("-5 1", 0, 1), ("20 0", 0, 0), ("3 1", 0, 1) })
            {
                Run("drag Samurai(Clone) " + place, "drag Dummy(Clone) " + place);
                Assert.Equal((samurai, dummy), (s.Samurai.Score(), s.Dummy.Score()));
            }
            Run("click Canvas/Play/Angles");
        }
    }

    [Fact]
    public void AnglesButtonShowsAndHidesEveryVehiclesZones()
    {
        Register("Alice");
        Open("Scene2");
        Run(Begin, Scores);
        // Danger and DeadAngles for both vehicles, four paths in all.
        var zones = new[] { "Danger", "DeadAngles" }.SelectMany(z => new[] { $"Scene2/Vehicule[0]/{z}", $"Scene2/Vehicule[1]/{z}" }).ToArray();
        Assert.All(zones, z => Assert.False(Shown(z)));
        Run("click Canvas/Play/Angles");
        Assert.All(zones, z => Assert.True(Shown(z)));
        // Calling the toggle directly hides the zones as a second click would, and PlayZone stays
        // shown throughout.
        Run("call Canvas/TurnDisplay TurnDisplayManager.OnSwitchDeadAngleDisplay");
        Assert.All(zones, z => Assert.False(Shown(z)));
        Assert.True(Shown("Scene2/PlayZone"));
    }

    [Fact]
    public void BackLeavesForTheMenuInARandomSequenceElseForTheSelection()
    {
        Register("Alice", "Bob");
        // Play starts a random sequence, which needs a longer wait than a chosen situation.
        Run("click Canvas/MainMenu/MenuSelection/Play", "wait 6", Begin, Scores, Start, "drag Samurai(Clone) 10 -6");
        var situation = GameManager.Instance.CurrentSituationDetails.gameObject;
        var s = PlayersManager.Instance.CurrentPlayer;
        Run("click Canvas/Play/Back");
        Assert.True(Shown("Canvas/MainMenu") && Find<Camera>("MenuCamera").enabled);
        // Back in a random sequence returns to the main menu and turns off the situation and the
        // dragged samurai, including its IsInsideLimits.
        Assert.False(situation.activeSelf || s.Samurai.gameObject.activeSelf || s.Samurai.IsInsideLimits);
        Assert.False(Shown("Canvas/Play") || Shown(Turn + "EndTurn") || Shown(Turn + "NextPlayerBox"));
        Open("Scene1");
        // Back from a chosen situation goes to the selection instead and hides every student's
        // pieces.
        Run(Begin, Scores, Start, End, Start, End, "click Canvas/Play/Back");
        Assert.True(Shown("Canvas/SceneSelection") && !Shown("Canvas/MainMenu") && !Shown("Scene1") && Find<Camera>("MenuCamera").enabled);
        Assert.True(Players.All(p => !p.Samurai.gameObject.activeSelf && !p.Dummy.gameObject.activeSelf));
    }

    [Fact]
    public void EndPanelOffersNextRandomOnlyInARandomSequenceAndBackGoesToTheMenu()
    {
        Register("Alice");
        Run("click Canvas/MainMenu/MenuSelection/Play", "wait 6");
        Round();
        // A random sequence offers NextRandom, which starts another situation's overview.
        Assert.True(Shown(Bar + "NextRandom"));
        Run($"click {Bar}NextRandom");
        Assert.True(GameManager.Instance.CurrentSituationDetails.gameObject.activeSelf && Shown("Canvas/Overview") && !Shown("Canvas/EndPanel"));
        Run("wait 6");
        Round();
        Run($"click {Bar}Back");
        Assert.True(Shown("Canvas/MainMenu") && !Shown("Canvas/EndPanel"));
    }
}
