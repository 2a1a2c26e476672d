// Scene loading, AnimatorManager, SkidTrail, SSLErrorHandler, Player and ColorCorrectionEffect.
using System.Linq;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

/// <summary>
/// Exercises scene loading, AnimatorManager, SkidTrail's delayed destruction, the certificate
/// callback, Player scoring and the colour correction effect. Most classes derive from GameTest and
/// drive the game through Run commands such as "call &lt;object&gt; &lt;method&gt; &lt;args&gt;",
/// "wait" and "drag", then check scenes, objects or the shared Log. SSLErrorHandlerTests needs no
/// engine world and calls the callback directly.
/// </summary>
public class LevelManagerTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so a second scene named "Other" holding a
    /// LevelManager is registered before every test.
    /// </summary>
    public LevelManagerTests() => Host.RegisterScene("Other", () => new GameObject("LevelManager", typeof(LevelManager)));

    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void LoadsByIndexNameNextAndMenuAndQuits()
    {
        // LoadLevel 1 ends in "Other", and NextLevel from the menu also reaches it, so the menu
        // precedes "Other" in the scene order.
        Run("call LevelManager LevelManager.LoadLevel 1");
        Assert.Equal("Other", Scene);
        Run("call LevelManager LevelManager.LoadMenu");
        Assert.Equal("MenuBasique", Scene);
        Run("call LevelManager LevelManager.NextLevel");
        Assert.Equal("Other", Scene);
        Run("call LevelManager LevelManager.LoadScene MenuBasique");
        Assert.Equal("MenuBasique", Scene);
        bool quit = false;
        var saved = Host.QuitAction;
        // Quit would otherwise run the real quit action, so it is swapped for a flag and restored
        // in finally even if Run throws.
        Host.QuitAction = () => quit = true;
        try { Run("call LevelManager LevelManager.Quit"); }
        finally { Host.QuitAction = saved; }
        Assert.True(quit);
    }

    [Fact]
    public void RefusesTheNextOfTheLastSceneAndAnUnknownName()
    {
        // An unknown scene name is expected to be logged as an error rather than thrown.
        Run("call LevelManager LevelManager.LoadScene Nowhere");
        Assert.Contains("Error: There is no scene named Nowhere", Log);
        // "Other" is the last scene, so NextLevel from it logs an error and the scene stays
        // unchanged.
        Run("call LevelManager LevelManager.LoadLevel 1", "call LevelManager LevelManager.NextLevel");
        Assert.Contains("Error: Error in LevelManager.NextLevel", Log);
        Assert.Equal("Other", Scene);
    }

    [Fact]
    public void ReloadKeepsTheStudentsAndTheFirstSingletons()
    {
        Register("Alice");
        var players = PlayersManager.Instance;
        var animators = AnimatorManager.Instance;
        // "wait 0.1" lets the reload complete before checking that the same singletons survive,
        // that each still has exactly one root object, and that row 0 still holds the registered
        // name.
        Run("call LevelManager LevelManager.Reload", "wait 0.1");
        Assert.Same(players, PlayersManager.Instance);
        Assert.Same(animators, AnimatorManager.Instance);
        var roots = SceneManager.GetActiveScene().GetRootGameObjects();
        Assert.Single(roots, root => root.name == "PlayersManager");
        Assert.Single(roots, root => root.name == "AnimatorManager");
        Assert.Equal("Alice", Find<InputField>(Row + "[0]/Input").text);
    }
}

public class AnimatorManagerTests : GameTest
{
    /// <summary>
    /// Reads the current state of the named animator, found as a child of AnimatorManager.
    /// </summary>
    static string State(string animator) => Find<Animator>("AnimatorManager/" + animator).CurrentState;

    [Fact]
    public void PlaysTheIntroFadesAndSpeedEffect()
    {
        Run("call AnimatorManager AnimatorManager.StartIntroAnim", "call AnimatorManager AnimatorManager.FadeToBlack",
            "call AnimatorManager AnimatorManager.CanvasFadeOut", "call AnimatorManager AnimatorManager.SpeedEffect");
        Assert.Equal("CameratoTuto", State("CameraAnim"));
        Assert.Equal("FadeBlack", State("FadeBlackAnim"));
        Assert.Equal("fadeOut", State("MainCanvasAnim"));
        Assert.Equal("speedOn", State("SpeedEffectAnim"));
        Run("call AnimatorManager AnimatorManager.SpeedEffectOff");
        Assert.Equal("SpeedOff", State("SpeedEffectAnim"));
    }
}

