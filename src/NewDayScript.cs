/*
 * Fills and animates the dawn or night announcement card: ChangeText spells the day number in
 * English words, turns it into an ordinal, writes the hours remaining and fires the animator
 * trigger. The night flag it stores decides which sound PlayEndSFX plays, so ChangeText must run
 * before it.
 */
using TMPro;
using UnityEngine;

public class NewDayScript : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI beginningText;
    [SerializeField] private TextMeshProUGUI dayText;
    [SerializeField] private TextMeshProUGUI remainingText;
    [SerializeField] private Animator newDayAnimator;
    private bool SFXIsNight;

    /// <summary>
    /// Index 0 is a placeholder so each word sits at its digit's index.
    /// </summary>
    readonly string[] singleDigit = { string.Empty, "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };
    readonly string[] teenDigits = { "Ten", "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
    /// <summary>
    /// Starts at twenty, so a tens digit d is read at d - 2.
    /// </summary>
    readonly string[] tenDigits = { "Twenty", "Thirty", "Fourty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };
    readonly string[] thousandDigits = { string.Empty, "Hundred", "Thousand", "Million", "Billion" };

    public void StartAnimation()
    {
        newDayAnimator.SetTrigger("PlayAnimation");
    }

    public void PlaySoundEffect()
    {
        AudioManager.instance.PlaySFX("ScreenAppears");
    }

    public void PlayEndSFX()
    {
        if (SFXIsNight)
        {
            AudioManager.instance.PlaySFX("NightEnters");
        }
        else
        {
            AudioManager.instance.PlaySFX("MorningEnters");
        }
    }

    public void ChangeText(int dayNum, bool isNight, int hoursRemain, bool finalDay = false)
    {
        SFXIsNight = isNight;

        beginningText.text = isNight ? "Night of" : "Dawn of";
        string dayOfString = RecursiveNumberConverter(dayNum, string.Empty, 0);

        // The final day reads Final whatever its number.
        if (finalDay)
        {
            dayOfString = "Final";
        }
        else
        {
            // Turns the last word into an ordinal by its spelling: Twenty becomes Twentieth, Eight
            // Eighth, Five and Twelve Fifth and Twelfth, One First, Two Second, Twenty Three
            // Twenty Third and Nine Ninth, while words such as Four or Seven simply gain th.
            if (dayOfString.Length > 2)
            {
                if (dayOfString[dayOfString.Length - 1] == 'y')
                {
                    dayOfString = dayOfString.Substring(0, dayOfString.Length - 1) + "ieth";
                }
                else if (dayOfString[dayOfString.Length - 1] == 't')
                {
                    dayOfString += "h";
                }
                else if (dayOfString[dayOfString.Length - 2] == 'v')
                {
                    dayOfString = dayOfString.Substring(0, dayOfString.Length - 2) + "fth";
                }
                else
                {
                    string endingString = dayOfString.Substring(dayOfString.Length - 3, 3);

                    if (endingString == "One")
                    {
                        dayOfString = dayOfString.Substring(0, dayOfString.Length - 3) + "First";
                    }
                    else if (endingString == "Two")
                    {
                        dayOfString = dayOfString.Substring(0, dayOfString.Length - 3) + "Second";
                    }
                    else if (endingString == "ree")
                    {
                        // Cutting five characters drops the whole word Three and keeps any words
                        // before it.
                        dayOfString = dayOfString.Substring(0, dayOfString.Length - 5) + "Third";
                    }
                    else if (endingString == "ine")
                    {
                        dayOfString = dayOfString.Substring(0, dayOfString.Length - 1) + "th";
                    }
                    else
                    {
                        dayOfString += "th";
                    }
                }
            }
        }

        dayText.text = "The " + dayOfString + " Day";
        remainingText.text = "-" + hoursRemain.ToString() + " Hours Remain-";

        StartAnimation();
    }

    public string RecursiveNumberConverter(int number, string leftDigits, int thousands)
    {
        if (number == 0)
        {
            // Zero adds nothing, so a multiple of ten such as 20 comes back as just Twenty from
            // the inner call.
            return leftDigits;
        }

        if (leftDigits.Length > 0)
        {
            leftDigits += " ";
        }

        if (number < 10)
        {
            leftDigits += singleDigit[number];
        }
        else if (number < 20)
        {
            leftDigits += teenDigits[number - 10];
        }
        else if (number < 100)
        {
            // Trace for 23: the inner call gets 3 with Twenty as its left part and returns Twenty
            // Three; 115 likewise becomes One Hundred Fifteen.
            leftDigits += RecursiveNumberConverter(number % 10, tenDigits[(number / 10) - 2], 0);
        }
        else if (number < 1000)
        {
            leftDigits += RecursiveNumberConverter(number % 100, singleDigit[number / 100] + " Hundred", 0);
        }
        else
        {
            leftDigits += RecursiveNumberConverter(number % 1000, string.Empty, thousands + 1);
        }

        // ChangeText passes 0 and every call below 1000 passes 0 on, so the suffix added here is
        // empty for those numbers.
        return leftDigits + thousandDigits[thousands];
    }
}
