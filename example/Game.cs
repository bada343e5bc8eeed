/*
 * Builds a small scene of menu screens, a clock, audio and a camera on the engine classes, then
 * drives it by text commands. Build runs once through Engine.Load. It creates the objects, sets
 * each script's serialized fields through Wire and fills controls with the handlers for each
 * screen. Run parses one command and then presses a key, advances frames or calls a handler of the
 * shown screen. Show reports that screen, the queued messages, the sounds started since the last
 * report and the mixer levels. The messages and sounds buffers are shared, and each Show empties
 * them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the scene the scripts imply, as a scene file would, runs it on
/// the stand-in's frame loop and takes typed commands. A click, field, toggle or slider reaches
/// only the shown screen, and only while its CanvasGroup is interactable.
/// </summary>
public class Game
{
    /// <summary>
    /// One frame is 1/64 s, a power of two, so frame times add with no rounding drift: "wait 2" is
    /// exactly 128 frames and Time.time lands on 2.0.
    /// </summary>
    public const float FrameTime = 1f / 64;
    /// <summary>
    /// Set through Application.quitting; Program stops reading commands once it is true, and Show
    /// then ends its text with Quit.
    /// </summary>
    public bool quit;
    public HourTimer timer;
    public AudioManager audioManager;
    public Camera mainCamera;
    public Canvas canvas;
    public AudioMixer mixer;
    public ChangeButtonText buttonText;
    public NewDayScript newDayScript;
    public TextMeshProUGUI buttonLabel, dayText;
    /// <summary>
    /// Screens in the order MakeScreen made them, Title first, so screens[0] is the title that Show
    /// marks with "press enter".
    /// </summary>
    private readonly List<MenuScreenUtility> screens = new List<MenuScreenUtility>();
    /// <summary>
    /// For each screen, its commands keyed by their first two words, such as "type days"; the
    /// handler receives the rest of the line, or an empty string.
    /// </summary>
    private readonly Dictionary<MenuScreenUtility, Dictionary<string, Action<string>>> controls = new Dictionary<MenuScreenUtility, Dictionary<string, Action<string>>>();
    /// <summary>
    /// Notices written by Run, Slider and the handlers, printed and emptied by the next Show.
    /// </summary>
    private readonly StringBuilder messages = new StringBuilder();
    private TextMeshProUGUI errorText, hourText, beginningText, remainingText;
    private GameObject sun;

    public Game()
    {
        // Each Game adds this handler to the static event, so a quit raised by the scripts sets
        // quit here.
        Application.quitting += () => quit = true;
        // Load removes any earlier scene and runs Build while loading, so no Awake or OnEnable
        // runs until Build returns; then active objects wake in the order their components were
        // added.
        Engine.Load(Build);
    }

    private void Build()
    {
        // Set before the camera is made, since Camera takes its starting pixelRect from the screen
        // size when it is constructed.
        Screen.width = 1920;
        Screen.height = 1080;
        GameObject audio = new GameObject("Audio");
        GameObject sfxPrefab = new GameObject("SFX");
        sfxPrefab.AddComponent<AudioSource>();
        // A prefab is an asset, kept out of the frame loop.
        sfxPrefab.SetActive(false);
        // The music AudioSource sits on the Audio object itself, which is where the tests fetch it
        // with GetComponent.
        audioManager = Wire(audio.AddComponent<AudioManager>(), "musicAudioSource", audio.AddComponent<AudioSource>(), "sfxPrefab", sfxPrefab);
        audioManager.musicClips = new List<AudioManager.AudioClipPair>();
        // Each clip is 44100 samples at 44100 Hz, so it is 1 s long; only its name shows in
        // Engine.sounds when it plays.
        audioManager.sfxClips = new[] { "EnterPressed", "BellTolls", "ScreenAppears", "NightEnters", "MorningEnters" }
            .Select(clipName => new AudioManager.AudioClipPair { name = clipName, clip = AudioClip.Create(clipName, 44100, 1, 44100, false) }).ToList();
        // Only these two parameters are exposed, and both start at 0 dB; a SetFloat on any other
        // name returns false.
        mixer = new AudioMixer("musicVolume", "sfxVolume");

        GameObject cameraObject = new GameObject("Main Camera");
        mainCamera = cameraObject.AddComponent<Camera>();
        CameraAnimation cameraAnimation = Wire(cameraObject.AddComponent<CameraAnimation>(), "mainCamera", mainCamera);

        GameObject canvasObject = new GameObject("Canvas");
        canvas = canvasObject.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = mainCamera;

        // The title is the only screen made visible; every other screen starts inactive,
        // transparent and not interactable.
        MenuScreenUtility title = MakeScreen("Title", canvasObject, true);
        // The title has no controls, so it reacts only to the enter and keypad commands, which
        // arrive as key presses.
        Wire(title.gameObject.AddComponent<SplashScreen>(), "splashScreen", title);

        MenuScreenUtility mainMenu = MakeScreen("Main menu", canvasObject, false);
        MainMenuScript mainMenuScript = Wire(mainMenu.gameObject.AddComponent<MainMenuScript>(), "mainMenuScreen", mainMenu);
        // These handlers call the script directly, because Run has already checked that this
        // screen is shown and interactable.
        controls[mainMenu]["click start"] = _ => mainMenuScript.StartPressed();
        controls[mainMenu]["click options"] = _ => mainMenuScript.OptionsPressed();
        controls[mainMenu]["click credits"] = _ => mainMenuScript.CreditsPressed();
        controls[mainMenu]["click quit"] = _ => mainMenuScript.QuitPressed();

        MenuScreenUtility clock = MakeScreen("Clock", canvasObject, false);
        GameObject dial = MakeObject("Dial", clock.gameObject);
        hourText = MakeText("Hour", dial, string.Empty);
        GameObject startObject = MakeObject("Start", clock.gameObject);
        Button startButton = startObject.AddComponent<Button>();
        buttonLabel = MakeText("Label", startObject, "Start");
        GameObject toggle = MakeObject("Day and night", clock.gameObject);
        sun = MakeObject("Sun", toggle);
        GameObject moon = MakeObject("Moon", toggle);
        // The moon starts hidden, so a fresh clock reads "sun" in Show, which tests
        // sun.activeSelf.
        moon.SetActive(false);
        GameObject announcement = MakeObject("Announcement", clock.gameObject);
        beginningText = MakeText("Beginning", announcement, string.Empty);
        dayText = MakeText("Day", announcement, string.Empty);
        remainingText = MakeText("Remaining", announcement, string.Empty);
        // A "PlayAnimation" trigger plays this 2 s clip. PlaySoundEffect reaches the
        // announcement's scripts on the first Update, and PlayEndSFX arrives 128 frames later,
        // when playTime reaches 2 and the clip ends.
        Animator animator = announcement.AddComponent<Animator>();
        animator.clips["PlayAnimation"] = new AnimationClip
        {
            length = 2,
            events = new[] { new AnimationEvent { time = 0, functionName = "PlaySoundEffect" }, new AnimationEvent { time = 2, functionName = "PlayEndSFX" } }
        };
        // HourTimer sits on the clock screen's object and is given every part of the clock. Its
        // dayText field takes the ChangeButtonText on the start button, not the announcement's
        // dayText. buttonText and newDayScript are stored as they are wired.
        timer = Wire(clock.gameObject.AddComponent<HourTimer>(),
            "hourHand", MakeObject("Hour hand", clock.gameObject),
            "minuteHand", MakeObject("Minute hand", clock.gameObject),
            "hourText", hourText,
            "dayText", buttonText = Wire(startObject.AddComponent<ChangeButtonText>(), "buttonText", buttonLabel),
            "dayNightToggle", Wire(toggle.AddComponent<DayNightToggle>(), "sunObject", sun, "moonObject", moon),
            "newDayScript", newDayScript = Wire(announcement.AddComponent<NewDayScript>(), "beginningText", beginningText, "dayText", dayText, "remainingText", remainingText, "newDayAnimator", animator),
            "cameraAnimation", cameraAnimation,
            "startButton", startButton,
            "clockScreen", clock);
        controls[clock]["click start"] = _ =>
        {
            // Button carries no click logic of its own, so its enabled flag is honoured here; only
            // an enabled button reaches StartClicked.
            if (startButton.enabled)
            {
                timer.StartClicked();
            }
            else
            {
                messages.AppendLine("Start is not enabled while the clock runs");
            }
        };
        // Back fades the clock screen out directly; the tests expect the main menu to be taking
        // commands 2 s later.
        controls[clock]["click back"] = _ => clock.StartFade(true);

        MenuScreenUtility settings = MakeScreen("Settings", canvasObject, false);
        // Show prints this text under the settings screen as the current error.
        errorText = MakeText("Error", settings.gameObject, string.Empty);
        // setupScript is the clock's timer, which receives the settings when apply is clicked.
        SettingsScreenScript settingsScript = Wire(settings.gameObject.AddComponent<SettingsScreenScript>(), "setupScript", timer, "errorText", errorText, "mixer", mixer, "settingScreen", settings);
        // Each field handler gets the raw third word; parsing and range checks are the script's,
        // and it reports them through errorText.
        controls[settings]["type days"] = settingsScript.SetNumberOfDays;
        controls[settings]["type hours"] = settingsScript.SetNumberOfHours;
        controls[settings]["type startday"] = settingsScript.SetStartingDay;
        controls[settings]["type starthour"] = settingsScript.SetStartingHour;
        controls[settings]["type lasthour"] = settingsScript.SetLastHour;
        controls[settings]["type scale"] = settingsScript.SetTimeScale;
        // Any state but "off" switches nights on, and that includes a missing state, which arrives
        // as an empty string.
        controls[settings]["toggle nights"] = state => settingsScript.SetIsNight(state != "off");
        // Slider parses and clamps the number before the script sees it.
        controls[settings]["slide music"] = Slider(settingsScript.SetMusicVolume);
        controls[settings]["slide effects"] = Slider(settingsScript.SetSFXVolume);
        controls[settings]["click apply"] = _ => settingsScript.SetSettings();
        controls[settings]["click back"] = _ => settingsScript.BackToMainMenu();

        MenuScreenUtility credits = MakeScreen("Credits", canvasObject, false);
        controls[credits]["click back"] = _ => credits.StartFade(true);

        // Lives on its own object outside the canvas, so deactivating a screen never deactivates
        // the controller.
        Wire(new GameObject("Menu").AddComponent<MenuController>(), "splashMenu", title, "mainMenu", mainMenu, "optionsMenu", settings, "clockMenu", clock, "creditsMenu", credits);
        // Added last, so that it scales the canvas after the clock has moved the viewport.
        Wire(canvasObject.AddComponent<CanvasCameraScaler>(), "m_ReferenceResolution", new Vector2(1920, 1080));
    }

    /// <summary>
    /// The first screen in creation order whose own object is active; if several are active, the
    /// earliest made wins, and if none is active, First throws.
    /// </summary>
    public MenuScreenUtility shown => screens.First(screen => screen.gameObject.activeSelf);

    /// <summary>
    /// Runs one command and returns what the screen then shows.
    /// </summary>
    public string Run(string command)
    {
        // Splits into at most three parts and drops empty ones, so "type scale 3600 extra" gives
        // type, scale and "3600 extra".
        string[] words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // A blank line runs no frame and only reports.
        if (words.Length == 0)
        {
            return Show();
        }
        if (words[0] == "enter" || words[0] == "keypad")
        {
            // The key counts as pressed for exactly one frame, since Frame clears pressed at its
            // end; without this frame, the press would wait for the next command that runs one.
            Engine.Press(words[0] == "enter" ? KeyCode.Return : KeyCode.KeypadEnter);
            Engine.Frame(FrameTime);
        }
        else if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Waits are rounded to whole frames: 0.1 s is 6.4, so 6 frames (0.09375 s), and 12.1 s
            // is 774 frames. A wait whose number doesn't parse falls through and is reported as a
            // command the screen doesn't take.
            for (int frame = 0; frame < Math.Round(seconds / FrameTime); frame++)
            {
                Engine.Frame(FrameTime);
            }
        }
        else if (words.Length < 2 || !controls[shown].TryGetValue(words[0] + " " + words[1], out Action<string> control))
        {
            messages.AppendLine("The " + shown.name + " screen takes no \"" + command.Trim() + "\"");
        }
        else if (!shown.GetComponent<CanvasGroup>().interactable)
        {
            // A known command on a fading screen is dropped, not queued.
            messages.AppendLine("The " + shown.name + " screen takes nothing while it fades");
        }
        else
        {
            // Passes the remainder after the first two words, or an empty string when there is
            // none.
            control(words.Length > 2 ? words[2] : string.Empty);
        }
        return Show();
    }

    public string Show()
    {
        MenuScreenUtility screen = shown;
        // Messages move into the result and are cleared, so each one is printed once.
        StringBuilder text = new StringBuilder(messages.ToString());
        messages.Clear();
        if (quit)
        {
            // After a quit, only the pending messages and Quit are returned, with no screen line.
            return text + "Quit";
        }
        text.Append("[" + screen.name + (screen.GetComponent<CanvasGroup>().interactable ? "]" : "] (fading)"));
        // The title lists no commands, since it reacts only to enter and keypad.
        text.AppendLine(screen == screens[0] ? " press enter" : " takes: " + string.Join(", ", controls[screen].Keys));
        if (screen.name == "Settings")
        {
            text.AppendLine("  error: " + errorText.text);
        }
        // The clock screen is recognised as the object that carries the timer.
        if (screen == timer.GetComponent<MenuScreenUtility>())
        {
            Rect view = mainCamera.pixelRect;
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "  hour {0} | button {1} | {2} | {3} / {4} / {5}", hourText.text, buttonLabel.text, sun.activeSelf ? "sun" : "moon", beginningText.text, dayText.text, remainingText.text));
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "  viewport {0:F0},{1:F0} {2:F0}x{3:F0} | canvas scale {4:F2}", view.x, view.y, view.width, view.height, canvas.scaleFactor));
        }
        // Both names are exposed, so these read the levels last set, starting at 0 dB.
        mixer.GetFloat("musicVolume", out float music);
        mixer.GetFloat("sfxVolume", out float effects);
        // Lists the sounds started since the last Show, in order, then clears them, so each report
        // shows only what its command caused.
        text.AppendLine("  sounds: " + string.Join(", ", Engine.sounds));
        text.Append(string.Format(CultureInfo.InvariantCulture, "  mixer: musicVolume {0:F1} dB, sfxVolume {1:F1} dB", music, effects));
        Engine.sounds.Clear();
        return text.ToString();
    }

    /// <summary>
    /// A slider keeps its value within its range, whose minimum stays above 0.
    /// </summary>
    private Action<string> Slider(Action<float> onValueChanged)
    {
        // Out-of-range numbers are clamped, not refused: 0 and -3 reach the handler as 0.0001, and
        // 5 as 1. Only text that isn't a number is refused, and then the handler isn't called.
        return value =>
        {
            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
            {
                onValueChanged(Mathf.Clamp(number, 0.0001f, 1));
            }
            else
            {
                messages.AppendLine("A slider takes a number from 0.0001 to 1");
            }
        };
    }

    private MenuScreenUtility MakeScreen(string name, GameObject canvasObject, bool visible)
    {
        // A hidden screen is made inactive, transparent and not interactable together, so shown
        // and Run's fade check agree from the start; each screen also gets an empty control table.
        GameObject screenObject = MakeObject(name, canvasObject);
        CanvasGroup group = screenObject.AddComponent<CanvasGroup>();
        group.alpha = visible ? 1 : 0;
        group.interactable = visible;
        screenObject.SetActive(visible);
        MenuScreenUtility screen = Wire(screenObject.AddComponent<MenuScreenUtility>(), "canvasGroup", group);
        screens.Add(screen);
        controls[screen] = new Dictionary<string, Action<string>>();
        return screen;
    }

    private static GameObject MakeObject(string name, GameObject parent)
    {
        GameObject made = new GameObject(name);
        // Setting parent lists the new object under the parent's Transform, so it follows the
        // parent's activeInHierarchy.
        made.transform.parent = parent.transform;
        return made;
    }

    private static TextMeshProUGUI MakeText(string name, GameObject parent, string text)
    {
        TextMeshProUGUI made = MakeObject(name, parent).AddComponent<TextMeshProUGUI>();
        made.text = text;
        return made;
    }

    /// <summary>
    /// Sets serialized fields, given as name and value pairs, as the scene file would.
    /// </summary>
    private static T Wire<T>(T component, params object[] fields)
    {
        // Names and values alternate, so i steps by 2 and fields needs an even length. The lookup
        // is on T with public and non-public instance flags, and a name it can't find gives null,
        // which makes the SetValue call throw.
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }
}
