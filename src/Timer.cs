/*
 * Runs a countdown that freezes game time and updates a text and a slider as it runs, firing
 * timeOffEvent when it reaches zero. Init resets the value and schedules Go, which starts the
 * countdown coroutine and stops time.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Text text;
    public Slider slider;

    public float timerMax = 10f;
    private float _timerCur;
    private float timerCur
    {
        get
        {
            return _timerCur;
        }
        set
        {
            _timerCur = value;
            if (text)
            {
                text.text = string.Format("{0}", _timerCur);
            }
            if (slider)
            {
                // The slider shows the remaining fraction, so 5 left of a timerMax of 10 gives
                // 0.5.
                slider.value = Mathf.Clamp01(timerCur / timerMax);
            }
        }
    }
    public UnityEvent timeOffEvent;

    private bool timerFlag;

    void Start()
    {

    }

    public void Init()
    {
        timerCur = timerMax;
        timerFlag = true;
        gameObject.SetActive(true);

        // Invoke runs on scaled time, so time must be running for Go to fire.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }

        Invoke("Go", 0.01f);
    }

    private void Go()
    {
        // One countdown at a time: a repeated Init restarts it.
        StopAllCoroutines();
        StartCoroutine(TimerCoroutine());
        //time stop
        if (Time.timeScale != 0)
        {
            Time.timeScale = 0;
        }
    }

    IEnumerator TimerCoroutine()
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        while (true)
        {
            if (timerFlag)
            {
                if (timerCur > 0)
                {
                    // WaitForEndOfFrame ignores timeScale, so this steps once per frame, and a
                    // timerMax of 10 takes 1000 frames.
                    timerCur -= 0.01f;
                }
                else
                {
                    // Clearing the flag makes the event fire once; the loop then idles until the
                    // coroutine is stopped.
                    timerFlag = false;
                    timeOffEvent.Invoke();
                    yield return null;
                }
            }
            yield return wait;
        }
    }
}
