/*
 * Hides this menu's buttons, images, texts and line renderers at start. It fades them in once
 * MenuClock passes 11 seconds, and the fade stops advancing once the clock reaches 20. Pressing
 * Escape, or any showing after the first (MenuCamSequence.firsTime false), skips the intro.
 * Skipping fires the InputEvent and jumps MenuClock and the camera sequence counter to 2.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public class EnableUIAfterTime : MonoBehaviour
{
    LineRenderer[] line;
    Image[] img;
    TextMeshProUGUI[] text;
    Button[] buttonUI;

    private float counter = 0f;
    /// <summary>
    /// Set once the intro is skipped. It stops SkipUiIntro from running again and lets the fade
    /// start before the 11 second mark.
    /// </summary>
    private bool impatience;

    private void Start()
    {
        line = GetComponentsInChildren<LineRenderer>();
        buttonUI = GetComponentsInChildren<Button>();
        text = GetComponentsInChildren<TextMeshProUGUI>();
        img = GetComponentsInChildren<Image>();

        Disable();
    }

    public void SkipUiIntro()
    {
        impatience = true;
        GetComponent<InputEvent>().Call();
        // The clock is set to 2, not past 11, so the fade runs because impatience is set, not
        // because of the clock.
        MenuClock.CurrentTime = 2f;
        GetComponentInParent<MenuCamSequence>().introCounter = 2f;
    }

    private void LateUpdate()
    {
        if (Input.GetKey(KeyCode.Escape) || !MenuCamSequence.firsTime)
        {
            if (!impatience)
            {
                SkipUiIntro();
            }
        }

        if (MenuClock.CurrentTime > 11f || impatience)
        {
            if(MenuClock.CurrentTime < 20f)
                LerpColors(1f);
        }
    }

    void Disable()
    {       
        foreach(var i in buttonUI)
        {
            i.interactable = false;
        }
        foreach (var i in img)
        {
            // Images tagged with DontFadeColorTAG keep their alpha through both hiding and fading.
            if(i.GetComponent<DontFadeColorTAG>() == null)
                i.color = new Color(i.color.r, i.color.g, i.color.b, 0f);
        }
        foreach (var i in text)
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, 0f);
        }
        foreach (var i in line)
        {
            i.material.color = new Color(i.material.color.r, i.material.color.g, i.material.color.b, 0f);
            i.material.color = new Color(i.material.color.r, i.material.color.g, i.material.color.b, 0f);
        }
    }
    void LerpColors(float a)
    {
        // Clearing this static flag means the next time the menu appears, LateUpdate skips the
        // intro at once.
        MenuCamSequence.firsTime = false;
        
        // Alpha rises by speed per unscaled second, so images and text reach full alpha after
        // about 5 seconds whatever the time scale.
        float speed = 0.2f;
                
        foreach (var i in buttonUI)
        {
            // Buttons named READY, in any letter case, stay non-interactable.
            if(!i.name.ToUpper().Equals("READY"))
                i.interactable = true;
        }
        foreach (var i in img)
        {
            if (i != null && i.GetComponent<DontFadeColorTAG>() == null)
                i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a + Time.unscaledDeltaTime * speed);
        }
        foreach (var i in text)
        {
            i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a + Time.unscaledDeltaTime * speed);
        }
        foreach (var i in line)
        {
            // Line materials stop brightening at alpha 0.8. Each pass raises their alpha twice, so
            // lines fade in about twice as fast as the rest.
            if(i.material.color.a <0.8f)
            { 
            i.material.color = new Color(i.material.color.r, i.material.color.g, i.material.color.b, i.material.color.a + Time.unscaledDeltaTime * speed);
            i.material.color = new Color(i.material.color.r, i.material.color.g, i.material.color.b, i.material.color.a + Time.unscaledDeltaTime * speed);
            }
        }
    }

}
