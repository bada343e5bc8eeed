/*
 * Collects clock options from the settings screen into one TimerSettings, starting from the same
 * defaults HourTimer uses, and hands it to HourTimer when confirmed. Each text setter parses its
 * input and checks it against its range and the other stored values; on success it stores the
 * value and clears the error line, on failure the old value stays and errorText says why. Because
 * the values depend on each other, the order in which a user changes them can decide whether a
 * change is accepted. Two sliders set mixer volumes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Audio;

public class SettingsScreenScript : MonoBehaviour
{
    [SerializeField] private HourTimer setupScript;
    [SerializeField] private TextMeshProUGUI errorText;
    [SerializeField] private AudioMixer mixer;
    [SerializeField] private MenuScreenUtility settingScreen;
    private TimerSettings timerSettings = new TimerSettings();

    /// <summary>
    /// Defaults: nights on, 3 days of 12 daylight hours starting on day 1 at hour 6, time scale 1
    /// and last hour 6.
    /// </summary>
    private void Awake()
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

    /// <summary>
    /// Without nights, lastDayHour must fall within the day window after startingHour, wrapping
    /// past 24. Example: start 20, 8-hour days, last 2 gives 24 - 18 = 6 ≤ 8, so it is accepted.
    /// Enabling nights needs no check.
    /// </summary>
    public void SetIsNight(bool isNight)
    {
        if (isNight
            || (timerSettings.lastDayHour > timerSettings.startingHour && timerSettings.lastDayHour <= timerSettings.startingHour + timerSettings.numberOfHours)
            || (timerSettings.lastDayHour <= timerSettings.startingHour && (24 - (timerSettings.startingHour - timerSettings.lastDayHour)) <= timerSettings.numberOfHours))
        {
            timerSettings.SetNight(isNight);
        }
        else
        {
            errorText.SetText("Last Day Hour is not set within the day hours");
        }
    }

    public void SetNumberOfDays(string numberOfDays)
    {
        // Any parse failure, including overflow or null input, lands in the catch and is reported
        // as not a number.
        try
        {
            int result = int.Parse(numberOfDays);
            if (result <= 0)
            {
                errorText.SetText("Number of days is not greater than 0");
            }
            else if (result < timerSettings.startingDay)
            {
                errorText.SetText("Number of days is less than starting day");
            }
            else
            {
                timerSettings.SetNumberOfDays(result);
                errorText.SetText(string.Empty);
            }
        }
        catch
        {
            errorText.SetText("Number of days is not a number");
        }
    }

    public void SetNumberOfHours(string numberOfHours)
    {
        try
        {
            int result = int.Parse(numberOfHours);
            if (result <= 0)
            {
                errorText.SetText("Number of hours is not greater than 0");
            }
            else if (result > 24)
            {
                errorText.SetText("Number of hours is greater than 24");
            }
            else if (timerSettings.nightExists
                || (timerSettings.lastDayHour > timerSettings.startingHour && timerSettings.lastDayHour <= timerSettings.startingHour + result)
                || (timerSettings.lastDayHour <= timerSettings.startingHour && (24 - (timerSettings.startingHour - timerSettings.lastDayHour)) <= result))
            {
                timerSettings.SetNumberOfHours(result);
                errorText.SetText(string.Empty);
            }
            else
            {
                errorText.SetText("Last Day Hour is not set within the day hours");
            }
        }
        catch
        {
            errorText.SetText("Number of hours is not a number");
        }
    }

    public void SetStartingDay(string startingDay)
    {
        try
        {
            int result = int.Parse(startingDay);
            if (result <= 0)
            {
                errorText.SetText("Starting day is not greater than 0");
            }
            else if (result > timerSettings.numberOfDays)
            {
                errorText.SetText("Starting day is greater than number of days, set number of days first");
            }
            else
            {
                timerSettings.SetStartingDay(result);
                errorText.SetText(string.Empty);
            }
        }
        catch
        {
            errorText.SetText("Starting day is not a number");
        }
    }

    public void SetStartingHour(string startingHour)
    {
        try
        {
            int result = int.Parse(startingHour);
            if (result <= 0)
            {
                errorText.SetText("Starting hour is not greater than 0");
            }
            else if (result > 24)
            {
                errorText.SetText("Starting hour is greater than 24");
            }
            else if (timerSettings.nightExists
                || (timerSettings.lastDayHour > result && timerSettings.lastDayHour <= result + timerSettings.numberOfHours)
                || (timerSettings.lastDayHour <= result && (24 - (result - timerSettings.lastDayHour)) <= timerSettings.numberOfHours))
            {
                timerSettings.SetStartingHour(result);
                errorText.SetText(string.Empty);
            }
            else
            {
                errorText.SetText("Last Day Hour is not set within the day hours");
            }
        }
        catch
        {
            errorText.SetText("Starting hour is not a number");
        }
    }

    public void SetLastHour(string lastHour)
    {
        try
        {
            int result = int.Parse(lastHour);
            if (result <= 0)
            {
                errorText.SetText("Last day hour is not greater than 0");
            }
            else if (result > 24)
            {
                errorText.SetText("Last day hour is greater than 24");
            }
            else if (timerSettings.nightExists
                || (result > timerSettings.startingHour && result <= timerSettings.startingHour + timerSettings.numberOfHours)
                || (result <= timerSettings.startingHour && (24 - (timerSettings.startingHour - result)) <= timerSettings.numberOfHours))
            {
                timerSettings.SetLastDayHour(result);
                errorText.SetText(string.Empty);
            }
            else
            {
                errorText.SetText("Last Day Hour is not set within the day hours");
            }
        }
        catch
        {
            errorText.SetText("Last day hour is not a number");
        }
    }

    public void SetTimeScale(string timeScale)
    {
        try
        {
            // float.Parse follows the current culture's decimal separator.
            float result = float.Parse(timeScale);
            if (result <= 0)
            {
                errorText.SetText("Time scale is not greater than 0");
            }
            else
            {
                timerSettings.SetTimeScale(result);
                errorText.SetText(string.Empty);
            }
        }
        catch
        {
            errorText.SetText("Time scale is not a number");
        }
    }

    public void SetMusicVolume(float volume)
    {
        // Converts the linear slider value to decibels: 1 gives 0 dB, 0.5 about -6 dB and 0.1
        // gives -20 dB; the mixer must expose a parameter by this name.
        mixer.SetFloat("musicVolume", Mathf.Log10(volume) * 20);
    }

    public void SetSFXVolume(float volume)
    {
        mixer.SetFloat("sfxVolume", Mathf.Log10(volume) * 20);
    }

    public void SetSettings()
    {
        // The timer receives the settings before this screen fades out toward the clock screen.
        setupScript.SetTimerSettings(timerSettings);
        settingScreen.SetNextScreen(MenuController.MenuScreens.ClockMenu);
        settingScreen.StartFade(true);
    }

    public void BackToMainMenu()
    {
        settingScreen.SetNextScreen(MenuController.MenuScreens.MainMenu);
        settingScreen.StartFade(true);
    }
}
