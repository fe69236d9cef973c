/*
 * Turns a button placed under a numeric input field into a step arrow. An arrow left of the field
 * subtracts the value in incrementText; one right of it adds that value.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DebugArrows : MonoBehaviour
{
    public bool scrollRight;

    private TMP_InputField attachedText;
    public TMP_InputField incrementText;

    void Start()
    {
        attachedText = transform.parent.GetComponent<TMP_InputField>();
        if (attachedText.transform.position.x > transform.position.x)
        {
            scrollRight = false;
        }
        else
        {
            scrollRight = true;
        }

        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            Debug.Log(attachedText.text + " " + incrementText.text);
            int signFactor = scrollRight == true ? 1 : -1;
            // For example, 5 with an increment of 0.5 on a left arrow gives 4.5; text that
            // float.Parse cannot read throws.
            float value = float.Parse(attachedText.text) + float.Parse(incrementText.text) * signFactor;
            attachedText.text = value.ToString();
        });
    }

    
}
