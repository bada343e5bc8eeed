/*
 * Shows the sun object by day and the moon object otherwise, never both.
 */
using UnityEngine;

public class DayNightToggle : MonoBehaviour
{
    [SerializeField] private GameObject sunObject;
    [SerializeField] private GameObject moonObject;

    public void ToggleDay(bool isDay)
    {
        sunObject.SetActive(isDay);
        moonObject.SetActive(!isDay);
    }
}
