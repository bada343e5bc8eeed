/*
 * Shrinks the main camera's viewport around the screen centre by a further 7% of each screen
 * dimension per ScaleCamera call; ResetCamera restores the full screen and clears the step count.
 */
using UnityEngine;

public class CameraAnimation : MonoBehaviour
{
    [SerializeField] private Camera mainCamera;
    private const float PERCENT_AMOUNT = 0.07f;
    [SerializeField] private int multiplier;

    public void ScaleCamera()
    {
        multiplier += 1;
        // With a 1000 by 800 screen and multiplier 1 this gives x 35, y 28, width 930 and height
        // 744.
        mainCamera.pixelRect = new Rect((Screen.width * (PERCENT_AMOUNT * multiplier)) / 2, (Screen.height * (PERCENT_AMOUNT * multiplier)) / 2, Screen.width - (Screen.width * (PERCENT_AMOUNT * multiplier)), Screen.height - (Screen.height * (PERCENT_AMOUNT * multiplier)));
    }

    public void ResetCamera()
    {
        mainCamera.pixelRect = new Rect(0, 0, Screen.width, Screen.height);
        multiplier = 0;
    }
}
