using UnityEngine;

/// <summary>
/// The levels of the game and the one being played.
/// </summary>
public class LevelManager : MonoBehaviour
{
    [System.Serializable]
    public class LevelInfo
    {
        // Counts from 1, the first of Main.sceneLocations.
        public int location = 1;
    }

    public int currentLevel;
    public LevelInfo[] levels;

    #region Get reference to the LevelManager Instance
    private static LevelManager _instance;
    public static LevelManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<LevelManager>();
            }
            return _instance;
        }
    }
    #endregion

    public LevelInfo currentLevelInfo
    {
        get
        {
            return levels[currentLevel];
        }
    }
}
