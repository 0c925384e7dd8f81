/*
 * In Start, makes a RenderTexture the size of this RectTransform's pixel-adjusted rect. It gives
 * the texture to the local player's UICharacterCamera as a target and to the RawImage for display.
 * The size is taken only once, and Player.localPlayer must already exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvetoryCharacterRT : MonoBehaviour {

    RawImage rawImage;


    // Use this for initialization
    void Start () {
        rawImage = GetComponent<RawImage>();

        Camera characterCamera = Player.localPlayer.GetComponentInChildren<UICharacterCamera>().GetComponent<Camera>();

        Rect rawImage1 = RectTransformUtility.PixelAdjustRect(GetComponent<RectTransform>(), GetComponentInParent<Canvas>());

        // Width and height are truncated to whole pixels, e.g. 200.7 becomes 200; 24 is the depth
        // buffer's bit count.
        RenderTexture renderTexture = new RenderTexture((int)rawImage1.width, (int)rawImage1.height, 24);
        Debug.Log(rawImage1.width);
        Debug.Log(rawImage1.height);



        characterCamera.targetTexture = renderTexture;
        rawImage.texture = renderTexture;

    }
}
