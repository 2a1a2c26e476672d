// Jobs 7 and 8: the session timer, the intro and its tutorial.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TimerAndTutorialTests : GameTest
{
    const string Turn = "Canvas/TurnDisplay/", Tutorial = "Canvas/Tutorial", Intro = "click Canvas/MainMenu/MenuSelection/Intro";
    const string Icon = "Canvas/Play/SamuIcon", PlayZone = "Scene1/PlayZone", Danger = "Scene1/Vehicule/Danger", Angles = "Scene1/Vehicule/DeadAngles";

    static bool Shown(string path) => Find(path).activeInHierarchy;
    static string Text(string path) => Find<Text>(path).text;

    [Fact]
    public void TimerRunsFromTheFirstRoundAndItsEndScoresTheWaitingStudentsZero()
    {
        var timer = Find<Timer>("Canvas/Timer");
        // Shows 90:00 before any round, and stays stopped through the overview.
        Assert.Equal("90:00", Text("Canvas/Timer"));
        Register("Alice", "Bob");
        Run("click Canvas/MainMenu/MenuSelection/Situations", "click Canvas/SceneSelection/Scene1", "wait 3", "click Canvas/Overview/Start");
        Assert.False(timer.IsRunning);
        Run("click Canvas/ScorePanel/Start", "wait 0.5");
        // 0.5 s after the scores' Start, the remaining 5399.5 s show as 89:59, so seconds are cut,
        // not rounded. The fill is 5399.5 / 5400 ≈ 0.99991.
        Assert.Equal("89:59", Text("Canvas/Timer"));
        Assert.InRange(Find<Image>("Canvas/Timer/Fill").fillAmount, 0.999f, 0.99999f);
        Run("click " + Turn + "StartTurn", "drag Samurai(Clone) 10 -6", "drag Dummy(Clone) 5 0");
        // Set close to zero so the timer runs out during the 0.2 s wait; every turn control and
        // the play panel then hide.
        timer._timerValue = 0.1f;
        Run("wait 0.2", "drag Samurai(Clone) 0 0");
        Assert.Equal("00:00", Text("Canvas/Timer"));
        Assert.False(Shown(Turn + "EndTurn") || Shown(Turn + "StartTurn") || Shown(Turn + "NextPlayerBox") || Shown("Canvas/Play"));
        Run("wait 4");
        const string Display = "Canvas/ScorePanel/Scores/ScoreDisplay(Clone)";
        // Alice played and has no bad marks, while Bob never got a turn and gets both.
        Assert.False(Shown(Display + "[0]/Score/BadSamurai") || Shown(Display + "[0]/Score/BadDummy"));
        Assert.True(Shown(Display + "[1]/Score/BadSamurai") && Shown(Display + "[1]/Score/BadDummy"));
        Assert.True(Shown("Canvas/EndPanel/Buttons/Replay"));
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsAddsOnlyWhileRunningAndStopsAtZero()
    {
        var timer = Find<Timer>("Canvas/Timer");
        // Not running yet, so adding 5 minutes leaves the 5400 s (90 minutes) unchanged.
        timer.UpdateTimer(5);
        Assert.Equal(5400, timer.TimerValue);
        // 65.52 s shows as "01:05".
        timer._timerValue = 65.52f;
        timer.StartStop();
        Run("wait 0.02");
        Assert.Equal("01:05", Text("Canvas/Timer"));
        // The argument is minutes: -1 takes 65.5 s to 5.5 s ("00:05"), and 10 then brings it to
        // 605.5 s ("10:05").
        timer.UpdateTimer(-1);
        Run("wait 0.02");
        Assert.Equal("00:05", Text("Canvas/Timer"));
        timer.UpdateTimer(10);
        Run("wait 0.02");
        Assert.Equal("10:05", Text("Canvas/Timer"));
        // 0.03 s with a 0.1 s wait ends at exactly 0 rather than below, and the timer stops.
        timer._timerValue = 0.03f;
        Run("wait 0.1");
        Assert.Equal(0, timer.TimerValue);
        Assert.Equal("00:00", Text("Canvas/Timer"));
        Assert.False(timer.IsRunning);
        // Once stopped at zero, adding a minute changes nothing.
        timer.UpdateTimer(1);
        Assert.Equal(0, timer.TimerValue);
    }

    [Fact]
    public void IntroTypesTheTutorialUnderEachElementThenClosesAndTutoTogglesIt()
    {
        Register("Alice");
        Run(Intro);
        Assert.Equal("CameratoTuto", Find<Animator>("AnimatorManager/CameraAnim").CurrentState);
        // activeSelf is used for the icon, so only the icon's own flag is checked, not its
        // parents.
        Assert.True(Shown("Scene1") && Shown(Tutorial) && Find(Icon).activeSelf);
        Assert.False(Shown(PlayZone) || Shown(Angles) || Shown(Danger));
        Run("wait 1");
        Assert.StartsWith("Le but du jeu", Text(Tutorial + "/Text"));
        // After 1 s only part of the first message is typed, between 40 and 60 characters.
        Assert.InRange(Text(Tutorial + "/Text").Length, 40, 60);
        Run("wait 3");
        // The first message is done by 4 s, and a second later the play zone appears with the next
        // message.
        Assert.EndsWith("voir.", Text(Tutorial + "/Text"));
        Assert.False(Shown(PlayZone));
        Run("wait 1");
        Assert.True(Shown(PlayZone));
        Assert.StartsWith("Ta zone", Text(Tutorial + "/Text"));
        Assert.False(Shown(Angles));
        // By then the tutorial has closed, leaving only the play zone shown.
        Run("wait 20");
        Assert.False(Shown(Tutorial) || Shown(Angles) || Shown(Danger));
        Assert.True(Shown(PlayZone) && Find(Icon).activeSelf);
        // During a turn, Tuto opens the tutorial and hides the play zone, and a second press
        // undoes both.
        Run("click Canvas/Overview/Start", "click Canvas/ScorePanel/Start", "click Canvas/Play/Tuto");
        Assert.True(Shown(Tutorial) && !Shown(PlayZone));
        Run("click Canvas/Play/Tuto");
        Assert.False(Shown(Tutorial));
        Assert.True(Shown(PlayZone));
    }

    [Fact]
    public void TyperHoldsWhilePausedAndCanShowAWholeMessageAtOnce()
    {
        Register("Alice");
        var typer = Find<TextTyper>(Tutorial);
        Run(Intro, "wait 0.5");
        int typed = Text(Tutorial + "/Text").Length;
        // PauseTyping toggles, so the first call freezes typing and the second resumes it.
        typer.PauseTyping();
        Run("wait 1");
        Assert.Equal(typed, Text(Tutorial + "/Text").Length);
        typer.PauseTyping();
        Run("wait 0.2");
        Assert.True(Text(Tutorial + "/Text").Length > typed);
        // The private _allAtOnce flag is set so each message appears whole. The loop then polls
        // for up to 500 × 0.02 s = 10 s until the second message shows the play zone.
        typeof(TextTyper).GetField("_allAtOnce", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(typer, true);
        for (int i = 0; i < 500 && !Shown(PlayZone); i++) Run("wait 0.02");
        Assert.Equal("Ta zone de jeu est limitée à la partie plus claire de l'écran.", Text(Tutorial + "/Text"));
        Run("wait 2");
        // DeadAngles appears between 2 and 3 s after the play-zone message.
        Assert.False(Shown(Angles));
        Run("wait 1");
        Assert.True(Shown(Angles));
    }
}
