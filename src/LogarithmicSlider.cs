/*
 * Draws a horizontal slider with a base-10 logarithmic scale, using Vectrosity lines and Unity UI
 * text labels, and turns a horizontal position into a value on that scale. initSlider must run
 * first. It builds the base line, the marker line, the decade and sub-decade ticks and the labels,
 * and it stores the tick positions that setSlider later reads. setSlider (fed a click position
 * that checkSlider has accepted) and setSliderValue both clamp the value to the configured range,
 * store its log and call drawSlider. drawSlider stretches and colours the marker to match.
 * setActive shows or hides everything initSlider created.
 */
using UnityEngine;
using Vectrosity;

public class LogarithmicSlider
{
    private int width; //Width of the slider (x)
    private int height; //Height of the slider (y)
    private int x; //x value of the slider origin
    private int y; //y value of the slider origin

    private float[] stepPositionX; //Tick horizontal position
    private int numberSteps;
    /// <summary>
    /// For an end value of 5000 this is 5. For 1000 it is 1, which adds no extra step and no
    /// separate MAX label.
    /// </summary>
    private int mantissaEndValue; //If the base values are not (10^n), this is the mantissa value at the end of the slider

    private double minSliderValue;
    private double maxSliderValue;
    /// <summary>
    /// Cached once in initSlider. drawSlider divides by it, so the end value must be greater than
    /// 1.
    /// </summary>
    private double logMaxSliderValue;
    public double sliderValue = 1;
    /// <summary>
    /// Base-10 log of sliderValue, kept in step by setSlider and setSliderValue. drawSlider reads
    /// only this, never sliderValue; its initial 0 matches the initial value 1.
    /// </summary>
    private double sliderLogValue;
    private bool rounded;

    private VectorLine horizontalLine;
    private VectorLine[] verticalLines;
    private VectorLine sliderValueLine;

    private GameObject[] mantissaObjects;
    private UnityEngine.UI.Text[] mantissaTexts;
    private GameObject[] exponentObjects;
    private UnityEngine.UI.Text[] exponentTexts;
    private RectTransform objectRectTransfrom;

    private Color sliderColor;

    /// <summary>
    /// A slider of height 50 gets a 40-pixel margin at each end, and the scale runs only between
    /// the margins.
    /// </summary>
    private const double xMarginFactor = 0.8; //Factor (by height) of the inactive part of the slider

