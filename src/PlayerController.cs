using UnityEngine;

/// <summary>
/// Rides down at DOWN_SPEED with the camera PLAYER_OFFSET below; each tap turns the heading.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public TouchController mTouchController;
    public PointsController mPointsController;

    private bool mEnable;
    private bool mStop;
    private bool mHitTree;
    // -1 left, 0 straight down, 1 right.
    private int mDirection;

    // Use this for initialization
    void Start()
    {
        mTouchController.TouchBeganEvent += OnTouchBegan;
    }

    // Update is called once per frame
    void Update()
    {
        if (!CanMove())
        {
            return;
        }

        var step = Settings.DOWN_SPEED * Time.deltaTime;
        var positionTmp = transform.position;
        positionTmp.y -= step;
        positionTmp.x += step * mDirection;
        transform.position = positionTmp;

        var camera = Camera.main;
        var cameraPosition = camera.transform.position;
        cameraPosition.y = positionTmp.y - Settings.PLAYER_OFFSET;
        camera.transform.position = cameraPosition;
    }

    private void OnTouchBegan(object aSender, System.EventArgs aData)
    {
        // Straight down or left turns right; right turns left.
        if (CanMove())
        {
            mDirection = mDirection == 1 ? -1 : 1;
        }
    }

    public void SetEnable(bool aEnable)
    {
        mEnable = aEnable;
    }

    public bool CanMove()
    {
        return mEnable && !mStop;
    }

    public void Stop()
    {
        mStop = true;
    }

    public void PlayerFinish()
    {
        Stop();
    }

    public void HitTree()
    {
        mHitTree = true;
    }

    public bool IsHitTree()
    {
        return mHitTree;
    }

    public bool IsOutScreen()
    {
        var camera = Camera.main;
        return Mathf.Abs(transform.position.x - camera.transform.position.x) > camera.orthographicSize * camera.aspect;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public void ResetPlayer(bool aContinue)
    {
        mHitTree = false;
        mStop = false;
        var positionTmp = transform.position;
        positionTmp.x = Camera.main.transform.position.x;
        transform.position = positionTmp;

        // A continued run keeps its heading.
        if (!aContinue)
        {
            mDirection = 0;
        }
    }

    /// <summary>
    /// MAX_POINT at TREE_HIT_DISTANCE, falling linearly to MIN_POINT at TREE_MAX_COUNT_DISTANCE.
    /// </summary>
    public int CountPoints(float aClosestDistance)
    {
        var closeness = (Settings.TREE_MAX_COUNT_DISTANCE - aClosestDistance) / (Settings.TREE_MAX_COUNT_DISTANCE - Settings.TREE_HIT_DISTANCE);
        var points = (int) Mathf.Clamp(Settings.MIN_POINT + closeness * (Settings.MAX_POINT - Settings.MIN_POINT), Settings.MIN_POINT, Settings.MAX_POINT);
        mPointsController.AddPoints(points);
        return points;
    }
}
