/*
 * Shows one stat as three stacked sliders: normal holds the committed value, a gain preview raises
 * green above it, and a loss preview lowers normal while red keeps the old value. A signed
 * difference label sits at the slider handle. Init sets the committed value, ModifyStat previews a
 * target, and ApplyChanges or RevertChanges commit or discard it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StatsBar : MonoBehaviour
{
    [SerializeField] Slider normal;
    [SerializeField] Slider green;
    [SerializeField] Slider red;

    [SerializeField] TextMeshProUGUI currValueText;
    [SerializeField] TextMeshProUGUI incrementText;

    Slider[] sliders;
    public int savedValue { get; private set; }

    public void Init(int currValue, int maxValue)
    {
        sliders = new Slider[3] { normal, green, red };

        foreach (var slider in sliders)
        {
            slider.maxValue = maxValue;
            slider.value = currValue;
        }

        currValueText.text = "" + normal.value;
        savedValue = currValue;
        AlignIncrementText(normal, 0);

    }
    public void ModifyStat(int statValue)
    {
        // Targets are clamped to 0..maxValue; only an in-range target equal to the saved value
        // returns early. Example: with saved 3, target 5 gives green 5 and "+2", while target 1
        // gives normal 1, red 3 and "-2".
        int clampedValue = statValue;

        if(clampedValue > normal.maxValue)
        {
            clampedValue = (int)normal.maxValue;
        }
        else if(clampedValue < 0)
        {
            clampedValue = 0;
        }
        else if(clampedValue == savedValue)
        {
            return;
        }

        if (clampedValue > savedValue)
        {
            normal.value = savedValue;
            red.value = savedValue;
            green.value = clampedValue;
            AlignIncrementText(green, clampedValue - savedValue);
        }
        else
        {
            normal.value = clampedValue;
            red.value = savedValue;
            green.value = clampedValue;
            AlignIncrementText(red, clampedValue - savedValue);
        }

        if(clampedValue > savedValue)
        {
            incrementText.text = '+' + incrementText.text;
        }

        currValueText.text = "" + clampedValue;
    }

    /// <summary>
    /// Adds increment to the number already in the label, so the label must hold an integer and be
    /// reset to 0 between previews, as ApplyChanges and RevertChanges do. Above 75% of max (for
    /// example 8 of 10), the pivot moves right so the label extends left from the handle.
    /// </summary>
    void AlignIncrementText(Slider slider, int increment = 0)
    {
        incrementText.gameObject.SetActive(true);

        incrementText.text = "" + (System.Int32.Parse(incrementText.text) + increment);

        if (slider.value > slider.maxValue / 100f * 75f)
        {
            incrementText.rectTransform.pivot = new Vector2(1, 0.5f);
        }
        else
        {
            incrementText.rectTransform.pivot = new Vector2(0f, 0.5f);
        }
        incrementText.transform.position = slider.handleRect.position;

    }

    public void ApplyChanges()
    {
        // Commits a gain by lifting normal and red to green, or a loss by dropping red to normal.
        if(green.value > normal.value)
        {
            normal.value = green.value;
            red.value = green.value;
        }
        else
        {
            red.value = normal.value;
        }
        savedValue = (int)normal.value;
        currValueText.color = Color.white;
        currValueText.text = "" + normal.value;
        incrementText.text = "0";
        incrementText.gameObject.SetActive(false);
    }
    public void RevertChanges()
    {
        foreach (var item in sliders)
        {
            item.value = savedValue;
        }
        currValueText.color = Color.white;
        AlignIncrementText(normal, 0);

        incrementText.text = "" + 0;
        currValueText.text = "" + savedValue;
        incrementText.gameObject.SetActive(false);
    }


}
