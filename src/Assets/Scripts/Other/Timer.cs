/*
 * Fires EventHandle each time UpdateTime.value seconds have passed, driven by whichever update
 * method the owner calls each frame. The four variants share one elapsed counter and differ in
 * scaled or unscaled time and in single or catch-up firing. Without Loop, Times counts down and
 * the timer pauses itself at zero. UpdateTime and at least one handler must be set before the
 * first update.
 */
using UnityEngine;

public class Timer
{
    public bool Loop { set => _loop = value; }
    public int  Times { set => _times = value; }
    public bool IsPause { set; get; }

    private int _times;
    private bool _loop;

    public delegate void EventHandler();
    public event EventHandler EventHandle;

    [System.Serializable]
    public class FloatTime
    {
        public float value;
    }

    public FloatTime UpdateTime { set; get; }

    private float passTime = 0;

    /// <summary>
    /// Fires at most once per frame and keeps the remainder. With a 0.1 s interval and a 0.25 s
    /// frame, this fires once and keeps 0.15, where StayUpdate fires twice and keeps 0.05.
    /// </summary>
    public void Update()
    {
        if (IsPause)
            return;
        passTime += Time.deltaTime;
        if (passTime >= UpdateTime.value)
        {
            passTime -= UpdateTime.value;
            TimesUpdate();
            EventHandle();
        }
    }

    public void StayUpdate()
    {
        if (IsPause)
            return;
        passTime += Time.deltaTime;
        while (passTime >= UpdateTime.value)
        {
            passTime -= UpdateTime.value;
            TimesUpdate();
            EventHandle();
        }
    }

    public void UnscaleUpdate()
    {
        if (IsPause)
            return;
        // Uses unscaled time, so the timer keeps real-time pace when Time.timeScale is changed or
        // set to zero.
        passTime += Time.unscaledDeltaTime;
        if (passTime >= UpdateTime.value)
        {
            passTime -= UpdateTime.value;
            TimesUpdate();
            EventHandle();
        }
    }

    public void UnscaleStayUpdate()
    {
        if (IsPause)
            return;
        passTime += Time.unscaledDeltaTime;
        while (passTime >= UpdateTime.value)
        {
            passTime -= UpdateTime.value;
            TimesUpdate();
            EventHandle();
        }
    }

    public void TimesUpdate()
    {
        // The count is updated before the handler runs, so on the last tick the handler is still
        // called after Stop.
        _times--;
        if (_loop)
            return;
        if (_times <= 0)
        {
            Stop();
        }
    }

    public void Stop()
    {
        IsPause = true;
        // Zeroing the elapsed time also ends a catch-up loop in StayUpdate or UnscaleStayUpdate.
        passTime = 0f;
    }
}
