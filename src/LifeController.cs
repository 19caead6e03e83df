using UnityEngine;

public class LifeController : MonoBehaviour
{
    private static LifeController _instance = null;

    public int lives = 1;

    public static LifeController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(LifeController)) as LifeController;
                if (_instance == null)
                {
                    Debug.LogError("Could not locate a LifeController object in the scene.");
                }
            }
            return _instance;
        }
    }

    public int Lives
    {
        get { return lives; }
        set { lives = value; }
    }

    // A new game starts with one life; a death takes it to 0, and only a bought life raises it again.
    public void Reset()
    {
        lives = 1;
    }
}
