/*
 * Spawns pooled trees and snowballs at a spawn point and places the finish marker. Start builds
 * pools of 30 trees and 10 snowballs, then seeds trees in a band just above the spawn point. Later
 * default-argument calls to GenerateTreeV2 act only after the spawn point has moved.
 * SetFinishPositionY should run before SetSnowballPositions, which draws snowball heights upward
 * from the finish; each height is used up as the spawn point passes below it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TreeGenerator : MonoBehaviour
{
    public GameObject mTreePrefab;
    public GameObject mSnowballPrefab;
    public Transform mSpawnPosition;
    public GameObject mFinish;

    public float mLastY;

    private List<GameObject> mTreePool;
    private List<GameObject> mSnowballPool;

    private List<float> mSnowballPositions;

    private float mMoveCounter;

    private Camera mCamera;

    private float mFinishPositionY;

    private void Start()
    {
        // Seeding from the current second allows only 60 distinct sequences.
        Random.seed = System.DateTime.Now.Second;

        mCamera = Camera.main;
        mTreePool = new List<GameObject>();
        mSnowballPool = new List<GameObject>();

        mLastY = mSpawnPosition.position.y;
        CreatePool();
        PrepareTreeOnStart();
    }

    // object pool
    private void CreatePool()
    {
        var poolCount = 30;
        for (var i = 0; i < poolCount; i++)
        {
            var tmp = Instantiate(mTreePrefab, Vector3.zero, mTreePrefab.transform.rotation);
            tmp.SetActive(false);

            mTreePool.Add(tmp);
        }

        poolCount = 10;
        for (var i = 0; i < poolCount; i++)
        {
            var tmp = Instantiate(mSnowballPrefab, Vector3.zero, mSnowballPrefab.transform.rotation);
            tmp.SetActive(false);

            mSnowballPool.Add(tmp);
        }
    }

    //method gen tree in camera sight
    public void GenerateTreeV2(float aPositionYOffset = -1f)
    {
        // Default-argument calls are skipped unless the spawn point moved since the last call; an
        // explicit Y passes this check unless it equals -1 exactly.
        if (mLastY == mSpawnPosition.position.y && aPositionYOffset == -1f)
        {
            return;
        }

        // Nothing spawns once the spawn point is less than 5 units above the finish; that height
        // is 0 until SetFinishPositionY runs.
        if (mSpawnPosition.position.y - 5 < mFinishPositionY)
        {
            return;
        }

        // The integer Range excludes its upper bound, so each call has a 1 in 10 chance of placing
        // a tree.
        if (Random.Range(0, 10) == 1)
        {
            var positionTmp = mSpawnPosition.position;
            var widthOffset = GetWidthSpace() / 2f;
            // The tree lands anywhere across the full camera width centred on x = 0, e.g. a width
            // of 10 gives -5 to 5.
            positionTmp.x = Random.Range(-widthOffset, widthOffset);

            if(aPositionYOffset != -1f)
            {
                positionTmp.y = aPositionYOffset;
            }

            var tmp = mTreePool.FirstOrDefault(aR => !aR.active);
            if (tmp != null)
            {
                tmp.transform.position = positionTmp;
                tmp.transform.localScale = Vector3.one * Random.Range(0.5f, 1f);

                tmp.SetActive(true);
            }
        }

        // The highest pending snowball height is removed even when no pooled snowball was free, so
        // that snowball is skipped.
        if(aPositionYOffset == -1f && mSnowballPositions != null && mSnowballPositions.Any(aR => aR > mSpawnPosition.transform.position.y))
        {
            var tmp = mSnowballPool.FirstOrDefault(aR => !aR.active);
            if(tmp != null)
            {
                tmp.GetComponent<SnowballController>().Prepare(Random.Range(0, 2) == 1, mCamera);

                tmp.SetActive(true);
            }

            mSnowballPositions.Remove(mSnowballPositions.OrderByDescending(aR => aR).First());
        }

        mLastY = mSpawnPosition.position.y;
    }

    public void PrepareTreeOnStart()
    {

        mTreePool.ForEach(aR => { aR.SetActive(false); });
        mSnowballPool.ForEach(aR => { aR.SetActive(false); });

        // Tries a tree every 0.05 units over a band one quarter of the camera height above the
        // spawn point.
        var startY = mSpawnPosition.position.y + GetHeightSpace() * 0.25f;
        while (startY > mSpawnPosition.position.y)
        {
            GenerateTreeV2(startY);
            startY -= 0.05f;
        }
    }

    public void SetFinishPositionY(float aDistance)
    {
        if(mCamera == null)
        {
            mCamera = Camera.main;
        }

        // The finish sits aDistance below the camera plus PLAYER_OFFSET, e.g. a camera at y 0 with
        // a distance of 100 gives -97.5.
        mFinishPositionY = mCamera.transform.position.y + Settings.PLAYER_OFFSET - aDistance;
        var positionTmp = mFinish.transform.position;
        positionTmp.y = mFinishPositionY;

        mFinish.transform.position = positionTmp;
        mFinish.SetActive(true);

        mFinish.GetComponent<FinishController>().StartCheckPlayerFinish();
    }

    public void SetSnowballPositions(int aNumOfSnowball, float aDistance)
    {
        if(mSnowballPositions == null)
        {
            mSnowballPositions = new List<float>();
        }

        mSnowballPositions.Clear();

        // Duplicate draws are redone by stepping i back, so the list ends with exactly
        // aNumOfSnowball distinct heights.
        var startY = mFinish.transform.position.y + aDistance;

        var minStart = mFinish.transform.position.y;
        for (var i = 0; i < aNumOfSnowball; i++)
        {
            var tmpPos = Random.Range(minStart, startY);
            if (!mSnowballPositions.Contains(tmpPos))
            {
                mSnowballPositions.Add(tmpPos);
                continue;
            }

            i--;
        }
    }

    private float GetWidthSpace()
    {
        var height = 2f * mCamera.orthographicSize;
        var width = height * mCamera.aspect;

        return width;
    }

    private float GetHeightSpace()
    {
        var height = 2f * mCamera.orthographicSize;

        return height;
    }
}
