/*
 * Shows a weapon icon on the first child's Image, tinted activeColor when active and holsterColor
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWeapon : MonoBehaviour {
    private Image m_Image;
    public Color holsterColor;
    public Color activeColor;

    public void Setup(Sprite icon, bool active = false) {
        m_Image = transform.GetChild(0).GetComponent<Image>();
        m_Image.sprite = icon;

        if (active)
            m_Image.color = activeColor;
        else
            m_Image.color = holsterColor;
    }
}
