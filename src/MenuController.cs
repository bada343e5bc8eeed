/*
 * Links five menu screens into fade-driven navigation: each MenuScreenUtility raises screenChanged
 * when its fade-out ends, and NextScreen then hides it, shows the screen it asked for and starts
 * that screen's fade-in. Buttons choose a destination by calling SetNextScreen before starting a
 * fade-out.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    [SerializeField] private MenuScreenUtility splashMenu;
    [SerializeField] private MenuScreenUtility mainMenu;
    [SerializeField] private MenuScreenUtility optionsMenu;
    [SerializeField] private MenuScreenUtility clockMenu;
    [SerializeField] private MenuScreenUtility creditsMenu;

    private void Start()
    {
        SetMenuFunctions();
    }

    /// <summary>
    /// Runs once from Start. The next screens set here are defaults that button handlers overwrite,
    /// and StartFade(true) leaves these four screens non-interactable until NextScreen fades them
    /// in.
    /// </summary>
    public void SetMenuFunctions()
    {
        splashMenu.SetNextScreen(MenuScreens.MainMenu);
        splashMenu.screenChanged += NextScreen;

        mainMenu.SetNextScreen(MenuScreens.OptionsMenu);
        mainMenu.StartFade(true);
        mainMenu.screenChanged += NextScreen;

        optionsMenu.SetNextScreen(MenuScreens.MainMenu);
        optionsMenu.StartFade(true);
        optionsMenu.screenChanged += NextScreen;

        clockMenu.SetNextScreen(MenuScreens.MainMenu);
        clockMenu.StartFade(true);
        clockMenu.screenChanged += NextScreen;

        creditsMenu.SetNextScreen(MenuScreens.MainMenu);
        creditsMenu.StartFade(true);
        creditsMenu.screenChanged += NextScreen;
    }

    public void NextScreen(MenuScreenUtility currentScreen, MenuScreens nextScreen)
    {
        currentScreen.gameObject.SetActive(false);
        // Unknown values fall back to the main menu.
        MenuScreenUtility menuScreen = nextScreen switch
        {
            MenuScreens.MainMenu => mainMenu,
            MenuScreens.OptionsMenu => optionsMenu,
            MenuScreens.ClockMenu => clockMenu,
            MenuScreens.CreditsMenu => creditsMenu,
            _ => mainMenu
        };
        menuScreen.gameObject.SetActive(true);
        menuScreen.StartFade(false);
    }

    public enum MenuScreens
    {
        MainMenu,
        OptionsMenu,
        ClockMenu,
        CreditsMenu
    }
}
