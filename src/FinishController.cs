using UnityEngine;

public class FinishController : MonoBehaviour
{
    public PlayerController mPlayerController;
    public WorldController mWorldController;

    private bool mCheckPlayerFinish;

    public void StartCheckPlayerFinish()
    {
        mCheckPlayerFinish = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Reports the finish once per arming.
        if (mCheckPlayerFinish && mPlayerController.GetPosition().y <= transform.position.y)
        {
            mCheckPlayerFinish = false;
            mWorldController.PlayerFinish();
        }
    }
}
