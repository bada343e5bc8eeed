/*
 * Fades one menu's CanvasGroup in or out at one alpha unit per second of scaled time, and reports
 * the end of a fade-out through screenChanged together with the stored destination.
 */
using UnityEngine;

public class MenuScreenUtility : MonoBehaviour
{
    [SerializeField] private CanvasGroup canvasGroup;
    private bool fadeOut;
    private MenuController.MenuScreens nextScreen;

    private void Update()
    {
        if (!fadeOut && canvasGroup.alpha < 1)
        {
            canvasGroup.alpha = Mathf.Clamp(canvasGroup.alpha + Time.deltaTime, 0, 1);
            if (canvasGroup.alpha >= 1)
            {
                // Input turns on only once the screen is fully opaque; StartFade(true) turns it
                // off at once.
                canvasGroup.interactable = true;
            }
        }
        else if (fadeOut && canvasGroup.alpha > 0)
        {
            canvasGroup.alpha = Mathf.Clamp(canvasGroup.alpha - Time.deltaTime, 0, 1);
            if (canvasGroup.alpha == 0)
            {
                // Raised only when alpha reaches exactly 0, which the clamp makes reachable; a
                // subscriber must exist by then or the call throws. With fadeOut cleared, the
                // screen fades back in if it stays active.
                screenChanged(this, nextScreen);
                fadeOut = false;
            }
        }
    }

    public void StartFade(bool isFadeOut)
    {
        fadeOut = isFadeOut;
        if (fadeOut) canvasGroup.interactable = false;
    }

    public void SetNextScreen(MenuController.MenuScreens newScreen)
    {
        nextScreen = newScreen;
    }

    public event EndScreenTransition screenChanged;
    public delegate void EndScreenTransition(MenuScreenUtility menuScreen, MenuController.MenuScreens screens);
}
