/*
 * Writes labels onto one button's TextMeshPro text: an English ordinal for a day number, fixed
 * words for the last day and for starting, or any given string.
 */
using TMPro;
using UnityEngine;

public class ChangeButtonText : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI buttonText;

    public void DayText(int dayNumber)
    {
        string endingText = dayNumber.ToString();

        // Checked first so that 11, 12, 13, 111 and 112 get th instead of st, nd or rd, while 21
        // still gives 21st and 22 gives 22nd.
        if (dayNumber % 100 >= 11 && dayNumber % 100 <= 13)
        {
            endingText += "th";
        }
        else if (dayNumber % 10 == 1)
        {
            endingText += "st";
        }
        else if (dayNumber % 10 == 2)
        {
            endingText += "nd";
        }
        else if (dayNumber % 10 == 3)
        {
            endingText += "rd";
        }
        else
        {
            endingText += "th";
        }

        buttonText.text = endingText;
    }

    public void SetLastDay()
    {
        buttonText.text = "Last";
    }

    public void SetStartText()
    {
        buttonText.text = "Start";
    }

    public void SetButtonText(string text)
    {
        buttonText.text = text;
    }
}