public class SkidTrailTests : GameTest
{
    [Fact]
    public void IsDestroyedPersistTimeAfterItsParentIsDetached()
    {
        // The trail sits two levels under "Car", so detaching "Skid" later cuts it off from the
        // car.
        var parent = new GameObject("Skid");
        parent.transform.SetParent(new GameObject("Car").transform);
        var trail = new GameObject("Trail", typeof(SkidTrail));
        trail.transform.SetParent(parent.transform);
        // The private persist time is set to 1 second through reflection.
        typeof(SkidTrail).GetField("m_PersistTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(trail.GetComponent<SkidTrail>(), 1f);
        Host.Run(0.5f);
        parent.transform.SetParent(null);
        // Detached at 0.5 s, the trail still exists 0.9 s later and is gone at 1.1 s, so the
        // second it persists counts from the detachment, not from creation.
        Host.Run(0.9f);
        Assert.False(trail == null);
        Host.Run(0.2f);
        // The overloaded == makes the destroyed trail compare equal to null.
        Assert.True(trail == null);
    }
}

public class SSLErrorHandlerTests
{
    static readonly X509ChainStatusFlags[] Partial = { X509ChainStatusFlags.PartialChain, X509ChainStatusFlags.RevocationStatusUnknown, X509ChainStatusFlags.OfflineRevocation };

    static bool Accepts(SslPolicyErrors errors, params X509ChainStatusFlags[] statuses)
    {
        var chain = new X509Chain();
        // Writing the runtime's private field injects chain statuses without building a real
        // certificate chain; this depends on that field's name in the .NET implementation.
        typeof(X509Chain).GetField("_lazyChainStatus", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(chain, statuses.Select(status => new X509ChainStatus { Status = status }).ToArray());
        return SSLErrorHandler.RemoteCertificateValidationCallback(null, null, chain, errors);
    }

    [Fact]
    public void AcceptsOnlyACertificateWithoutPolicyErrors()
    {
        // Only SslPolicyErrors.None is accepted; chain errors are refused whatever the statuses,
        // in any order, with an untrusted root added, or together with a name mismatch.
        Assert.True(Accepts(SslPolicyErrors.None));
        Assert.False(Accepts(SslPolicyErrors.RemoteCertificateChainErrors, Partial.Reverse().ToArray()));
        Assert.False(Accepts(SslPolicyErrors.RemoteCertificateChainErrors, Partial.Append(X509ChainStatusFlags.UntrustedRoot).ToArray()));
        Assert.False(Accepts(SslPolicyErrors.RemoteCertificateChainErrors, Partial[0], Partial[1], X509ChainStatusFlags.UntrustedRoot));
        Assert.False(Accepts(SslPolicyErrors.RemoteCertificateChainErrors | SslPolicyErrors.RemoteCertificateNameMismatch, Partial));
    }
}

public class PlayerTests : GameTest
{
    [Fact]
    public void ScoresTheSamuraiPlusTheDummyAndResets()
    {
        Run("call GameManager GameManager.LoadSituation Scene1");
        // The Player is built directly from a fresh Samurai and Dummy, which are dragged by the
        // names "S" and "D" below.
        var player = new Player { Samurai = new GameObject("S", typeof(Samurai)).GetComponent<Samurai>(), Dummy = new GameObject("D", typeof(Dummy)).GetComponent<Dummy>() };
        player.Samurai.EnableDrag(true);
        player.Dummy.EnableDrag(true);
        // Dragging both by (-5, 0) gives a score of 1, and a further drag of the Samurai by (10,
        // -6) raises it to 2.
        Run("drag S -5 0", "drag D -5 0");
        Assert.Equal(1, player.GetScore());
        Run("drag S 10 -6");
        Assert.Equal(2, player.GetScore());
        player.Reset();
        // Reset must clear both the stored Score and what GetScore computes.
        Assert.Equal(0, player.Score);
        Assert.Equal(0, player.GetScore());
    }
}

public class ColorCorrectionEffectTests : GameTest
{
    [Fact]
    public void BindsTheCurrentRampToItsMaterial()
    {
        var effect = Find<ColorCorrectionEffect>("MenuCamera");
        // OnRenderImage is private, so it is invoked through reflection, and the material is read
        // from the private property on ImageEffectBase.
        var render = typeof(ColorCorrectionEffect).GetMethod("OnRenderImage", BindingFlags.NonPublic | BindingFlags.Instance);
        var material = (Material)typeof(ImageEffectBase).GetProperty("material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(effect);
        render.Invoke(effect, new object[] { new RenderTexture(), new RenderTexture() });
        Assert.Same(effect.textureRamp, material.GetTexture("_RampTex"));
        Assert.Same(effect.shader, material.shader);
        // After the ramp is replaced, one more render must bind the new texture, so the ramp is
        // bound again at each render rather than only once.
        effect.textureRamp = new Texture();
        render.Invoke(effect, new object[] { new RenderTexture(), new RenderTexture() });
        Assert.Same(effect.textureRamp, material.GetTexture("_RampTex"));
    }
}
