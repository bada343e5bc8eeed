/*
 * Runs a countdown clock over a number of days, each split into a day phase of numberOfHours and,
 * when nights are on, a night phase of the rest of 24 hours. Update or FixedUpdate, as the
 * settings choose, adds scaled time to elapsedTime while the run is not paused; then UpdateTime
 * moves the hands and ends phases, ChangeHourText shows the hour and can end the run early, and
 * CheckForShrinkingScreen tolls the bell near a phase's end. StartClicked begins a run, or each
 * day when nights are off, and ResetDay opens every new phase.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HourTimer : MonoBehaviour
{
    [Range(0f, 1f)]
    public float timePercentage;
    [Range(0f, 1f)]
    public float percentHour;
    [SerializeField] private bool isNight;
    [SerializeField] private GameObject hourHand;
    [SerializeField] private GameObject minuteHand;
    [SerializeField] private TextMeshProUGUI hourText;
    [SerializeField] private ChangeButtonText dayText;
    [SerializeField] private DayNightToggle dayNightToggle;
    [SerializeField] private NewDayScript newDayScript;
    [SerializeField] private CameraAnimation cameraAnimation;
    [SerializeField] private Button startButton;
    [SerializeField] private MenuScreenUtility clockScreen;
    /// <summary>
    /// True while the clock is paused waiting for the start button; both update methods skip all
    /// work then.
    /// </summary>
    private bool buttonActive;
    /// <summary>
    /// Scaled seconds since the current phase began; ResetDay sets it back to 0.
    /// </summary>
    private double elapsedTime;
    private int currentDay;
    /// <summary>
    /// Seconds before the phase end at which the next bell tolls.
    /// </summary>
    private float shrinkLimit = 30;
    private TimerSettings timerSettings = new TimerSettings();

    void Start()
    {
        // Settings already passed in through SetTimerSettings have a nonzero day count and are
        // kept; otherwise these defaults apply.
        if (timerSettings == null || timerSettings.numberOfDays == 0)
        {
            timerSettings.SetFixedUpdate(false);
            timerSettings.SetNight(true);
            timerSettings.SetNumberOfDays(3);
            timerSettings.SetNumberOfHours(12);
            timerSettings.SetStartingDay(1);
            timerSettings.SetStartingHour(6);
            timerSettings.SetTimeScale(1f);
            timerSettings.SetLastDayHour(6);
        }

        currentDay = timerSettings.startingDay;
        buttonActive = true;
    }

    private void FixedUpdate()
    {
        // Only one of the two update methods advances the clock, chosen by isFixedUpdate.
        if (timerSettings.isFixedUpdate && !buttonActive)
        {
            elapsedTime += Time.fixedDeltaTime * timerSettings.timeScale;
            UpdateTime();
            ChangeHourText();
            CheckForShrinkingScreen();
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (!timerSettings.isFixedUpdate && !buttonActive)
        {
            elapsedTime += Time.deltaTime * timerSettings.timeScale;
            UpdateTime();
            ChangeHourText();
            CheckForShrinkingScreen();
        }
    }

    /// <summary>
    /// Hours from the coming phase to the end of the run, called before isNight flips, so the night
    /// branch counts from the next dawn and the day branch from the coming night. The repeated
    /// conditional term is the part of the last 24-hour cycle after lastDayHour: with start 6 and
    /// last 14 it is 16. With nights on, 3 days, start 6 and last 18, the dawn of day 2 gives 2 ×
    /// 24 - 12 = 36.
    /// </summary>
    public int GetHoursRemaining()
    {
        if (timerSettings.nightExists)
        {
            if (isNight)
            {
                return ((timerSettings.numberOfDays - (currentDay - 1)) * 24) - (timerSettings.lastDayHour <= timerSettings.startingHour ? timerSettings.startingHour - timerSettings.lastDayHour : 24 - (timerSettings.lastDayHour - timerSettings.startingHour));
            }
            else
            {
                return ((timerSettings.numberOfDays - (currentDay - 1)) * 24) - timerSettings.numberOfHours - (timerSettings.lastDayHour <= timerSettings.startingHour ? timerSettings.startingHour - timerSettings.lastDayHour : 24 - (timerSettings.lastDayHour - timerSettings.startingHour));
            }
        }
        else
        {
            // Without nights each remaining day counts numberOfHours and the last day only 24
            // minus the cut-off term: 3 days of 12 hours, start 6 and last 14 give 24 - (12 - 8) =
            // 20 after day 1.
            return ((timerSettings.numberOfDays - currentDay) * timerSettings.numberOfHours) - (timerSettings.numberOfHours - (24 - (timerSettings.lastDayHour <= timerSettings.startingHour ? timerSettings.startingHour - timerSettings.lastDayHour : 24 - (timerSettings.lastDayHour - timerSettings.startingHour))));
        }
    }

    public void UpdateTime()
    {
        // Phase length in seconds is numberOfHours hours by day and 24 minus that at night; with
        // 12 hours it is 43200 either way.
        timePercentage = (float)(elapsedTime / (((isNight ? 24 - timerSettings.numberOfHours : timerSettings.numberOfHours) * 60) * 60));
        // The hour hand slides along a parabola from x -600 to 600, peaking at y 212 in the middle
        // and dropping to -274 at both ends, since 600 squared times 0.00135 is 486.
        float xValue = (600 * 2 * timePercentage) - 600;
        float yValue = (float)((xValue * xValue) * -0.00135);
        hourHand.transform.localPosition = new Vector3(xValue, yValue + 212, hourHand.transform.localPosition.z);
        // Turns from 90 degrees at the phase start to -90 at its end.
        hourText.transform.parent.rotation = Quaternion.Euler(0, 0, ((1f - timePercentage) * 180) - 90);

        percentHour = (float)((elapsedTime % 3600) / 3600);
        // One full turn per 3600 scaled seconds, counted from the phase start.
        minuteHand.transform.rotation = Quaternion.Euler(0, 0, ((1f - percentHour) * 360));

        if (timePercentage > 1)
        {
            if (timerSettings.nightExists)
            {
                if (isNight)
                {
                    currentDay += 1;

                    // At this point currentDay already names the coming day.
                    if (currentDay < timerSettings.numberOfDays)
                    {
                        dayText.DayText(currentDay);
                        newDayScript.ChangeText(currentDay, false, GetHoursRemaining());
                    }
                    else if (currentDay == timerSettings.numberOfDays)
                    {
                        dayText.SetLastDay();
                        newDayScript.ChangeText(currentDay, false, GetHoursRemaining(), true);
                    }
                    else
                    {
                        // The run ends after the last night; isNight still flips and ResetDay
                        // still runs below.
                        buttonActive = true;
                        startButton.enabled = true;
                        cameraAnimation.ResetCamera();
                        dayText.SetButtonText("Finished");
                    }
                }
                else
                {
                    newDayScript.ChangeText(currentDay, true, GetHoursRemaining(), currentDay == timerSettings.numberOfDays);
                }

                isNight = !isNight;
                // ResetDay zeroes elapsedTime before its own UpdateTime call, so that call does
                // not enter this branch again.
                ResetDay();
            }
            else
            {
                // Without nights elapsedTime is left past the phase end and the clock pauses;
                // StartClicked reads elapsedTime above 0 as a finished day and moves to the next.
                if (currentDay < timerSettings.numberOfDays)
                {
                    newDayScript.ChangeText(currentDay + 1, false, GetHoursRemaining());
                }
                hourHand.SetActive(false);
                buttonActive = true;
                startButton.enabled = true;
                dayText.SetStartText();
            }
        }
    }

    public void StartClicked()
    {
        // elapsedTime == 0 separates a last day not yet started from one that has ended, so a
        // finished run, whether past the last day or stopped early on it, falls to the restart
        // branch.
        if (currentDay < timerSettings.numberOfDays || (currentDay == timerSettings.numberOfDays && elapsedTime == 0))
        {
            if (!timerSettings.nightExists && elapsedTime > 0)
            {
                currentDay++;
            }

            if (currentDay < timerSettings.numberOfDays)
            {
                dayText.DayText(currentDay);
            }
            else if (currentDay == timerSettings.numberOfDays)
            {
                dayText.SetLastDay();
            }
            hourHand.SetActive(true);
            buttonActive = false;
            startButton.enabled = false;
            ResetDay();
            // ResetDay chose sun or moon from isNight; this forces the day view for the phase
            // being started.
            dayNightToggle.ToggleDay(true);
        }
        else
        {
            //Restart cycle
            elapsedTime = 0;
            currentDay = timerSettings.startingDay;
            isNight = false;
            dayText.SetButtonText("Start");
            clockScreen.SetNextScreen(MenuController.MenuScreens.MainMenu);
            clockScreen.StartFade(true);
        }
    }

    public void ChangeHourText()
    {
        // The night phase begins at startingHour + numberOfHours: with start 6 and 12 hours, 3
        // hours into the night gives 21, shown as 9, and both 0 and 12 show as 12.
        int timeValue = (isNight ? timerSettings.startingHour + timerSettings.numberOfHours : timerSettings.startingHour) + (int)(elapsedTime / 3600);
        hourText.text = (timeValue % 12 == 0 ? 12 : timeValue % 12).ToString();

        // On the last day the run stops as soon as the hour of day reaches lastDayHour; when that
        // equals startingHour, the run instead ends at a phase end in UpdateTime.
        if (currentDay == timerSettings.numberOfDays && timeValue % 24 == timerSettings.lastDayHour && timerSettings.lastDayHour != timerSettings.startingHour)
        {
            buttonActive = true;
            startButton.enabled = true;
            cameraAnimation.ResetCamera();
            dayText.SetButtonText("Finished");
        }
    }

    public void CheckForShrinkingScreen()
    {
        float remainingTime = 0;
        if (isNight)
        {
            if (currentDay == timerSettings.numberOfDays && timerSettings.lastDayHour != timerSettings.startingHour)
            {
                // On the last night the bell counts toward lastDayHour: start 6, 12 hours and last
                // 2 give 24 - 12 - 4 = 8 hours of night.
                float lastHour = ((timerSettings.numberOfDays - (currentDay - 1)) * 24) - timerSettings.numberOfHours - (timerSettings.lastDayHour <= timerSettings.startingHour ? timerSettings.startingHour - timerSettings.lastDayHour : 24 - (timerSettings.lastDayHour - timerSettings.startingHour));
                remainingTime = (float)((lastHour * 3600) - elapsedTime);
            }
            else
            {
                remainingTime = (float)(((24 - timerSettings.numberOfHours) * 3600) - elapsedTime);
            }
        }
        else
        {
            if (currentDay == timerSettings.numberOfDays && timerSettings.lastDayHour != timerSettings.startingHour + timerSettings.numberOfHours)
            {
                // On the last day the end is 24 minus the cut-off hours, used only when it falls
                // within the day phase; start 6 and last 14 give 8.
                float lastHour = ((timerSettings.numberOfDays - (currentDay - 1)) * 24) - (timerSettings.lastDayHour <= timerSettings.startingHour ? timerSettings.startingHour - timerSettings.lastDayHour : 24 - (timerSettings.lastDayHour - timerSettings.startingHour));
                if (lastHour <= timerSettings.numberOfHours)
                {
                    remainingTime = (float)((lastHour * 3600) - elapsedTime);
                }
                else
                {
                    remainingTime = (float)((timerSettings.numberOfHours * 3600) - elapsedTime);
                }
            }
            else
            {
                remainingTime = (float)((timerSettings.numberOfHours * 3600) - elapsedTime);
            }
        }

        // ResetDay sets the limit to 1800 s, so the bell first tolls 30 minutes before the end of
        // a phase. Each toll moves the limit 300 s earlier, so it repeats every 5 minutes. Only
        // nights shrink the camera, and not once the run has stopped.
        if (remainingTime <= shrinkLimit)
        {
            AudioManager.instance.PlaySFX("BellTolls");
            shrinkLimit -= 300;

            if (isNight && !buttonActive) cameraAnimation.ScaleCamera();
        }
    }

    public void ResetDay()
    {
        // elapsedTime must be 0 before UpdateTime runs, and shrinkLimit returns to the 30-minute
        // mark for the new phase.
        dayNightToggle.ToggleDay(!isNight);
        elapsedTime = 0;
        shrinkLimit = 1800;
        cameraAnimation.ResetCamera();
        UpdateTime();
    }

    /// <summary>
    /// Rewinds to a paused run on the starting day, by day; the camera and bell mark are reset by
    /// ResetDay once Start is clicked.
    /// </summary>
    public void SetTimerSettings(TimerSettings newSettings)
    {
        timerSettings = newSettings;
        currentDay = timerSettings.startingDay;
        elapsedTime = 0;
        isNight = false;
        buttonActive = true;
        startButton.enabled = true;
    }
}
