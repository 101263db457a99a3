/*
 * Runs the level through Level.Play as typed input and checks the status lines it returns and the
 * lines the engine outputs. The constructor builds a fresh level and only then sends Engine.output
 * into heard, so each test counts sounds, appearances and scene loads by line prefix from its own
 * first frame onward. Dive and SwimThroughFish take the human into the water and the seal through
 * the fish, and most tests start from them or from a few frames of walking.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

// The jobs of ../shared/JOBS.md, played on the level that example/ builds.
public class JobTests
{
    List<string> heard = new();

    public JobTests()
    {
        Level.Start();
        // Redirected after Start, so the "scene test" line from the initial load is not in heard;
        // CaughtReloadsTheLevel therefore expects exactly one, from the reload.
        Engine.output = heard.Add;
    }

    static Transform Find(string name) => Level.Find(name).transform;
    /// <summary>
    /// Counts output lines by prefix; "sound whistle", for example, matches any line that starts
    /// with it.
    /// </summary>
    int Heard(string start) => heard.Count(line => line.StartsWith(start));

    /// <summary>
    /// Walks with l one frame at a time until the human object is made inactive; the loop does not
    /// end if that never happens.
    /// </summary>
    static void Dive()
    {
        while (Level.Find("human").activeSelf) Level.Play("1 l");
    }

    static void SwimThroughFish(int frames)
    {
        Dive();
        // Swim is pressed on a frame of its own first, so GetButtonDown is true only on that frame
        // and the later frames just hold the button.
        Level.Play("1 s");
        Level.Play(frames + " s");
    }

    [Fact]
    public void WalkMovesTheHumanTheWayItFacesAndTheCameraEasesAfterIt()
    {
        var camera = Level.Find("camera").GetComponent<Camera>();
        // The camera faces +x, so the view centre 20 ahead shares the camera's z; Gap is how far
        // the human is from the middle of the screen along z.
        float Gap() => Find("human").position.z - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 20)).z;
        Level.Play("1 r");
        Assert.Contains("2.00, -1.90) Idle walking", Level.Play("20 r"));
        Assert.True(Gap() < -0.5f);
        Level.Play("50");
        Assert.Equal(0, Gap(), 2);
    }

    [Fact]
    public void WhistleHoldsTheHumanUntilItEndsAndCleanUpRemovesItsSphereAfterItsSeconds()
    {
        Level.Play("1 s");
        Level.Play("20 r");
        Assert.NotNull(Level.Find("seduction sphere"));
        Assert.Contains("2.00, 0.00) Whistle", Level.Play("20 rs"));
        Assert.Null(Level.Find("seduction sphere"));
        Assert.Equal(1, Heard("sound whistle"));
        Assert.Contains("2.00, -1.00) Idle walking", Level.Play("20 r"));
    }

    [Theory]
    [InlineData("30 r", "150 l", 0)]
    [InlineData("70 r,40 l", "150 r", 180)]
    public void LureWalksTheGuardToWhereThePlayerWasFromEitherSide(string approach, string away, float facing)
    {
        foreach (var line in approach.Split(',')) Level.Play(line);
        Level.Play("1 s");
        float z = Find("human").position.z;
        Assert.EndsWith("Walk", Level.Play("50"));
        Level.Play(away);
        Assert.EndsWith($"facing {facing} Confused", Level.Play("50"));
        Assert.InRange(Find("enemy-human").position.z, z - 1.1f, z + 1.1f);
    }

    [Theory]
    [InlineData("70 r", "6.00) facing 180")]
    [InlineData("70 l", "-6.00) facing 0")]
    public void GuardJumpsToTheFarPostFacingThePlayer(string walk, string guard) => Assert.Contains(guard, Level.Play(walk));

    [Fact]
    public void CaughtReloadsTheLevel()
    {
        Level.Play("30 r");
        Level.Play("1 s");
        // After the catch the level is rebuilt: the human is back at z 0 with 0/42 and the guard
        // is back at its starting z of -12.
        Assert.Contains("2.00, 0.00) Idle, 0/42; guard (0.00, 2.00, -12.00)", Level.Play("150"));
        Assert.Equal(1, Heard("scene test"));
    }

    [Fact]
    public void DiveTurnsTheHumanIntoTheSeal10DeeperAndTheViewUnderwater()
    {
        var camera = Level.Find("camera");
        var effects = new Behaviour[] { camera.GetComponent<DepthOfField>(), camera.GetComponent<AudioReverbFilter>(), camera.GetComponent<AudioLowPassFilter>() };
        Level.Play("1");
        Assert.DoesNotContain(effects, effect => effect.enabled);
        Assert.Equal((false, CameraClearFlags.Skybox), (RenderSettings.fog, camera.GetComponent<Camera>().clearFlags));
        Dive();
        Assert.InRange(Find("seal").position.y, -10.2f, -10);
        Assert.Same(Find("seal"), camera.GetComponent<MyCamera>().target);
        // One dive gives one splash and one poof.
        Assert.Equal((1, 1), (Heard("sound splash"), Heard("poof appears")));
        Level.Play("50");
        Assert.All(effects, effect => Assert.True(effect.enabled));
        Assert.Equal((true, 25f, CameraClearFlags.Color), (RenderSettings.fog, RenderSettings.fogStartDistance, camera.GetComponent<Camera>().clearFlags));
    }

    [Fact]
    public void SwimPushesAlongTheNoseAndTiltsOnlyWhileSwimming()
    {
        Dive();
        var seal = Find("seal");
        Assert.Contains("Swim", Level.Play("10 ls"));
        Assert.Equal(340, seal.eulerAngles.z, 2);
        var body = seal.GetComponent<Rigidbody>();
        Assert.True(body.velocity.z < 0);
        Assert.Contains("Rest", Level.Play("10 l"));
        Assert.InRange(seal.eulerAngles.z, 341, 350);
        Assert.Equal((false, 0.4f), (body.useGravity, body.drag));
    }

    [Fact]
    public void LandTurnsTheSealAboveTheIceIntoTheHuman()
    {
        Dive();
        Level.Play("50");
        Level.Play("20 ls");
        Assert.Contains("human (0.00, 2.00, ", Level.Play("200 s"));
        var body = Find("seal").GetComponent<Rigidbody>();
        Assert.Equal((true, 0.1f), (body.useGravity, body.drag));
        Level.Play("200 l");
        // Three of each: the first dive, the landing on the ice, and the second dive made by
        // walking l.
        Assert.Equal((3, 3), (Heard("sound splash"), Heard("poof appears")));
    }

    [Fact]
    public void FishScoresAndIsRemovedAndAt42TheWinScreenPlaysAgainOrQuits()
    {
        SwimThroughFish(100);
        int caught = Heard("sound fishGet");
        Assert.Contains($", {caught}/42", Level.Play("1"));
        // Each caught fish is removed, so the fish left plus the fishGet sounds make 42.
        Assert.Equal(42 - caught, Engine.objects.Count(o => o.name == "fish"));
        Assert.EndsWith("scene win", Level.Play("300 s"));
        Assert.Contains("human (0.00, 2.00, 0.00)", Level.Play("playAgain"));
        SwimThroughFish(400);
        Level.Play("quitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MusicStartsAnotherSongWhenOneEnds()
    {
        Level.Play("1");
        var music = Level.Find("camera").GetComponent<AudioSource>();
        // Runs one frame more than the clip's length counted in frames, so a second song line is
        // output once the first ends.
        Level.Play((int)(music.clip.length / Time.deltaTime) + 1 + "");
        Assert.Equal(2, Heard("sound song"));
    }

    [Fact]
    public void PupsRestAtRandomPhasesAndCallWithin2Seconds()
    {
        Level.Play("1");
        var pups = Engine.objects.Where(o => o.name == "pup").Select(o => o.GetComponent<Animator>()).ToList();
        Assert.Equal(("Rest", "Rest"), (pups[0].state, pups[1].state));
        Assert.NotEqual(pups[0].normalizedTime, pups[1].normalizedTime);
        // line[^6..^2] takes the delay from a line ending "after 1.23 s"; it reads a single whole
        // digit, which is enough for the range 0 to 2.
        Assert.All(heard.Where(line => line.StartsWith("sound pup")), line => Assert.InRange(float.Parse(line[^6..^2]), 0, 2));
    }
}
