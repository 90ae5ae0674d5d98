/*
 * Drives a progress bar and percentage label that show how far the player has moved down toward
 * the finish. Prepared must be called once the player and finish are placed, because it records
 * the starting vertical gap. Update then fills the bar from that gap and stops updating once the
 * player reaches the finish's height, leaving it at 100 %.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopbarController : MonoBehaviour
{
    public Image mProgress;
    public Text mText;
    public PlayerController mPlayerController;
    public FinishController mFinishController;

    private bool mPrepared;
    private float mMaxDistance;

    private void Start()
    {
        mProgress.fillAmount = 0;
        mText.text = string.Empty;

        mPrepared = false;
        mMaxDistance = 0f;
    }

    private void Update()
    {
        if (mPrepared)
        {
            if (mPlayerController.GetPosition().y <= mFinishController.gameObject.transform.position.y)
            {
                mProgress.fillAmount = 1f;
                mText.text = "100 %";
                mPrepared = false;
                return;
            }

            var currDistance = Mathf.Abs(mPlayerController.GetPosition().y - mFinishController.gameObject.transform.position.y);
            // Fraction of the starting gap already covered, e.g. a start gap of 20 and a current
            // gap of 5 gives 0.75, shown as 75 %.
            mProgress.fillAmount = (mMaxDistance - currDistance) / mMaxDistance;
            mText.text = (int) (mProgress.fillAmount * 100f) + " %";
        }

    }

    public void Prepared()
    {
        mMaxDistance = 
            Mathf.Abs(mPlayerController.GetPosition().y - mFinishController.gameObject.transform.position.y);

        mProgress.fillAmount = 0;
        mText.text = (mProgress.fillAmount / 100f) + " %";

        mPrepared = true;
    }
}
