/*
 * Toggle for the local player's dual wielding: a click flips the inventory flag. UpdateColors must
 * be called to set the target color, which Update fades every background image and line toward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIDualWieldButton : MonoBehaviour , IPointerClickHandler
{
    public Image[] m_backgroundImages;
	public RawImage[] m_lines;
	public Color m_offColor;
	public Color m_onColor;
	public Color m_highlightedColor;

	private Color m_targetColor;

    void Start()
    {
        m_targetColor = m_offColor;
	}

    private void Update()
    {
		// The first background image's current color is the blend source, so the array needs at
		// least one entry and all parts share one color.
		var curColor = Color.Lerp(m_backgroundImages[0].color, m_targetColor, 1f * 10 * Time.unscaledDeltaTime);

		for(int i = 0; i < m_backgroundImages.Length;i++)
		{
			m_backgroundImages[i].color = curColor;
		}

		for (int i = 0; i < m_lines.Length; i++)
		{
			m_lines[i].color = curColor;
		}
	}

    public void OnPointerClick(PointerEventData eventData)
	{
        Player.localPlayer.m_inventory.dualWielding = !Player.localPlayer.m_inventory.dualWielding;
        Player.localPlayer.m_weaponHandler.CurrentWeapon =  Player.localPlayer.m_weaponHandler.CurrentWeapon;
	}

    public void UpdateColors()
    {
        if(Player.localPlayer.m_inventory.dualWielding)
        {
			m_targetColor = m_onColor;
        }
        else
        {
			m_targetColor = m_offColor;
        }
    }
}
