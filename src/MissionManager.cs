using UnityEngine;

/// <summary>
/// Score of the current run.
/// </summary>
public class MissionManager : MonoBehaviour
{
    public int score;

    #region Get reference to the MissionManager Instance
    private static MissionManager _instance;
    public static MissionManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<MissionManager>();
            }
            return _instance;
        }
    }
    #endregion

    public void Init()
    {
        score = 0;
    }

    public void AddScore(int _score)
    {
        score += _score;
    }

    /// <summary>
    /// Lets play run again after the continue countdown stopped time.
    /// </summary>
    public void ContinueTime()
    {
        Time.timeScale = 1;
    }
}
