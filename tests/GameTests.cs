/*
 * Drives the game's scripts through Program.Run and Engine, then checks UI texts, positions, the
 * save manager, and private TreeGenerator pools read by reflection. Most tests begin with Run("1")
 * so that every Start has set up the level before anything changes. Helpers place a single tree or
 * ride out of view. Several expected numbers are hard-coded from Settings and the scene's 5 × 9/16
 * camera, so changing either means updating them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro.Examples;
using UnityEngine;
using Xunit;

// The engine stand-in's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an emptied scene and PlayerPrefs, with the scene that the example start
/// builds, and drives it with the start's own commands.
/// </summary>
public class GameTests
{
    private readonly WorldController mWorld;
    private readonly PlayerController mPlayer;
    private readonly TreeGenerator mGenerator;
    private readonly SaveManager mSaveManager;

    public GameTests()
    {
        // Clear drops the previous test's scene and cached PlayerPrefs. DeleteAll then writes an
        // empty PlayerPrefs file, so each test starts at level 1 with sound on.
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        mWorld = Program.BuildScene();
        mPlayer = mWorld.mPlayerController;
        mGenerator = mWorld.GetComponent<TreeGenerator>();
        mSaveManager = mWorld.GetComponent<SaveManager>();
    }

    private static void Run(string aCommand) => Program.Run(aCommand);

    private T Field<T>(string aName) => (T) typeof(TreeGenerator).GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mGenerator);

    private List<GameObject> ActiveTrees => Field<List<GameObject>>("mTreePool").Where(aR => aR.activeSelf).ToList();

    /// <summary>
    /// Null stands for a hidden text, so one assertion checks both visibility and content. Only the
    /// text's own active flag is read.
    /// </summary>
    private string Text(UnityEngine.UI.Text aText) => aText.gameObject.activeSelf ? aText.text : null;

    // Hides every tree and puts one of scale 1 at this offset from the player.
    private TreeController Place(float aX, float aY)
    {
        // Only pool entry 0 is reused, after hiding all entries, so exactly one tree is near the
        // player.
        ActiveTrees.ForEach(aR => aR.SetActive(false));
        var tree = Field<List<GameObject>>("mTreePool")[0];
        tree.transform.position = mPlayer.GetPosition() + new Vector3(aX, aY, 0);
        tree.transform.localScale = Vector3.one;
        tree.SetActive(true);
        return tree.GetComponent<TreeController>();
    }

    // With these points, one tap sends the player right until it leaves the view; returns where it stopped.
    private Vector3 RideOutOfView(int aPoints)
    {
        // The first frame runs every Start, so the points are added after the level has been set
        // up.
        Run("1");
        mWorld.mPointsController.AddPoints(aPoints);
        // The tap frame turns the heading right. The 40 frames after it move one step right each,
        // carrying the player beyond 2.8125 from the camera's x.
        Run("tap");
        Run("40");
        return mPlayer.GetPosition();
    }

    [Fact]
    public void StartPreparesTheSavedLevel()
    {
        mSaveManager.SetLevel(3);
        Run("1");
        // Level 3 has Distance 30 + 2 × 3 = 36, so the finish lies 36 below the player's starting
        // height. It also has NumofSnowBall 3 / 2 = 1 by integer division.
        Assert.Equal(Settings.PLAYER_OFFSET - 36f, mGenerator.mFinish.transform.position.y);
        // One drawn position, still pending or already released.
        Assert.Equal(1, Field<List<float>>("mSnowballPositions").Count + Field<List<GameObject>>("mSnowballPool").Count(aR => aR.activeSelf));
        Assert.Equal("0 %", Text(mWorld.mTopbarController.mText));
        Assert.Equal("3", Text(mWorld.mLevelText));
        // 60 is MinPoints for level 3, 2 × MIN_POINT × 3. It is shown because level 3 requires
        // points.
        Assert.Equal("0 / 60", Text(mWorld.mPointsController.mText));
        Assert.Null(Text(mWorld.mLvlCompleteText) ?? Text(mWorld.mTapToContinue) ?? Text(mWorld.mLowPoints));
        Assert.False(mWorld.mVideoButton.activeSelf);
        Assert.True(mWorld.mAudioButton.gameObject.activeSelf);
    }

    [Fact]
    public void PlayerRidesDownWithTheCameraAndTapsTurnIt()
    {
        Run("1");
        var start = mPlayer.GetPosition();
        var step = Settings.DOWN_SPEED * Time.deltaTime;
        Run("tap");
        Run("10");
        // Behaviours update in the order they were added, and the player comes before
        // TouchController. So in a tap frame the player still moves on its old heading and only
        // then turns. Here the tap frame moves straight down, then 10 frames move right: 10 steps.
        Assert.Equal(start.x + 10 * step, mPlayer.GetPosition().x, 3);
        Run("tap");
        Run("10");
        // The second tap frame still moves right, then 10 frames move left: 10 + 1 − 10 = 1 step.
        // Downward movement counts all 22 frames: 1 + 10 + 1 + 10.
        Assert.Equal(start.x + step, mPlayer.GetPosition().x, 3);
        Assert.Equal(start.y - 22 * step, mPlayer.GetPosition().y, 3);
        Assert.Equal(mPlayer.GetPosition().y - Settings.PLAYER_OFFSET, Camera.main.transform.position.y, 3);

        mGenerator.SetFinishPositionY(2f);
        // Prepared is called again so the bar measures from here to the moved finish. The 30
        // frames then reach it.
        mWorld.mTopbarController.Prepared();
        Run("30");
        Assert.Equal("100 %", Text(mWorld.mTopbarController.mText));
    }

    [Fact]
    public void TreesFillTheBandAboveTheSpawnPointAndKeepComing()
    {
        Run("1");
        Assert.Equal(30, Field<List<GameObject>>("mTreePool").Count);
        Assert.Equal(10, Field<List<GameObject>>("mSnowballPool").Count);
        UnityEngine.Random.seed = 1;
        mGenerator.PrepareTreeOnStart();
        var spawnY = mGenerator.mSpawnPosition.position.y;
        Assert.NotEmpty(ActiveTrees);
        Assert.All(ActiveTrees, aR => Assert.InRange(aR.transform.position.y, spawnY, spawnY + 2.5f));

        ActiveTrees.ForEach(aR => aR.SetActive(false));
        Run("60");
        Assert.NotEmpty(ActiveTrees);
        // ±2.8125 is the half-width of the view, 5 × 9/16, around the camera at x 0.
        Assert.All(ActiveTrees, aR => Assert.InRange(aR.transform.position.x, -2.8125f, 2.8125f));

        // The finish one unit below the spawn point: nothing spawns within 5 units above it.
        mGenerator.SetFinishPositionY(Settings.PLAYER_OFFSET + 5.5f + 1f);
        ActiveTrees.ForEach(aR => aR.SetActive(false));
        Run("30");
        Assert.Empty(ActiveTrees);

        var tree = Place(0f, 0f);
        // A tree at the removal marker, 5.5 above the camera, is hidden by the next frame.
        tree.transform.position = GameObject.FindGameObjectWithTag("RemoveTreePosition").transform.position;
        Run("1");
        Assert.Empty(ActiveTrees);
    }

    [Fact]
    public void NearPassScoresOnceWithTextAndSound()
    {
        Run("1");
        // The tree is 0.5 to the right and 1 below. The player rides straight down past it at 0.5
        // and scores once.
        var tree = Place(0.5f, -1f);
        Run("30");
        var points = mWorld.mPointsController.GetPoints();
        Assert.Equal(24, points);
        Assert.Equal("24", Text(mWorld.mPointsController.mText));
        Assert.Equal("24", tree.mTextPoints.text);
        Assert.True(tree.mTextPoints.gameObject.activeSelf);
        Assert.True(tree.GetComponent<AudioSource>().isPlaying);
        Run("30");
        Assert.Equal(points, mWorld.mPointsController.GetPoints());
    }

    [Fact]
    public void HittingATreeOrASnowballIsAGameOver()
    {
        Run("1");
        Place(0f, -0.5f);
        Run("10");
        Assert.NotNull(Text(mWorld.mTapToContinue));

        Run("tap");
        // The tap restarts the run, and the next frame hides the prompt. A snowball is then set on
        // the player's position, and it hits within two frames.
        Run("1");
        Assert.Null(Text(mWorld.mTapToContinue));
        var snowball = Field<List<GameObject>>("mSnowballPool")[0];
        snowball.GetComponent<SnowballController>().Prepare(true, Camera.main);
        snowball.SetActive(true);
        snowball.transform.position = mPlayer.GetPosition();
        Run("2");
        Assert.NotNull(Text(mWorld.mTapToContinue));
    }

    [Fact]
    public void SnowballRollsAcrossFromItsDrawnPosition()
    {
        Run("1");
        // One position, at a finish one unit below the spawn point; then the finish moves away.
        mGenerator.SetFinishPositionY(Settings.PLAYER_OFFSET + 5.5f + 1f);
        mGenerator.SetSnowballPositions(1, 0f);
        var drawn = Field<List<float>>("mSnowballPositions")[0];
        mGenerator.SetFinishPositionY(40f);

        GameObject ball = null;
        for (var i = 0; i < 20 && ball == null; i++)
        {
            // The loop runs until the generator releases the ball. The assertion below shows this
            // happened once the moving spawn point had just passed the drawn height, within 0.1.
            Run("1");
            ball = Field<List<GameObject>>("mSnowballPool").FirstOrDefault(aR => aR.activeSelf);
        }
        var camera = Camera.main.transform.position;
        Assert.InRange(drawn - mGenerator.mSpawnPosition.position.y, 0f, 0.1f);
        Assert.Equal(camera.y + Settings.SNOWBALL_OFFSET_Y, ball.transform.position.y, 3);
        // The ball starts at one edge of the view, 2.8125 from the camera's x, and 120 frames
        // carry it past the other edge.
        Assert.Equal(2.8125f, Math.Abs(ball.transform.position.x - camera.x), 3);
        Run("120");
        Assert.False(ball.activeSelf);
    }

    [Fact]
    public void LeavingTheViewIsAGameOverAndATapRestarts()
    {
        var output = new StringWriter();
        // InterstitialAd in this program writes to the console when shown, so the output is
        // captured to check that the ad appeared.
        Console.SetOut(output);
        var stopped = RideOutOfView(10);
        Run("5");
        Assert.Equal(stopped, mPlayer.GetPosition());
        Assert.NotNull(Text(mWorld.mTapToContinue));
        Assert.True(mWorld.mVideoButton.activeSelf && mWorld.mAudioButton.gameObject.activeSelf);
        Assert.Contains("interstitial", output.ToString());

        Run("tap");
        // The tap restarts the run: points go back to zero, and the player is re-centred on the
        // camera's x and rides down again.
        Run("5");
        Assert.Null(Text(mWorld.mTapToContinue));
        Assert.Equal("0", Text(mWorld.mPointsController.mText));
        Assert.Equal(Camera.main.transform.position.x, mPlayer.GetPosition().x);
        Assert.True(mPlayer.GetPosition().y < stopped.y);
    }

    [Fact]
    public void FinishLineCompletesOrFailsTheLevel()
    {
        Run("1");
        mGenerator.SetFinishPositionY(2f);
        // Level 1 needs no points, so reaching the finish completes it and the saved level becomes
        // 2.
        Run("30");
        Assert.Equal("LEVEL COMPLETE", Text(mWorld.mLvlCompleteText));
        Assert.True(Camera.main.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(2, mSaveManager.GetLevel());

        Run("tap");
        Assert.Equal("2", Text(mWorld.mLevelText));
        Assert.Null(Text(mWorld.mLvlCompleteText));
        mGenerator.SetFinishPositionY(2f);
        // Level 2 needs 2 × MIN_POINT × 2 = 40 points. With none scored, the run fails, the saved
        // level stays 2 and no video is offered.
        Run("30");
        Assert.Equal("GAME OVER", Text(mWorld.mLvlCompleteText));
        Assert.Equal("0 / 40", Text(mWorld.mLowPoints));
        Assert.False(mWorld.mVideoButton.activeSelf);
        Assert.Equal(2, mSaveManager.GetLevel());
    }

    [Fact]
    public void RewardedVideoContinuesTheRunWithItsPoints()
    {
        var stopped = RideOutOfView(30);
        // RewardBasedVideoAd in this program loads and rewards at once, so the run continues
        // within this same command and keeps its 30 points.
        Run("video");
        Assert.Null(Text(mWorld.mTapToContinue));
        Assert.False(mWorld.mVideoButton.activeSelf);
        Assert.Equal("30", Text(mWorld.mPointsController.mText));
        Assert.True(mPlayer.GetPosition().y < stopped.y);
    }

    [Fact]
    public void AudioButtonTogglesSoundUntilTheFirstTapHidesIt()
    {
        Run("1");
        Run("audio");
        Assert.False(mSaveManager.IsAudioOn());
        Run("tap");
        Assert.False(mWorld.mAudioButton.gameObject.activeSelf);
        // Once the first tap has hidden the button, Run ignores the audio command, so the sound
        // stays off.
        Run("audio");
        Assert.False(mSaveManager.IsAudioOn());
    }

    [Fact]
    public void LevelAndSoundOutliveARestart()
    {
        Assert.Equal(1, mSaveManager.GetLevel());
        Assert.True(mSaveManager.IsAudioOn());
        mSaveManager.ToggleAudio();
        mSaveManager.Nextlevel();

        // Clear drops the scene and the cached PlayerPrefs but not the file. The rebuilt scene
        // therefore reads level 2 and sound off from the file.
        Engine.Clear();
        var world = Program.BuildScene();
        Run("1");
        Assert.Equal("2", Text(world.mLevelText));
        Assert.False(world.GetComponent<SaveManager>().IsAudioOn());
    }

    [Fact]
    public void BenchmarkSpawnsTwelveLabelsOfEitherKind()
    {
        Engine.Clear();
        Assert.Equal("TextMeshPro: 12 @@@@@@@@@@@@ | TextMesh: 0 ", Program.Bench(0));
        Engine.Clear();
        Assert.Equal("TextMeshPro: 0  | TextMesh: 12 @@@@@@@@@@@@", Program.Bench(1));
    }

    [Fact]
    public void CountPointsRunsFromMaxAtTheHitRadiusToMinAtTheCountLimit()
    {
        Assert.Equal(Settings.MAX_POINT, mPlayer.CountPoints(Settings.TREE_HIT_DISTANCE));
        Assert.Equal(Settings.MIN_POINT, mPlayer.CountPoints(Settings.TREE_MAX_COUNT_DISTANCE));
        Assert.Equal(Settings.MAX_POINT + Settings.MIN_POINT, mWorld.mPointsController.GetPoints());
    }

    [Fact]
    public void CheckDistanceScoresTheClosestReadingAndReportsAHit()
    {
        Run("1");
        // The tree is 3 to the side, so the frame itself adds no points. The distances are then
        // fed in by hand.
        var tree = Place(3f, 0f);
        Run("1");
        var at = tree.GetPosition();
        tree.CheckDistance(at + new Vector3(0.6f, 0, 0));
        tree.CheckDistance(at + new Vector3(0.5f, 0, 0));
        Assert.Equal(0, mWorld.mPointsController.GetPoints());
        // Readings falling to 0.5 score nothing. The first larger reading, 0.7, scores the closest
        // one, 0.5, which gives 25. A reading of 0.1 is a hit and returns -1.
        tree.CheckDistance(at + new Vector3(0.7f, 0, 0));
        Assert.Equal(25, mWorld.mPointsController.GetPoints());
        Assert.Equal(-1f, tree.CheckDistance(at + new Vector3(0.1f, 0, 0)));
    }

    [Fact]
    public void SavedLevelStopsAtMaxAndSoundTogglesBack()
    {
        mSaveManager.SetLevel(Settings.MAX_LVL);
        mSaveManager.Nextlevel();
        Assert.Equal(Settings.MAX_LVL, mSaveManager.GetLevel());
        mSaveManager.ToggleAudio();
        mSaveManager.ToggleAudio();
        Assert.True(mSaveManager.IsAudioOn());
    }

    [Fact]
    public void TopbarShowsTheShareOfTheWayDone()
    {
        Run("1");
        mPlayer.SetEnable(false);
        var finish = mGenerator.mFinish.transform;
        finish.position = mPlayer.GetPosition() - new Vector3(0, 20, 0);
        mWorld.mTopbarController.Prepared();
        // Prepared measures from the player at 20 above the finish. Moved to 5 above, the player
        // has covered 15 of 20, giving 0.75 and "75 %".
        mPlayer.transform.position = finish.position + new Vector3(0, 5, 0);
        Run("1");
        Assert.Equal(0.75f, mWorld.mTopbarController.mProgress.fillAmount, 3);
        Assert.Equal("75 %", Text(mWorld.mTopbarController.mText));
    }

    [Fact]
    public void SnowballPositionsAreDistinctBetweenTheFinishAndDistanceAbove()
    {
        Run("1");
        mGenerator.SetSnowballPositions(5, 10f);
        var positions = Field<List<float>>("mSnowballPositions");
        var finishY = mGenerator.mFinish.transform.position.y;
        Assert.Equal(5, positions.Distinct().Count());
        Assert.Equal(5, positions.Count);
        Assert.All(positions, aR => Assert.InRange(aR, finishY, finishY + 10f));
    }

    [Fact]
    public void LevelStatusNeedsMinPointsFromLevelTwo()
    {
        Run("1");
        var status = mWorld.GetComponent<LevelStatus>();
        var levels = mWorld.GetComponent<Levels>();
        // Level 1 needs no points. Level 2 needs MinPoints, and reaching exactly that many passes
        // because the check is >=.
        Assert.True(status.CheckFinishedLevel());
        levels.PrepareDataForLevel(2);
        Assert.False(status.CheckFinishedLevel());
        mWorld.mPointsController.AddPoints(levels.MinPoints);
        Assert.True(status.CheckFinishedLevel());
    }

    [Fact]
    public void LegacyBenchmarkWithoutAFontThrows()
    {
        Engine.Clear();
        new GameObject().AddComponent<Benchmark03>().SpawnType = 1;
        Assert.Throws<NullReferenceException>(() => Engine.RunFrame());
    }
}
