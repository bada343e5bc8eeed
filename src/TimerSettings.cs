/// <summary>
/// Holds a set of timer configuration values, each exposed as a read-only property paired with a
/// Set method that overwrites it. Setters store what they are given with no range or cross-field
/// checks, so nothing stops, for instance, a starting hour above numberOfHours.
/// </summary>
public class TimerSettings
{
    /// <summary>
    /// Left at the bool default, false, until SetFixedUpdate is called.
    /// </summary>
    private bool _isFixedUpdate;
    private bool _nightExists = true;
    /// <summary>
    /// These defaults hold until the matching Set method runs, so a new instance reports 12 hours,
    /// 3 days, day 1 and hour 6.
    /// </summary>
    private int _numberOfHours = 12;
    private int _numberOfDays = 3;
    private int _startingDay = 1;
    private int _startingHour = 6;
    private float _timeScale = 1f;
    private int _lastDayHour = 6;

    public bool nightExists
    {
        get { return _nightExists; }
    }

    public void SetNight(bool doesNightExist)
    {
        _nightExists = doesNightExist;
    }

    public int numberOfHours
    {
        get { return _numberOfHours; }
    }

    public void SetNumberOfHours(int howManyHours)
    {
        _numberOfHours = howManyHours;
    }

    public int numberOfDays
    {
        get { return _numberOfDays; }
    }

    public void SetNumberOfDays(int howManyDays)
    {
        _numberOfDays = howManyDays;
    }

    public int startingDay
    {
        get { return _startingDay; }
    }

    public void SetStartingDay(int whichStartingDay)
    {
        _startingDay = whichStartingDay;
    }

    public int startingHour
    {
        get { return _startingHour; }
    }

    public void SetStartingHour(int whatStartingHour)
    {
        _startingHour = whatStartingHour;
    }

    public bool isFixedUpdate
    {
        get { return _isFixedUpdate; }
    }

    public void SetFixedUpdate(bool isItFixedUpdate)
    {
        _isFixedUpdate = isItFixedUpdate;
    }

    public float timeScale
    {
        get { return _timeScale; }
    }

    /// <summary>
    /// Accepts any float, including zero or negative values, and replaces the default of 1.
    /// </summary>
    public void SetTimeScale(float newTimeScale)
    {
        _timeScale = newTimeScale;
    }

    public int lastDayHour
    {
        get { return _lastDayHour; }
    }

    /// <summary>
    /// Overwrites outright; lastDayHour starts at 6, the same as startingHour.
    /// </summary>
    public void SetLastDayHour(int newLastDayHour)
    {
        _lastDayHour = newLastDayHour;
    }
}
