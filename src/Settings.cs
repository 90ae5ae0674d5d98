/*
 * Holds static tuning values for the level cap, player offset, downward speed, tree and snowball
 * distances, snowball speed and offset, and the point range; Unity does not serialize static
 * fields, so none of these show in the Inspector.
 */
using UnityEngine;

public class Settings : MonoBehaviour
{
    public static readonly int MAX_LVL = 50;
    public static readonly float PLAYER_OFFSET = 2.5f;
    public static readonly float DOWN_SPEED = 4.5f;

    public static readonly float TREE_HIT_DISTANCE = 0.2f;
    public static readonly float TREE_MAX_COUNT_DISTANCE = 0.8f;
    public static readonly float SNOWBALL_HIT_DISTANCE = 0.3f;
    public static readonly float SNOWBALL_SPEED = 3f;
    public static readonly float SNOWBALL_OFFSET_Y = -3.5f;

    public static readonly int MIN_POINT = 10;
    public static readonly int MAX_POINT = 40;
}
