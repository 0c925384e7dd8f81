/*
 * Builds one settings row from a prefab, either a slider or arrow buttons, and keeps it in sync
 * with PlayerPrefs under this object's name. Init runs once: it loads the stored value or a
 * default, saves it back and shows it. After that, LateUpdate saves whenever the control's shown
 * text changes, and every save rereads both option holders and raises OnValueChangedE.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class OptionsButton : MonoBehaviour
{
    public OptionsInputType inputType;
    public delegate void OnValueChanged(int value);
    public event OnValueChanged OnValueChangedE;

    TextMeshProUGUI valueText;
    Slider slider;
    ArrowButtons arrowButtons;

    public string[] valueNames;

    public float sliderMin;
    public float sliderMax;

    public int specificDefault;

    public InterfaceSoundHandler soundHandler;

    private bool m_initialized;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        // Lets outside code call Init before Start without the control being built twice.
        if (m_initialized) { return; }
        m_initialized = true;

        OptionsInputHolder inputHolder = GetComponentInParent<OptionsInputHolder>();
        GameObject go = null;
        Transform valueTransform = transform.Find("Value");

        if (inputType == OptionsInputType.Arrows)
        {
            go = Instantiate(inputHolder.arrows);
            arrowButtons = go.GetComponent<ArrowButtons>();
            arrowButtons.valueTexts = valueNames;
            go.transform.SetParent(valueTransform, false);
        }
        if (inputType == OptionsInputType.Slider)
        {
            go = Instantiate(inputHolder.slider);
            slider = go.GetComponentInChildren<Slider>();
            slider.minValue = sliderMin;
            slider.maxValue = sliderMax;
            go.transform.SetParent(transform, false);
        }

        RectTransform rectValue = go.GetComponent<RectTransform>();
        rectValue.anchorMin = Vector2.zero;
        rectValue.anchorMax = Vector2.one;
        go.transform.localScale = Vector3.one;
        
        rectValue.position = GetComponent<RectTransform>().position;
        rectValue.sizeDelta = GetComponent<RectTransform>().sizeDelta;
        rectValue.localRotation = Quaternion.identity;
        if (inputType == OptionsInputType.Slider)
        {
            // The control stretches to fill its parent, and the slider's left edge reaches 250
            // units beyond the parent's left edge.
            rectValue.offsetMin = new Vector2(-250, 0);
        }
        else
        {
            rectValue.offsetMin = new Vector2(0, 0);
        }
        rectValue.offsetMax = new Vector2(0, 0);

        // Load Values
        valueText = valueTransform.GetComponent<TextMeshProUGUI>();
        // -1 means no stored key. The slider default is the midpoint of its range, truncated, so
        // 0..100 gives 50. Arrows default to 0. A nonzero specificDefault overrides both.
        int value = PlayerPrefs.GetInt(transform.name, -1);
        if (value == -1)
        {
            if (slider)
            {
                if (specificDefault != 0) value = specificDefault;
                else value = (int)((sliderMax + sliderMin) * 0.5f);
            }
            if (arrowButtons)
            {
                if (specificDefault != 0) value = specificDefault;
                else value = 0;
            }
        }
        if (arrowButtons)
        {
            // Pulls a stored index back inside valueNames; for example, 5 with three names becomes
            // 2.
            value = Mathf.Clamp(value, 0, valueNames.Length - 1);
        }


        // Saving first writes any default into PlayerPrefs before the option holders reread it.
        // Listeners hear the value twice here, once from SaveValue and once from SetValue.
        SaveValue(value);

        SetValue(value);
    }

    private void LateUpdate()
    {
        // Slider update
        if (slider)
        {
            string newText = slider.value.ToString();
            if (valueText.text != newText)
            {
                SaveValue((int)slider.value);
                valueText.text = newText;
            }
        }

        // Arrows update
        if (arrowButtons)
        {
            // Returns the name for the current index; if the text changes, the index has moved, so
            // the blip plays and the value is saved.
            string text = arrowButtons.SetValueAndRecieveNewText(arrowButtons.value);
            if (valueText.text != text)
            {
                if (soundHandler)
                    soundHandler.PlayMenuBlipSound();

                SaveValue(arrowButtons.value);
                valueText.text = text;
            }
        }
    }

    void SaveValue(int value)
    {
        // The key is this GameObject's name, so it has to match the Item_ keys that OptionsHolder
        // and PDSOptions read.
        PlayerPrefs.SetInt(transform.name, value);
        PlayerPrefs.Save();
        PDSOptions.ReadOptions();
        OptionsHolder.ReadOptions();
        if (OnValueChangedE != null)
        {
            OnValueChangedE(value);
        }
    }
    /// <summary>
    /// Moves the control without saving; LateUpdate saves on the next frame if the shown text then
    /// differs.
    /// </summary>
    public void SetValue(int value)
    {
        if (slider) slider.value = value;
        if (arrowButtons) arrowButtons.value = value;
        if (OnValueChangedE != null)
        {
            OnValueChangedE(value);
        }
    }

    public enum OptionsInputType
    {
        Slider,
        Arrows
    }
}