    //Initialize a logarithmic slider
    public void initSlider(int posX, int posY, int widthDest, int heightDest, double startValue, double endValue, bool roundValue, GameObject parentObject, Color color)
    {
        width = widthDest;
        height = heightDest;
        x = posX;
        y = posY;
        rounded = roundValue;

        minSliderValue = startValue;
        maxSliderValue = endValue;
        logMaxSliderValue = System.Math.Log10(maxSliderValue);

        sliderColor = color;

        //Draw the slider value line
        Vector2[] points;
        // drawSlider recomputes this same margin from height, so both must keep using the same
        // factor.
        int marginXSize = (int)(heightDest * xMarginFactor);
        points = new Vector2[2];
        // The marker starts as a stub height/10 pixels long at the left margin. drawSlider later
        // moves only its second point, so the point order matters.
        points[0] = new Vector2(x + marginXSize, (y - 0.75f * heightDest));
        points[1] = new Vector2(x + marginXSize + heightDest / 10, (y - 0.75f * heightDest));
        sliderValueLine = VectorLine.SetLine(Color.red, points);
        sliderValueLine.SetWidth(0.46f * heightDest);
        sliderValueLine.Draw();

        //Draw the slider base line
        points[0] = new Vector2(x + marginXSize, y - heightDest);
        points[1] = new Vector2(x + width - marginXSize, y - heightDest);
        horizontalLine = VectorLine.SetLine(sliderColor, points);
        horizontalLine.SetWidth(1.5f);
        horizontalLine.Draw();

        //Calculates the exponents
        int startExponent = (int)System.Math.Log10(startValue);
        int endExponent = (int)System.Math.Log10(endValue);

        //Calculates the mantissa end value (If the base values are not (10^n)
        mantissaEndValue = (int)(endValue / System.Math.Pow(10, endExponent) + 0.5);

        //Position in horizontal axis where the ticks will be drawn
        double stepSize = (width - 2 * marginXSize) / ((endExponent - startExponent) + System.Math.Log10(mantissaEndValue));

        //Calculated number of steps
        //Magnitude numbers (powers of 10)
        numberSteps = endExponent - startExponent + 1;
        
        //Add 1 for the max mantissa value at the end
        if (mantissaEndValue > 1) numberSteps++;

        stepPositionX = new float[numberSteps];
        // This leaves room for one major and eight minor ticks per decade plus a final tick. For 1
        // to 5000 it allocates 37 slots but fills 32 (4 major, 24 minor and 4 in the last partial
        // decade), so trailing entries stay null, which setActive allows for.
        verticalLines = new VectorLine[(numberSteps - 1) * 9 + 1];

        mantissaObjects = new GameObject[numberSteps];
        mantissaTexts = new UnityEngine.UI.Text[numberSteps];
        exponentObjects = new GameObject[numberSteps];
        exponentTexts = new UnityEngine.UI.Text[numberSteps];

        int i = 0;
        int lineIndex = 0;
        for (int exponent = startExponent; exponent <= endExponent; exponent++)
        {
            //Get the absolute X position
            stepPositionX[i] = (int)(x + marginXSize + exponent * stepSize);

            //Draw major ticks
            points[0] = new Vector2(stepPositionX[i], (y - heightDest));
            points[1] = new Vector2(stepPositionX[i], (y - heightDest / 2));
            verticalLines[lineIndex] = VectorLine.SetLine(sliderColor, points);
            verticalLines[lineIndex].SetWidth(2f);
            verticalLines[lineIndex].Draw();
            lineIndex++;

            //Draw 8 minor ticks
            for (int mantissa = 1; (mantissa < 9 && exponent < endExponent) || (mantissa < mantissaEndValue && exponent == endExponent); mantissa++)
            {
                int minorTickPosition = (int)(x + marginXSize + exponent * stepSize + stepSize * System.Math.Log10(1 + mantissa));

                points[0] = new Vector2(minorTickPosition, (y - heightDest));

                //If not last mantissa, draw smaller tick
                if (exponent == endExponent && mantissa == mantissaEndValue - 1)
                {
                    points[1] = new Vector2(minorTickPosition, (y - heightDest / 2));
                }
                else
                {
                    points[1] = new Vector2(minorTickPosition, (y - 2 * heightDest / 3));
                }

                verticalLines[lineIndex] = VectorLine.SetLine(sliderColor, points);
                verticalLines[lineIndex].SetWidth(2f);
                verticalLines[lineIndex].Draw();
                lineIndex++;
            }

            //Mantissa
            mantissaObjects[i] = new GameObject();
            mantissaObjects[i].name = "Logarithmic Slider M " + i;
            mantissaObjects[i].transform.SetParent(parentObject.transform);
            mantissaObjects[i].AddComponent<UnityEngine.UI.Text>();
            mantissaTexts[i] = mantissaObjects[i].GetComponent<UnityEngine.UI.Text>();
            mantissaTexts[i].fontSize = heightDest / 2;
            mantissaTexts[i].alignment = TextAnchor.MiddleCenter;
            mantissaTexts[i].color = sliderColor;

            objectRectTransfrom = mantissaObjects[i].GetComponent<RectTransform>();
            objectRectTransfrom.anchorMin = Vector2.zero;
            objectRectTransfrom.anchorMax = Vector2.zero;
            objectRectTransfrom.sizeDelta = new Vector2(3 * mantissaTexts[i].fontSize, 2 * mantissaTexts[i].fontSize);

            // The first step always reads 1. Later decade boundaries read 10 with a superscript
            // exponent, and the last boundary reads MAX when it is also the end value.
            if (i == 0)
            {
                mantissaTexts[i].text = "1";
            }
            else if(exponent == endExponent && mantissaEndValue == 1)
            {
                mantissaTexts[i].text = "MAX";
            }
            else
            {
                mantissaTexts[i].text = "10";
            }

            mantissaTexts[i].font = Resources.Load("unispace_rg") as Font;
            mantissaTexts[i].transform.position = new Vector3(stepPositionX[i], posY - 0.5f * mantissaTexts[i].fontSize, 0);

            //Exponent
            if (i != 0 && (exponent != endExponent || mantissaEndValue > 1))
            {
                exponentObjects[i] = new GameObject();
                exponentObjects[i].name = "Logarithmic Slider E " + i;
                exponentObjects[i].transform.SetParent(parentObject.transform);
                exponentObjects[i].AddComponent<UnityEngine.UI.Text>();
                exponentTexts[i] = exponentObjects[i].GetComponent<UnityEngine.UI.Text>();
                exponentTexts[i].fontSize = heightDest / 4;
                exponentTexts[i].alignment = TextAnchor.MiddleCenter;
                exponentTexts[i].color = sliderColor;

                objectRectTransfrom = exponentObjects[i].GetComponent<RectTransform>();
                objectRectTransfrom.anchorMin = Vector2.zero;
                objectRectTransfrom.anchorMax = Vector2.zero;
                objectRectTransfrom.sizeDelta = new Vector2(3 * exponentTexts[i].fontSize, 2 * exponentTexts[i].fontSize);

                exponentTexts[i].text = exponent.ToString();

                exponentTexts[i].font = Resources.Load("unispace_rg") as Font;
                // The exponent is placed right of and above the mantissa text so that it reads as
                // a superscript.
                exponentTexts[i].transform.position = new Vector3(stepPositionX[i] + mantissaTexts[i].fontSize * 0.9f + 1, posY - mantissaTexts[i].fontSize / 3, 0);
            }

            i++;
        }

        //If the base values are not (10^n), add the last mantissa value
        if (mantissaEndValue > 1)
        {
            mantissaObjects[i] = new GameObject();
            mantissaObjects[i].name = "Logarithmic Slider M " + i;
            mantissaObjects[i].transform.SetParent(parentObject.transform);
            mantissaObjects[i].AddComponent<UnityEngine.UI.Text>();
            mantissaTexts[i] = mantissaObjects[i].GetComponent<UnityEngine.UI.Text>();
            mantissaTexts[i].fontSize = heightDest / 2;
            mantissaTexts[i].alignment = TextAnchor.MiddleCenter;
            mantissaTexts[i].color = sliderColor;

            objectRectTransfrom = mantissaObjects[i].GetComponent<RectTransform>();
            objectRectTransfrom.anchorMin = Vector2.zero;
            objectRectTransfrom.anchorMax = Vector2.zero;
            objectRectTransfrom.sizeDelta = new Vector2(3 * mantissaTexts[i].fontSize, 2 * mantissaTexts[i].fontSize);

            mantissaTexts[i].text = "MAX";

            mantissaTexts[i].font = Resources.Load("unispace_rg") as Font;
            mantissaTexts[i].transform.position = new Vector3(posX + widthDest - mantissaTexts[i].fontSize, posY - 0.5f * mantissaTexts[i].fontSize, 0);
        }

    }

