// The start: does the engine's part for the game's scripts. It builds the game scene in code, as
// the scripts expect it, then reads typed commands and runs frames of the engine stand-in.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TMPro.Examples;

public static class Program
{
    /// <summary>
    /// The scene that Run acts on. BuildScene must run before Run, because Run reads the buttons
    /// and the sound state through it.
    /// </summary>
    public static WorldController sWorld;

    public static void Main(string[] aArgs)
    {
        // "bench N" runs only the label benchmark and then exits. N goes through int.Parse, so a
        // non-number throws FormatException.
        if (aArgs.Length == 2 && aArgs[0] == "bench")
        {
            Console.WriteLine(Bench(int.Parse(aArgs[1])));
            return;
        }

        BuildScene();
        Console.WriteLine("commands: N (run N frames), tap, video, audio");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line.Trim()));
        }
    }

    /// <summary>
    /// Runs one typed command and returns the frame count with every active UI text.
    /// </summary>
    public static string Run(string aCommand)
    {
        // A tap or button command still runs this one frame, so its effect shows in the reply. A
        // number replaces the count, and "0" or a negative number runs no frame and only reports.
        var frames = 1;
        if (aCommand == "tap")
        {
            // The tap is only flagged here. TouchController sees it during the frame run below,
            // and RunFrame clears it at that frame's end, so one tap counts for exactly one frame.
            Engine.Tap();
        }
        else if (aCommand == "video" || aCommand == "audio")
        {
            // A button takes the click only while it is shown.
            if (aCommand == "video" && sWorld.mVideoButton.activeInHierarchy)
            {
                sWorld.OnClickVideoAd();
            }
            if (aCommand == "audio" && sWorld.mAudioButton.gameObject.activeInHierarchy)
            {
                sWorld.GetComponent<SaveManager>().ToggleAudio();
            }
        }
        else if (!int.TryParse(aCommand, out frames))
        {
            return "unknown command: " + aCommand;
        }

        for (var i = 0; i < frames; i++)
        {
            Engine.RunFrame();
        }
        // FindObjectsOfType returns only components on active objects, so a hidden message or
        // button label is left out of the reply.
        var texts = UnityEngine.Object.FindObjectsOfType<Text>().Select(aR => aR.gameObject.name + ": " + aR.text);
        var sound = sWorld.GetComponent<SaveManager>().IsAudioOn() ? "on" : "off";
        return "frame " + Time.frameCount + " | " + string.Join(" | ", texts) + " | sound " + sound;
    }

    /// <summary>
    /// The active state is set before the component is added, so a template made inactive gets no
    /// Awake or OnEnable. For Transform, which every GameObject already has, the existing one is
    /// returned rather than a second one added.
    /// </summary>
    private static T Add<T>(string aName, Transform aParent = null, float aY = 0f, bool aActive = true) where T : Component, new()
    {
        var go = new GameObject { name = aName };
        go.SetActive(aActive);
        go.transform.parent = aParent;
        go.transform.localPosition = new Vector3(0, aY, 0);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static WorldController BuildScene()
    {
        // The camera's view is orthographicSize x 2 high and portrait; the spawn point lies just
        // below it and the removal marker just above.
        var camera = Add<Camera>("Camera");
        camera.orthographicSize = 5f;
        // Half the view's width is 5 × 9/16 = 2.8125. PlayerController.IsOutScreen and
        // SnowballController use this bound, and the tests check it.
        camera.aspect = 9f / 16f;
        camera.gameObject.AddComponent<ParticleSystem>();
        var spawn = Add<Transform>("Spawn", camera.transform, -5.5f);
        Add<Transform>("RemoveTreePosition", camera.transform, 5.5f).gameObject.tag = "RemoveTreePosition";

        var topbar = Add<TopbarController>("Topbar");
        topbar.mProgress = Add<Image>("Progress", topbar.transform);
        topbar.mText = Add<Text>("bar", topbar.transform);
        var levelText = Add<Text>("level");
        var points = Add<PointsController>("points");
        // The points text sits on the controller's own object, so the reply lists it under the
        // name "points".
        points.mText = points.gameObject.AddComponent<Text>();
        var lvlComplete = Add<Text>("message");
        var tapToContinue = Add<Text>("tap");
        tapToContinue.text = "TAP TO CONTINUE";
        var lowPoints = Add<Text>("low points");
        var audioButton = Add<Button>("AudioButton");
        Add<Text>("audio button", audioButton.transform).text = "AUDIO";
        // This is a bare GameObject, not a Button. Run checks
        // sWorld.mVideoButton.activeInHierarchy on it directly.
        var videoButton = new GameObject { name = "VideoButton" };
        Add<Text>("video button", videoButton.transform).text = "CONTINUE BY VIDEO";

        // The player starts PLAYER_OFFSET above the camera, the same gap that
        // PlayerController.Update keeps every frame.
        var player = Add<PlayerController>("Player", null, Settings.PLAYER_OFFSET);
        player.gameObject.tag = "Player";
        player.mPointsController = points;
        // The finish starts inactive, so its Update does nothing until it is activated.
        var finish = Add<FinishController>("Finish", null, 0f, false);
        finish.mPlayerController = player;
        topbar.mPlayerController = player;
        topbar.mFinishController = finish;

        // Tree and snowball are inactive templates handed to TreeGenerator below. While they stay
        // inactive, their scripts neither start nor update.
        var tree = Add<TreeController>("Tree", null, 0f, false);
        tree.gameObject.AddComponent<Animator>();
        tree.gameObject.AddComponent<AudioSource>();
        tree.mHitPoint = tree.transform;
        tree.mTextPoints = Add<TextMesh>("TreePoints", tree.transform);
        tree.mTextPoints.gameObject.AddComponent<Animator>();
        var snowball = Add<SnowballController>("Snowball", null, 0f, false);

        // WorldController comes first, so its Start places the finish before TreeGenerator pre-fills.
        var world = Add<WorldController>("World");
        var generator = world.gameObject.AddComponent<TreeGenerator>();
        generator.mTreePrefab = tree.gameObject;
        generator.mSnowballPrefab = snowball.gameObject;
        generator.mSpawnPosition = spawn;
        generator.mFinish = finish.gameObject;
        world.gameObject.AddComponent<Levels>();
        world.gameObject.AddComponent<LevelStatus>().mPointsController = points;
        world.gameObject.AddComponent<SaveManager>();
        // PlayerController.Start subscribes to this TouchController, so it must be assigned before
        // the first frame.
        player.mTouchController = world.gameObject.AddComponent<TouchController>();
        // The ad unit ids are plain labels. InterstitialAd in this program prints its id when
        // shown, and a test looks for it in the console output.
        world.gameObject.AddComponent<InterstitialAdController>().mAdUnitId = "interstitial";
        world.gameObject.AddComponent<RewardBasedVideoAdController>().mAdUnitId = "rewarded-video";
        world.mPlayerController = player;
        world.mTopbarController = topbar;
        world.mLevelText = levelText;
        world.mPointsController = points;
        world.mLvlCompleteText = lvlComplete;
        world.mTapToContinue = tapToContinue;
        world.mLowPoints = lowPoints;
        world.mAudioButton = audioButton;
        world.mVideoButton = videoButton;
        finish.mWorldController = world;
        sWorld = world;
        return world;
    }

    /// <summary>
    /// One object with Benchmark03 and one frame; returns the labels that it spawned.
    /// </summary>
    public static string Bench(int aSpawnType)
    {
        var benchmark = Add<Benchmark03>("Benchmark");
        benchmark.SpawnType = aSpawnType;
        // Any non-zero spawn type takes the TextMesh path, which needs a font with a material. A
        // test shows that without one, the first frame throws NullReferenceException.
        if (aSpawnType != 0)
        {
            benchmark.TheFont = new Font { material = new Material() };
        }
        Engine.RunFrame();
        var labels = UnityEngine.Object.FindObjectsOfType<TextMeshPro>().Select(aR => aR.text).ToList();
        var legacy = UnityEngine.Object.FindObjectsOfType<TextMesh>().Select(aR => aR.text).ToList();
        return "TextMeshPro: " + labels.Count + " " + string.Join("", labels) + " | TextMesh: " + legacy.Count + " " + string.Join("", legacy);
    }
}
