/*
 * Counts down in seconds while running, shows the time as mm:ss in the attached Text, and raises
 * TimerElapsed once on reaching zero. Start loads 90 minutes; StartStop toggles running.
 * UpdateTimer shifts the time only while running, and SetTimerMinutes stops and reloads it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public event EventHandler<TimerElapsedEventArgs> TimerElapsed;

    private bool                     _isRunning;    
    private Text                     _timerDisplay;
    public float                    _timerValue;
    private float                    _maxTimerValue;
    public TimerElapsedEventArgs TimerEventArgs = new TimerElapsedEventArgs();
    [SerializeField] private TimerAnimation _timerAnimation;
    
    public float TimerValue
    {
        get => _timerValue;
    }

    public float MaxValue
    {
        get => _maxTimerValue;
    }

    public bool IsRunning
    {
        get => _isRunning;
    }

    // Use this for initialization
    void Start () {
	    // Must be set before SetTimerMinutes, since DisplayTimer writes to it.
	    _timerDisplay = GetComponent<Text>();
        SetTimerMinutes(90);
	}
	
    public void SetTimerMinutes(float value)
    {
        _isRunning = false;
        // Minutes become seconds, e.g. 1.5 gives 90.
        _timerValue = value * 60;
        _maxTimerValue = _timerValue;       
        DisplayTimer();
        
        // Reset the depiction of the image timer
        if (_timerAnimation != null)
        {
            _timerAnimation.AnimationReset();
        }
    }

    public void UpdateTimer(float value)
    {
        if (IsRunning)
        {
            // The change is shown on the next running frame, as this does not redraw.
            _timerValue += value * 60;
        }
    }
    
    public void StartStop()
    {
        _isRunning = _isRunning ? false : true;
    }

    // Update is called once per frame
    void Update () {
        if (_isRunning)
        {
            RunTimer();
        }
    }

    private void RunTimer()
    {
        _timerValue -= Time.deltaTime;
        DisplayTimer();

        if (_timerValue <= 0)
        {
            Debug.Log("Timer Ended");
            // Stopping here means the event fires only once per countdown.
            _isRunning = false;
            OnTimerElapsed(TimerEventArgs);
        }

    }

    private void DisplayTimer()
    {
        // To not have the loop problem, because each time it checks the TimerValue, it will go a notch below.
        if (_timerValue < 0)
        {
            // Keeps the display at 00:00 and guarantees RunTimer's zero check succeeds.
            _timerValue = 0;
        }
        
        int             minutes       = Mathf.FloorToInt(TimerValue / 60F);
        // Example: 125.7 seconds gives 2 minutes and floor(5.7) = 5 seconds, shown as "02:05".
        int             seconds       = Mathf.FloorToInt(TimerValue - minutes * 60);
        _timerDisplay.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    protected virtual void OnTimerElapsed(TimerElapsedEventArgs e)
    {
        TimerElapsed?.Invoke(this, e);
    }

}

public class TimerElapsedEventArgs : EventArgs
{
    public State GameState;
}
