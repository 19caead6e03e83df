using UnityEngine;

public class FoodCanController : MonoBehaviour
{
    private static FoodCanController _instance = null;

    public static FoodCanController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(FoodCanController)) as FoodCanController;
                if (_instance == null)
                {
                    Debug.LogError("Could not locate a FoodCanController object in the scene.");
                }
            }
            return _instance;
        }
    }

    // The count lives in PlayerPrefs only, so it survives sessions.
    public int CanCount
    {
        get { return PlayerPrefs.GetInt(GameSettings.CAN_COUNT_PLAYERPREFS_KEY, 0); }
        set
        {
            PlayerPrefs.SetInt(GameSettings.CAN_COUNT_PLAYERPREFS_KEY, value);
            NotificationCenter.Post(NotificationType.FoodCanCountUpdated, value);
        }
    }

    // 1 with no cans, rising by 0.01 a can up to 2 at 100 cans.
    public float GetPickUpSoundPitch()
    {
        return Mathf.Clamp(1f + CanCount / 100f, 1f, 2f);
    }
}