    //Set the slider active status
    public void setActive (bool newValue)
    {
        // These two lines are not null-checked, so initSlider must have run before this is called.
        horizontalLine.active = newValue;
        sliderValueLine.active = newValue;

        if(verticalLines != null)
        {
            // The bound is recomputed from numberSteps to match the allocated size, so every slot
            // is visited and the ones initSlider left empty are skipped.
            for (int i = 0; i < ((numberSteps - 1) * 9 + 1); i++)
            {
                if (verticalLines[i] != null) verticalLines[i].active = newValue;
            }
        }

        if(mantissaObjects != null && exponentObjects != null)
        {
            for(int i = 0; i < numberSteps; i++)
            {
                if (mantissaObjects[i] != null) mantissaObjects[i].SetActive(newValue);
                if (exponentObjects[i] != null) exponentObjects[i].SetActive(newValue);
            }
        }
    }

    //Draw the slider line
    public void drawSlider()
    {
        drawSlider(100, sliderColor);
    }

    public void drawSlider(int transparency, Color color)
    {
        // The marker colour fades from green at the start, through yellow at the midpoint, to red
        // at the end of the log scale. For example, percent 0.25 gives (0.5, 1, 0) and 0.75 gives
        // (1, 0.5, 0).
        float percent = (float)(sliderLogValue / logMaxSliderValue);
        Color markerColor;

        int marginXSize = (int)(height * xMarginFactor);

        if (percent < 0.5)
        {
            markerColor = new Color(2 * percent, 1, 0);
        }
        else
        {
            markerColor = new Color(1, 2 * (1 - percent), 0);
        }

        // The stored log maps linearly across the usable width, but the marker never gets shorter
        // than its initial stub, so it stays visible at the lowest value.
        float pos = Mathf.Max((float)(x + marginXSize + sliderLogValue * (width - 2 * marginXSize) / logMaxSliderValue), x + marginXSize + height/10);

        // Only the end point moves, and the start stays at the left margin set in initSlider.
        sliderValueLine.points2[1] = new Vector2(pos, (y - 0.75f * height));

        sliderValueLine.SetColor(markerColor);
        sliderValueLine.Draw();
    }

