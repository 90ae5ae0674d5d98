/*
 * Runs the play loop for one level. Start gathers sibling components, subscribes to touch and
 * rewarded-video events and loads the saved level's data. While mGameStop is false, Update spawns
 * trees and checks for a crash. A crash (GameOver) or reaching the finish (PlayerFinish, called
 * from outside) sets mGameStop and shows the end-of-round UI and an interstitial ad. While
 * stopped, a tap restarts through PrepareNewGame from whatever level SaveManager now holds,
 * whereas a rewarded video resumes the same run through ContinueLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class WorldController : MonoBehaviour
{

    public PlayerController mPlayerController;
    public TopbarController mTopbarController;
    public Text mLevelText;
    public PointsController mPointsController;
    public Text mLvlCompleteText;
    public Text mTapToContinue;
    public Text mLowPoints;
    public Button mAudioButton;
    public GameObject mVideoButton;

    private TreeGenerator mTreeGenerator;
    private Levels mLevels;
    private LevelStatus mLevelStatus;
    private SaveManager mSaveManager;
    /// <summary>
    /// Shared pause flag, true after a crash or finish. The tap handler and the reward handler both
    /// check it before resuming, and Update does nothing while it is set.
    /// </summary>
    private bool mGameStop;
    private float mGameOverCountTime;
    private TouchController mTouchController;
    private ParticleSystem mFinishParticle;
    private InterstitialAdController mInterstitialAdController;
    private RewardBasedVideoAdController mRewardBasedVideoAdController;
    // Use this for initialization
    void Start()
    {
        // All these components are expected on the same GameObject, and the main camera must carry
        // a ParticleSystem for the finish effect.
        mTreeGenerator = GetComponent<TreeGenerator>();
        mLevels = GetComponent<Levels>();
        mSaveManager = GetComponent<SaveManager>();
        mLevelStatus = GetComponent<LevelStatus>();
        mTouchController = GetComponent<TouchController>();
        mFinishParticle = Camera.main.GetComponent<ParticleSystem>();
        mInterstitialAdController = GetComponent<InterstitialAdController>();
        mRewardBasedVideoAdController = GetComponent<RewardBasedVideoAdController>();

        mRewardBasedVideoAdController.OnRewardedEvent += ContinueLevel;
        mTouchController.TouchBeganEvent += OnTapToContinue;
        
        mGameStop = false;
        mPlayerController.SetEnable(true);

        // PrepareDataForLevel must run first, because the following lines read Distance,
        // NumofSnowBall, MinPointsRequired and MinPoints from mLevels.
        int level = mSaveManager.GetLevel();
        mLevels.PrepareDataForLevel(level);
        mTreeGenerator.SetFinishPositionY(mLevels.Distance);
        mTreeGenerator.SetSnowballPositions(mLevels.NumofSnowBall, mLevels.Distance);
        mTopbarController.Prepared();
        mLevelText.text = mSaveManager.GetLevel().ToString();
        mPointsController.Prepare(mLevels.MinPointsRequired,mLevels.MinPoints);
        mTapToContinue.gameObject.SetActive(false);
        mLvlCompleteText.gameObject.SetActive(false);
        mLowPoints.gameObject.SetActive(false);
        mAudioButton.gameObject.SetActive(true);
        mVideoButton.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (!mGameStop)
        {
            AddNewTree();
            CheckPlayerGameOver();
        }
    }
    private void OnTapToContinue(object aSender, System.EventArgs aData)
    {
        // A tap while stopped starts a fresh run. A tap during play only hides the audio button,
        // and only once the player can move.
        if (mGameStop)
        {
            mGameStop = false;
            mPlayerController.ResetPlayer(false);
            PrepareNewGame();
        }else if(!mGameStop && mPlayerController.CanMove() && mAudioButton.gameObject.active)
        {
            mAudioButton.gameObject.SetActive(false);
        }
    }
    private void GameOver()
    {
        mGameStop = true;
        mGameOverCountTime = 3f;
        mPlayerController.Stop();
        mPlayerController.SetEnable(false);
        mTapToContinue.gameObject.SetActive(true);
       
        mLowPoints.gameObject.SetActive(false);
        mAudioButton.gameObject.SetActive(true);
        mVideoButton.gameObject.SetActive(true);
        mInterstitialAdController.Show();
    }

    /// <summary>
    /// Reloads the level from SaveManager. After a successful PlayerFinish (which called Nextlevel)
    /// this builds the next level; otherwise it rebuilds the same level from scratch.
    /// </summary>
    private void PrepareNewGame()
    {
        int level = mSaveManager.GetLevel();
        mLevels.PrepareDataForLevel(level);
        mTreeGenerator.SetFinishPositionY(mLevels.Distance);
        mTreeGenerator.SetSnowballPositions(mLevels.NumofSnowBall, mLevels.Distance);
        mTopbarController.Prepared();
        mLevelText.text = mSaveManager.GetLevel().ToString();
        mPointsController.Prepare(mLevels.MinPointsRequired,mLevels.MinPoints);
        mPlayerController.SetEnable(true);
        PrepareTreeOnStart();
        mTapToContinue.gameObject.SetActive(false);
        mLvlCompleteText.gameObject.SetActive(false);
        mLowPoints.gameObject.SetActive(false);
        mVideoButton.gameObject.SetActive(false);
        mInterstitialAdController.RequestInterstitialAd();
    }

    private void CheckPlayerGameOver()
    {
        if(mPlayerController.IsOutScreen() || mPlayerController.IsHitTree())
        {
            GameOver();
        }
    }

    private void AddNewTree()
    {
        mTreeGenerator.GenerateTreeV2(-1f);
    }

    private void PrepareTreeOnStart()
    {
        mTreeGenerator.PrepareTreeOnStart();
    }

    public void PlayerFinish()
    {
        mGameStop = true;
        mGameOverCountTime = 10f;
        mPlayerController.PlayerFinish();
        mPlayerController.SetEnable(false);
        // Success advances the saved level. Failure shows the points gap, for example 7 points
        // against a minimum of 10 displays "7 / 10". Failure also hides the video button, so a
        // rewarded continue is offered only after a crash.
        if (mLevelStatus.CheckFinishedLevel())
        {
            mFinishParticle.Play();
            mLvlCompleteText.gameObject.SetActive(true);
            mLvlCompleteText.text = "LEVEL COMPLETE";
            mSaveManager.Nextlevel();
        }
        else
        {
            mLvlCompleteText.gameObject.SetActive(true);
            mLvlCompleteText.text = "GAME OVER";
            mLowPoints.text = mPointsController.GetPoints() + " / " + mLevels.MinPoints;
            mLowPoints.gameObject.SetActive(true);
            mVideoButton.gameObject.SetActive(false);
        }
        mTapToContinue.gameObject.SetActive(true);
        mAudioButton.gameObject.SetActive(true);
        mInterstitialAdController.Show();
    }
    /// <summary>
    /// Only requests the rewarded video; resuming happens later, when its OnRewardedEvent fires
    /// ContinueLevel.
    /// </summary>
    public void OnClickVideoAd()
    {
        mRewardBasedVideoAdController.RequestRewardBasedVideo();
    }
    /// <summary>
    /// Resumes the interrupted run without reloading level data, passing true to ResetPlayer. It is
    /// ignored unless the game is currently stopped.
    /// </summary>
    private void ContinueLevel(object aSender, System.EventArgs aData)
    {
        if (mGameStop)
        {
            mGameStop = false;
            mPlayerController.ResetPlayer(true);
            mPlayerController.SetEnable(true);
            PrepareTreeOnStart();
            mTapToContinue.gameObject.SetActive(false);
            mLvlCompleteText.gameObject.SetActive(false);
            mLowPoints.gameObject.SetActive(false);
            mVideoButton.gameObject.SetActive(false);
        }
    }
   


}
