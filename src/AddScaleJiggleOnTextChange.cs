/*
 * Triggers a scale jiggle whenever the shown text changes. Numeric text jiggles +3 when the number
 * rose and -3 otherwise. Non-numeric text gives a fixed jiggle of 10.
 */
using UnityEngine;
using TMPro;

public class AddScaleJiggleOnTextChange : MonoBehaviour
{
    ScaleJiggle scaleJiggle;
    TextMeshProUGUI text;
    string lastText;
    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
        scaleJiggle= GetComponent<ScaleJiggle>();

        lastText = text.text;
    }
    bool first = true;
    // Update is called once per frame
    void Update()
    {
        if(text.text != lastText)
        {
            // The first change after Start is skipped, so the text being filled in initially does
            // not jiggle.
            if (first == true)
            {
                first = false;
            }
            else
            {
                if (int.TryParse(text.text,out int num))
                {

                    // Previous text that is not a number counts as 0.
                    int.TryParse(lastText, out int lastNum);

                    float dir = (num - lastNum) * 0.2f;
                    // Only the sign matters: "5" to "7" gives 0.4 and so +3, while an equal or
                    // smaller number gives -3.
                    dir = dir > 0 ? 3 : -3;

                    scaleJiggle.AddForce(dir * 1);
                }
                else
                {
                    scaleJiggle.AddForce(10);
                }
            }
        }
        lastText = text.text;
    }
}
