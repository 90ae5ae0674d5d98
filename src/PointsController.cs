/*
 * Keeps the run's point total and rewrites its UI text after each change. Prepare sets whether a
 * target is shown and resets the total to zero. AddPoints accumulates without a cap.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointsController : MonoBehaviour
{
    public Text mText;

    private int mPoints;
    private bool mMinPointsRequired;
    private int mMinPoints;

    public void Prepare(bool aMinPointsRequired, int aMinPoints)
    {
        mMinPointsRequired = aMinPointsRequired;
        mMinPoints = aMinPoints;
        mPoints = 0;
        ShowPoints();
    }

    public void AddPoints(int aPoints)
    {
        mPoints += aPoints;
        ShowPoints();
    }

    public int GetPoints()
    {
        return mPoints;
    }

    private void ShowPoints()
    {
        // "12 / 20" while points are required, else "12".
        mText.text = mMinPointsRequired ? mPoints + " / " + mMinPoints : mPoints.ToString();
    }
}
