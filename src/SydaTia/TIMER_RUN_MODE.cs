namespace SydaTia
{
    /// <summary>
    /// Where MeetingTimerWindow.SetRunMode puts the timer.
    /// </summary>
    internal enum TIMER_RUN_MODE
    {
        SMALL_WINDOW,
        WATER_WINDOW,
        WINDOW_MIXED
    }
}
