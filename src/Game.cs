using UnityEngine;

/// <summary>
/// Base of a race screen: the frame hooks that screens override and the finish window, which holds
/// the continue timer.
/// </summary>
public class Game : MonoBehaviour
{
    public GameObject finishPanel;

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    public void CloseFinish()
    {
        finishPanel.SetActive(false);
    }
}