    //Check if slider has been clicked
    public bool checkSlider(float posX, float posY)
    {
        // The hit box covers the whole slider including its margins. y is the top edge, and the
        // area reaches down by height.
        if(posX > x && posX < x + width && posY < y && posY >= y - height)
        {
            return true;
        }

        return false;
    }

    //Set the slider value
    public void setSlider(float posX)
    {
        // The distance between the first two tick positions counts as one decade, so initSlider
        // must have produced at least two steps. A click halfway between them gives 10^0.5 ≈
        // 3.162.
        sliderValue = System.Math.Pow(10, ((posX - stepPositionX[0]) / (stepPositionX[1] - stepPositionX[0])));

        //No values lower than 1
        if (sliderValue < 1) sliderValue = 1;

        if (rounded) //Round slider value
        {
            // Only the integer part of the mantissa is kept, so 3.162 becomes 3 and 4567 becomes
            // 4000.
            double exp = (int)System.Math.Log10(sliderValue);
            double div = sliderValue / System.Math.Pow(10, exp);
            div = (int)div;
            sliderValue = div * System.Math.Pow(10, exp);
        }
        else //Round slider value to 2 decimal digits of the mantissa
        {
            // The mantissa is truncated to two decimals, so 3.162 becomes 3.16 and 4567 becomes
            // 4560.
            double exp = (int)System.Math.Log10(sliderValue);
            double div = sliderValue / System.Math.Pow(10, exp);
            div = (int)(div * 100);
            sliderValue = div / 100 * System.Math.Pow(10, exp);
        }

        // Clamping happens after rounding, so the range limits themselves are never rounded.
        if (sliderValue < minSliderValue) sliderValue = minSliderValue;
        if (sliderValue > maxSliderValue) sliderValue = maxSliderValue;

        sliderLogValue = System.Math.Log10(sliderValue);
        drawSlider();
    }


    /// <summary>
    /// This sets the value directly, without the mantissa rounding that setSlider applies, then
    /// clamps and redraws the same way.
    /// </summary>
    public void setSliderValue(double newValue)
    {
        sliderValue = newValue;

        if (sliderValue < minSliderValue) sliderValue = minSliderValue;
        if (sliderValue > maxSliderValue) sliderValue = maxSliderValue;

        sliderLogValue = System.Math.Log10(sliderValue);
        drawSlider();
    }

    //Get the slider value
    public double getSliderValue()
    {
        // sliderValue is also public, so writing to it directly skips clamping and leaves
        // sliderLogValue and the marker unchanged.
        return sliderValue;
    }

}
