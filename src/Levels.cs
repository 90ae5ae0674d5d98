using UnityEngine;

public class Levels : MonoBehaviour
{
    public float Distance { get; private set; }
    public int NumofSnowBall { get; private set; }
    public bool MinPointsRequired { get; private set; }
    public int MinPoints { get; private set; }

    public void PrepareDataForLevel(int aLevel)
    {
        // Each level is longer and has more snowballs; points are required from level 2 on.
        Distance = 30 + 2 * aLevel;
        NumofSnowBall = aLevel / 2;
        MinPointsRequired = aLevel >= 2;
        MinPoints = 2 * Settings.MIN_POINT * aLevel;
    }
}
