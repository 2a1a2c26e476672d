// Jobs 1 to 3: registering students, the main menu and the sound settings.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Sound ends with a slash, so Sound + "Master" gives "Canvas/SoundPanel/Master" with no
    /// separator added.
    /// </summary>
    const string Menu = "Canvas/MainMenu/MenuSelection", Warning = "Canvas/MainMenu/PlayersPanel/Warning", Sound = "Canvas/SoundPanel/";

    /// <summary>
    /// activeInHierarchy is false when the object or any of its parents is inactive, so this also
    /// reports a hidden panel's children as not shown.
    /// </summary>
    static bool Shown(string path) => Find(path).activeInHierarchy;
    static string Text(string path) => Find<Text>(path).text;
    /// <summary>
    /// Counts every row under Names, including the trailing empty one, so two registered students
    /// give 3.
    /// </summary>
    static int Rows => Find("Canvas/MainMenu/PlayersPanel/Scroll/Names").transform.childCount;

    [Fact]
    public void TypedNamesAreRegisteredNumberedAndOpenTheMenu()
    {
        // With no student registered yet the menu stays hidden.
        Assert.False(Shown(Menu));
        Register("Alice", "Bob");
        // The last row is the empty entry row, and its Index text is empty rather than numbered.
        Assert.Equal(new[] { "# 1", "# 2", "" }, Enumerable.Range(0, Rows).Select(i => Text($"{Row}[{i}]/Index")));
        Assert.True(Shown(Menu));
        // Typing nothing into the empty row registers no one, so no row is added.
        Run($"type {Row}[2]/Input ");
        Assert.Equal(3, Rows);
        // Renaming Alice to Alicia frees the name, so Alice is accepted again in the empty row and
        // a fourth row appears without a warning.
        Run($"type {Row}[0]/Input Alicia", $"type {Row}[2]/Input Alice");
        Assert.Equal(4, Rows);
        Assert.Equal("# 3", Text(Row + "[2]/Index"));
        Assert.False(Shown(Warning));
        // Each deletion moves the rows below up, so index 0 names the next student on every click.
        for (int i = 0; i < 3; i++) Run($"click {Row}[0]/Delete");
        Run("wait 0.02");
        // Only the empty row is left, and with no student the menu hides again.
        Assert.Equal(1, Rows);
        Assert.False(Shown(Menu));
    }

    [Fact]
    public void ATakenNameIsRefusedWithAWarningAndARenameGetsItsOldNameBack()
    {
        // The second Alice is refused, so the count stays at two names plus the empty row.
        Register("Alice", "Bob", "Alice");
        Assert.Equal(3, Rows);
        Assert.True(Shown(Warning));
        Assert.Equal("Le nom Alice est déjà pris. Veuillez en choisir un autre", Text(Warning));
        Run("wait 4");
        Assert.False(Shown(Warning));
        // Renaming Bob to a taken name puts "Bob" back in the field and shows the warning again.
        Run($"type {Row}[1]/Input Alice");
        Assert.Equal("Bob", Find<InputField>(Row + "[1]/Input").text);
        Assert.True(Shown(Warning));
        // The empty row still accepts a free name, and a successful entry hides the warning.
        Run($"type {Row}[2]/Input Carol");
        Assert.Equal(4, Rows);
        Assert.False(Shown(Warning));
    }

    [Fact]
    public void DeletingAStudentRenumbersTheRowsAndFreesTheName()
    {
        Register("Alice", "Bob", "Carol");
        // After Bob is removed, Carol moves up to index 1, so the second click lands on the empty
        // last row; the later count of 5 shows that row stays.
        Run($"click {Row}[1]/Delete", $"click {Row}[2]/Delete");
        Assert.Equal(new[] { "# 1", "# 2" }, new[] { 0, 1 }.Select(i => Text($"{Row}[{i}]/Index")));
        Assert.Equal("Carol", Find<InputField>(Row + "[1]/Input").text);
        // Renaming Carol to Carla frees "Carol" and the deletion freed "Bob", so both register
        // below, while "Alice" is refused. That leaves Alice, Carla, Carol, Bob and the empty row,
        // with Bob numbered "# 4".
        Run($"type {Row}[1]/Input Carla");
        Register("Carol", "Bob", "Alice");
        Assert.Equal(5, Rows);
        Assert.Equal("# 4", Text(Row + "[3]/Index"));
        Assert.True(Shown(Warning));
    }

    [Fact]
    public void MenuButtonsOpenTheirScreensAndPlayTheClick()
    {
        Register("Alice");
        var clicks = Find<AudioSource>("AudioManager/UISource").OneShots;
        // Cleared so the check near the end counts only the clips played by the clicks that
        // follow.
        clicks.Clear();
        Run($"click {Menu}/Situations");
        Assert.True(Shown("Canvas/SceneSelection") && !Shown("Canvas/MainMenu"));
        Run("click Canvas/SceneSelection/BackToMenu", $"click {Menu}/Views");
        Assert.True(Shown("Canvas/Views/View1") && !Shown("Canvas/MainMenu"));
        Run("click Canvas/Views/Next");
        Assert.Equal("View2", Find<GUIText>("Canvas/Views/Label").text);
        Assert.True(Shown("Canvas/Views/View2") && !Shown("Canvas/Views/View1"));
        // Next wraps around: from View2, two presses go to View3 and then back to View1.
        Run("click Canvas/Views/Next", "click Canvas/Views/Next");
        Assert.True(Shown("Canvas/Views/View1") && !Shown("Canvas/Views/View3"));
        Run("click Canvas/Views/Back", $"click {Menu}/Credits");
        Assert.True(Shown("Canvas/Credits") && !Shown("Canvas/MainMenu"));
        Run("click Canvas/Credits/Back", $"click {Menu}/Settings");
        // Settings opens the sound panel over the main menu, which stays shown, and a second click
        // closes it.
        Assert.True(Shown("Canvas/SoundPanel") && Shown("Canvas/MainMenu"));
        Run($"click {Menu}/Settings");
        Assert.False(Shown("Canvas/SoundPanel"));
        int quits = 0;
        var quit = Host.QuitAction;
        // The quit action is swapped for a counter and restored in finally, even if the click
        // throws.
        Host.QuitAction = () => quits++;
        try { Run($"click {Menu}/Quit"); }
        finally { Host.QuitAction = quit; }
        Assert.Equal(1, quits);
        Assert.Equal(Enumerable.Repeat("Normal", 7), clicks.Select(c => c.clip.name));
        Run($"click {Menu}/Situations", "click Canvas/SceneSelection/Scene3");
        Assert.True(Shown("Scene3") && Shown("Canvas/Overview") && !Shown("Canvas/SceneSelection"));
    }

    [Fact]
    public void SlidersSetTheVolumesAndTheKeypadRaisesAndLowersTheMaster()
    {
        Register("Alice");
        // Master drives AudioListener.volume, SFX the volume scale of UI one-shots (read from the
        // last one played), and Music the music source's volume.
        Run($"click {Menu}/Settings", $"slide {Sound}Master 0.5", $"slide {Sound}SFX 0.3", $"slide {Sound}Music 0.2");
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(0.3f, Find<AudioSource>("AudioManager/UISource").OneShots.Last().volumeScale);
        Assert.Equal(0.2f, Find<AudioSource>("AudioManager/Music").volume);
        var master = Find<Slider>(Sound + "Master");
        // Keypad2 lowers the master from 0.5 to 0 within 1.1 s, showing a Down particle that hides
        // afterwards.
        Run("key Keypad2");
        Assert.Equal("Down", Find<Image>(Sound + "Master/Particles/Particle").sprite.name);
        Run("wait 1.1");
        Assert.Equal(0, master.value);
        Assert.Equal(master.value, AudioListener.volume);
        Assert.False(Shown(Sound + "Master/Particles/Particle"));
        Run("key Keypad1");
        Assert.True(Shown(Sound + "Master/Particles/Particle"));
        Assert.Equal("Up", Find<Image>(Sound + "Master/Particles/Particle").sprite.name);
        Run("wait 1.1");
        // Keypad1 raises it from 0 to at least 0.95 in the same time, so a range is checked rather
        // than exactly 1.
        Assert.InRange(master.value, 0.95f, 1f);
        Run($"click {Sound}OK");
        Assert.False(Shown("Canvas/SoundPanel"));
        Assert.True(Shown("Canvas/MainMenu"));
    }

    [Fact]
    public void MasterIconAndColoursFollowTheValueBands()
    {
        Register("Alice");
        Run($"click {Menu}/Settings");
        // Each tuple gives a slider value, the expected icon sprite, and the red and green parts
        // that fill and icon share. Blue is always 0 and alpha 1, so full volume is pure green and
        // 0 is pure red with the Mute icon.
        foreach (var (value, sprite, colour) in new[] {
            ("1", "VolumeMax", "0.000, 1.000"), ("0.9", "Volume3", "0.200, 1.000"), ("0.5", "Volume2", "1.000, 1.000"),
            ("0.25", "Volume1", "1.000, 0.500"), ("0", "Mute", "1.000, 0.000") })
        {
            Run($"slide {Sound}Master {value}");
            Assert.Equal(sprite, Find<Image>(Sound + "Master/Icon").sprite.name);
            Assert.Equal($"RGBA({colour}, 0.000, 1.000)", Find<Image>(Sound + "Master/Fill").color.ToString());
            Assert.Equal($"RGBA({colour}, 0.000, 1.000)", Find<Image>(Sound + "Master/Icon").color.ToString());
        }
    }
}
