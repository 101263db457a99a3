// The host's part: builds the scenes in code, in place of scene files, and plays typed input on them.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Level
{
    public static void Start()
    {
        // Scenes are listed in build order: index 0 is the test level that Test builds and index 1
        // the win screen that Win builds.
        SceneManager.scenes = new() { ("test", Test), ("win", Win) };
        // Only the quit flag and the clock are reset here. The old objects, routines and started
        // behaviours are cleared only when the first Step below carries out the load, because
        // LoadScene just records the index.
        Engine.quit = false;
        Time.time = 0;
        SceneManager.LoadScene(0);
        // One frame is needed before the scene exists at all: Step builds it after its behaviours
        // have run, so the scene's Start methods run on the next frame.
        Play("1");
    }

    /// <summary>
    /// Returns the first object in the scene with that name, or null. Inactive objects, such as the
    /// seal before a dive, are still found, but removed objects and prefabs are not.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

    /// <summary>
    /// Plays one input line of the form "frames keys". For example, "20 rs" runs 20 frames holding
    /// right and swim, then returns a status line. A first word that is not a number names a public
    /// WinScreenEvents method, which is called before one frame runs.
    /// </summary>
    public static string Play(string line)
    {
        // The appended space makes words[1] exist even for a bare count: "50" splits to ["50",
        // ""], so keys is empty and no key is held.
        var words = (line + " ").Split(' ');
        string keys = words[1];
        if (!int.TryParse(words[0], out int frames))
        {
            typeof(WinScreenEvents).GetMethod(words[0]).Invoke(Find("win screen").GetComponent<WinScreenEvents>(), null);
            frames = 1;
        }
        // Holding both r and l gives 0, the same as holding neither.
        Input.horizontal = (keys.Contains('r') ? 1 : 0) - (keys.Contains('l') ? 1 : 0);
        Input.swim = keys.Contains('s');
        // Stops early once something sets Engine.quit, so no frames run after Application.Quit.
        for (int i = 0; i < frames && !Engine.quit; i++) Engine.Step();

        var camera = Find("camera");
        // No camera means a scene without the level, such as the win screen, so only the clock and
        // the scene name are reported.
        if (camera == null) return $"{Time.time:0.00} s: scene {SceneManager.GetActiveScene().name}";
        // The camera's target is the human or the seal, whichever it follows at the moment.
        var player = camera.GetComponent<MyCamera>().target.GetComponent<Animator>();
        var guard = Find("enemy-human").transform;
        // "walking" is added only when that bool has been set and is true; "underwater" follows
        // the global fog flag.
        return $"{Time.time:0.00} s: {player.name} {player.transform.position} {player.state}{(player.bools.TryGetValue("walking", out bool walking) && walking ? " walking" : "")}, "
            + $"{camera.GetComponent<GameValuesManager>().scoreText.text}{(RenderSettings.fog ? ", underwater" : "")}; guard {guard.position} facing {guard.eulerAngles.y:0} {guard.GetComponent<Animator>().state}";
    }

    static GameObject Make(string name, float y = 0, float z = 0, bool inScene = true)
    {
        // With inScene false the object stays out of Engine.objects, so it acts as a prefab that
        // only Instantiate copies bring into play.
        var made = new GameObject(name, inScene);
        made.transform.position = new Vector3(0, y, z);
        return made;
    }

    static void Box(GameObject owner, float height, float length, bool isTrigger = false)
    {
        // Each Box adds a new Collider. Its x size is always 1 because the level is laid out along
        // y and z only.
        var box = owner.AddComponent<Collider>();
        box.size = new Vector3(1, height, length);
        box.isTrigger = isTrigger;
    }

    static AudioClip Clip(string name, float length = 1) => new() { name = name, length = length };

    // The ice runs from z -30 to 30 with its top at y 1 above the water; r walks towards -z.
    static void Test()
    {
        var water = Make("water").transform;
        Box(Make("ice"), 2, 60);
        var splash = Clip("splash");

        var camera = Make("camera", 2);
        // The camera sits at x -20 and, turned 90 degrees about y, looks along +x across the
        // level, so the human's z becomes the screen's horizontal axis.
        camera.transform.position.x = -20;
        camera.transform.rotation = Quaternion.Euler(0, 90, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<DepthOfField>();
        camera.AddComponent<AudioReverbFilter>();
        camera.AddComponent<AudioLowPassFilter>();
        camera.AddComponent<AudioSource>();
        var view = camera.AddComponent<MyCamera>();
        view.distance = 20;
        var gvm = camera.AddComponent<GameValuesManager>();
        gvm.scoreText = Make("score").AddComponent<Text>();
        gvm.waterPlane = water;
        gvm.songs = new[] { Clip("song-1", 60), Clip("song-2", 75), Clip("song-3", 90) };
        gvm.fishGet = Clip("fishGet");
        gvm.transformPoof = Make("poof", inScene: false);
        gvm.transformPoof.AddComponent<AutoDestroy>().seconds = 1;

        var human = Make("human", 2);
        human.tag = "Character Colliders";
        Box(human, 2, 1);
        human.AddComponent<Rigidbody>();
        // Whistle is given a length of 1 s, so after that the Animator reports Idle again; states
        // without a length last until another one is played.
        human.AddComponent<Animator>().lengths["Whistle"] = 1;
        // The sphere is a prefab: a 20 by 20 trigger box with AutoDestroy seconds set to 0.5.
        var sphere = Make("seduction sphere", inScene: false);
        Box(sphere, 20, 20, true);
        sphere.AddComponent<SeductionSphere>();
        sphere.AddComponent<AutoDestroy>().seconds = 0.5f;
        var charHuman = human.AddComponent<CharHuman>();
        charHuman.gvm = gvm;
        charHuman.waterPlane = water;
        charHuman.splashAudio = splash;
        charHuman.whistle = Clip("whistle");
        charHuman.seductionSphere = sphere;
        charHuman.speed = 0.1f;
        view.target = human.transform;
        gvm.charHuman = human;

        var seal = Make("seal");
        seal.tag = "Character Colliders";
        seal.transform.rotation = Quaternion.Euler(0, 270, 0);
        Box(seal, 1, 2);
        seal.AddComponent<Rigidbody>();
        seal.AddComponent<Animator>().idle = "Rest";
        var charSeal = seal.AddComponent<CharSeal>();
        charSeal.waterPlane = water;
        charSeal.rotateSpeed = 2;
        charSeal.swimSpeed = 4;
        charSeal.gvm = gvm;
        charSeal.splashAudio = splash;
        // The seal starts inactive, so it gets no messages and no physics until something
        // activates it.
        seal.SetActive(false);
        gvm.charSeal = seal;

        // The guard starts at z -12; its posts are at z -6 and z 6.
        var guard = Make("enemy-human", 2, -12);
        Box(guard, 2, 2, true);
        guard.AddComponent<Animator>();
        guard.AddComponent<GrabZone>();
        var enemy = guard.AddComponent<Enemy>();
        enemy.gvm = gvm;
        enemy.guardPostLeft = Make("post left", 2, -6).transform;
        enemy.guardPostRight = Make("post right", 2, 6).transform;

        // Places 42 fish at y -10, under the ice, one per unit from z 31 down to z -10 (31 - 41).
        for (int i = 0; i < 42; i++)
        {
            var fish = Make("fish", -10, 31 - i);
            Box(fish, 1, 1, true);
            fish.AddComponent<Fish>().gvm = gvm;
        }
        for (int i = 0; i < 2; i++)
        {
            // Places two pups at z 20 and z 22; they have no collider, and y 1.5 is half a unit
            // above the ice top at 1.
            var pup = Make("pup", 1.5f, 20 + 2 * i);
            pup.AddComponent<Animator>();
            pup.AddComponent<AudioSource>().clip = Clip("pup call");
            pup.AddComponent<Pup>();
        }
    }

    static void Win() => Make("win screen").AddComponent<WinScreenEvents>();
}
