/*
 * Main-menu button handlers: each navigating button records its target screen and then fades the
 * main menu out, and MenuController swaps screens once the fade ends. Quit exits the application.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour
{
    [SerializeField] private MenuScreenUtility mainMenuScreen;

    public void StartPressed()
    {
        mainMenuScreen.SetNextScreen(MenuController.MenuScreens.ClockMenu);
        NextScreen();
    }

    public void OptionsPressed()
    {
        mainMenuScreen.SetNextScreen(MenuController.MenuScreens.OptionsMenu);
        NextScreen();
    }

    public void QuitPressed()
    {
        Application.Quit();
    }

    public void CreditsPressed()
    {
        mainMenuScreen.SetNextScreen(MenuController.MenuScreens.CreditsMenu);
        NextScreen();
    }

    public void NextScreen()
    {
        mainMenuScreen.StartFade(true);
    }
}
