/*
 * Holds shared storage keys and tuning values: the const members are fixed at compile time and
 * copied into callers, while the static fields can be changed at runtime and every reader sees the
 * change.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
    public const string PREMIUM_KEY = "Premium";
    public const string CHECKPOINT_KEY = "CheckPoint";
    public const string EDITOR_CHECKPOINT = "EditorCheckPoint";
    public const string SCORE_KEY = "Score";
    public const int ENCRYPTION_KEY = 6365632;
    public const string CAN_COUNT_PLAYERPREFS_KEY = "gh%h*b73";

    public static int LEVEL_GENERATION_SIZE = 1000;
    public static string FIRST_PLAY_KEY = "FirstPlay";
    public static string GAMECENTER_PERMISSION = "GameCenterPermission";
    public static string GAMECENTER_LEADERBOARD_ID = "spirefallLeaderboard";
    public static int GIFTSIZE = 200;
}
