/*
 * Scales a dfLabel's text to fill the label's width, recomputing on Awake and whenever the label's
 * text or size changes.
 */
using UnityEngine;

public class dfAutoScaleText : MonoBehaviour
{

    private dfLabel label;

    void Awake()
    {

        label = GetComponent<dfLabel>();

        ScaleLabelWidth(label.Width);

        label.TextChanged += label_TextChanged;

        label.SizeChanged += label_SizeChanged;
    }

    void label_SizeChanged(dfControl control, Vector2 value)
    {

        ScaleLabelWidth(label.Width);
    }

    void label_TextChanged(dfControl control, string value)
    {

        ScaleLabelWidth(label.Width);

    }

    private void ScaleLabelWidth(float maxWidth)
    {

        label.TextScale = 1;

        float textWidth = label.Font.ObtainRenderer().MeasureString(label.Text).x;

        // Empty text measures 0 and returns here with the scale left at 1, so there is no division
        // by zero; otherwise, a width of 100 over text measuring 250 gives 0.4.
        if (textWidth <= 0)
        {
            return;
        }

        label.TextScale = maxWidth / textWidth;

    }

}
