/*
 * A run completes the level when the Levels found at Start requires no points, or when the points
 * reach its minimum.
 */
using UnityEngine;

public class LevelStatus : MonoBehaviour
{
    public PointsController mPointsController;

    private Levels mLevels;

    // Use this for initialization
    void Start()
    {
        mLevels = GetComponent<Levels>();
    }

    public bool CheckFinishedLevel()
    {
        return !mLevels.MinPointsRequired || mPointsController.GetPoints() >= mLevels.MinPoints;
    }
}
