/*
 * Each frame until the player has passed, the tree measures its distance to the player. Inside the
 * counting range, coming closer than the scaled hit distance counts as a collision and is reported
 * to PlayerController. Otherwise the tree tracks the player's closest approach. Once the distance
 * starts growing again, it scores that closest distance, shows the points and plays a sound. Trees
 * hide once they reach the removal marker, and OnEnable resets their state so they can be reused.
 */
using UnityEngine;

public class TreeController : MonoBehaviour
{
    private Animator mAnimator;
    private bool mAnimationPlayed;
    private float mClosestDistance;
    private bool mPlayerGoAway;
    private GameObject mPlayer;
    private GameObject mRemoveTreePosition;

    private AudioSource mAudioSourcePoints;

    public Transform mHitPoint;
    public TextMesh mTextPoints;

    // Start is called before the frame update
    void Start()
    {
        mPlayer = GameObject.FindGameObjectWithTag("Player");
        mRemoveTreePosition = GameObject.FindGameObjectWithTag("RemoveTreePosition");
        mAudioSourcePoints = GetComponent<AudioSource>();
        mPlayerGoAway = false;
        mAnimationPlayed = false;
        mClosestDistance = float.MaxValue;
        mAnimator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (IsCountDistanceEnable())
        {
            // A result of -1 marks a hit; real distances are never negative, so they cannot
            // collide with it.
            float distance = CheckDistance(mPlayer.transform.position);

            if (distance == -1)
            {
                mPlayer.GetComponent<PlayerController>().HitTree();
                mPlayerGoAway = true;
            }
        }

        // Deactivation happens when the tree is level with or above the removal marker.
        if (mRemoveTreePosition.transform.position.y <= gameObject.transform.position.y)
        {
            gameObject.SetActive(false);
        }
    }

    public bool IsCountDistanceEnable()
    {
        return !mPlayerGoAway;
    }

    public float CheckDistance(Vector2 aPlayerPosition)
    {
        float distance = Vector2.Distance(aPlayerPosition, GetPositionV2());

        if (distance < Settings.TREE_MAX_COUNT_DISTANCE)
        {
            if (distance < GetHitDistance())
            {
                HitTreeAnimation();
                return -1;
            }
            else
            {
                // The first in-range frame replaces float.MaxValue. If the distance shrinks from
                // 1.5 to 1.2 and then grows to 1.4, the 1.2 value is what gets scored.
                if (mClosestDistance >= distance)
                {
                    mClosestDistance = distance;
                }
                else
                {
                    // Setting this flag ends the distance checks in Update, so points are awarded
                    // only once per pass.
                    mPlayerGoAway = true;
                    ScaleUpAnimation();
                    int points = mPlayer.GetComponent<PlayerController>().CountPoints(mClosestDistance);
                    ShowPoints(points);
                    mAudioSourcePoints.Play();
                }
            }
        }
        return distance;
    }

    private void ShowPoints(int aPoints)
    {
        mTextPoints.text = aPoints.ToString();
        mTextPoints.gameObject.SetActive(true);
        mTextPoints.GetComponent<Animator>().SetTrigger("ShowText");
    }

    /// <summary>
    /// The scale-up and hit animations share one flag, so at most one of them plays per activation.
    /// </summary>
    private void ScaleUpAnimation()
    {
        if (mAnimationPlayed)
            return;

        mAnimator.SetTrigger("ScaleUpTree");
        mAnimationPlayed = true;
    }

    private void HitTreeAnimation()
    {
        if (mAnimationPlayed)
            return;

        mAnimator.SetTrigger("HitTree");
        mAnimationPlayed = true;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public Vector2 GetPositionV2()
    {
        return transform.position;
    }

    private float GetHitDistance()
    {
        // The hit radius scales with the tree's x scale; at scale 2, the base distance doubles.
        return Settings.TREE_HIT_DISTANCE * gameObject.transform.localScale.x;
    }

    /// <summary>
    /// Clearing the per-pass state lets a reactivated tree score and animate again. The points text
    /// stays hidden until the next score.
    /// </summary>
    private void OnEnable()
    {
        mPlayerGoAway = false;
        mAnimationPlayed = false;
        mClosestDistance = float.MaxValue;
        mTextPoints.gameObject.SetActive(false);
    }

}
