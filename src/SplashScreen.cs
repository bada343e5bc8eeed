/*
 * Leaves the splash screen when Enter on the main keyboard or the keypad is pressed, playing a
 * sound and starting the fade-out that MenuController follows.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
    [SerializeField] private MenuScreenUtility splashScreen;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
        {
            NextScreen();
        }
    }

    public void NextScreen()
    {
        AudioManager.instance.PlaySFX("EnterPressed");
        splashScreen.StartFade(true);
    }
}
