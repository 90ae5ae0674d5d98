using UnityEngine;

/// <summary>
/// Rolls across the camera's view from one edge to the other and hits the player on the way.
/// </summary>
public class SnowballController : MonoBehaviour
{
    private GameObject mPlayer;
    private Camera mCamera;
    // 1 rolls right, -1 rolls left.
    private float mDirection;

    // Use this for initialization
    void Start()
    {
        mPlayer = GameObject.FindGameObjectWithTag("Player");
    }

    public void Prepare(bool aFromLeft, Camera aCamera)
    {
        mCamera = aCamera;
        mDirection = aFromLeft ? 1f : -1f;

        var positionTmp = aCamera.transform.position;
        positionTmp.x -= mDirection * GetHalfWidth();
        positionTmp.y += Settings.SNOWBALL_OFFSET_Y;
        transform.position = positionTmp;
    }

    // Update is called once per frame
    void Update()
    {
        var positionTmp = transform.position;
        positionTmp.x += mDirection * Settings.SNOWBALL_SPEED * Time.deltaTime;
        transform.position = positionTmp;

        if (Vector2.Distance(mPlayer.transform.position, positionTmp) < Settings.SNOWBALL_HIT_DISTANCE)
        {
            mPlayer.GetComponent<PlayerController>().HitTree();
        }

        if ((positionTmp.x - mCamera.transform.position.x) * mDirection > GetHalfWidth())
        {
            gameObject.SetActive(false);
        }
    }

    private float GetHalfWidth()
    {
        return mCamera.orthographicSize * mCamera.aspect;
    }
}
