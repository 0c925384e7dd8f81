/*
 * Holds player settings in static fields and applies them. ReadOptions loads every value from
 * PlayerPrefs, then sets shadows and vsync in QualitySettings, derives the sensitivities and sets
 * the FMOD SFX, Music and Main Volume VCAs. It also sets wasUpdated, which an OptionsHolder
 * instance clears in its next Update before calling ApplyNonStaticOptions.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using FMODUnity;

public class OptionsHolder : MonoBehaviour
{
    /// <summary>
    /// These initial values hold only until ReadOptions runs, and its PlayerPrefs defaults are 100
    /// for every volume except catchphrases.
    /// </summary>
    public static int masterVolume = 50;
    public static int sfxVolume = 50;
    public static int catchphraseVolume = 50;
    public static int musicVolune = 50;
    public static int voiceVolune = 50;
    static int sensY = 50;
    static int sensX = 50;
    public static float SensitivityY;
    public static float SensitivityX;
    public static int FOV = 90;
    public static int AO = 0;
    public static int renderDistance = 5000;
    public static int shadowDistance = 700;
    public static int shadowQuality = 0;
    public static int vSync = 0;

    /// <summary>
    /// The static flag lets the static ReadOptions trigger instance work on the next Update.
    /// </summary>
    public static bool wasUpdated = false;


    public PostProcessingProfile post;

    // Use this for initialization
    void Start()
    {

        ReadOptions();
    }

    // Update is called once per frame
    void Update()
    {
        if (wasUpdated)
        {
            wasUpdated = false;
            ApplyNonStaticOptions();
        }
    }

    /// <summary>
    /// Gives a combined 0..1 factor; for example, master 50 and sfx 80 give 0.5 * 0.8 = 0.4.
    /// </summary>
    public static float GetSFXVolume()
    {
        return (masterVolume / 100f) * (sfxVolume / 100f);
    }

    public static void ReadOptions()
    {
        masterVolume = PlayerPrefs.GetInt("Item_MasterVolume", 100);
        sfxVolume = PlayerPrefs.GetInt("Item_SFX", 100);
        catchphraseVolume = PlayerPrefs.GetInt("Item_CatchPhrases", 50);
        musicVolune = PlayerPrefs.GetInt("Item_Music", 100);
        sensY = PlayerPrefs.GetInt("Item_SensY", 50);
        sensX = PlayerPrefs.GetInt("Item_SensX", 50);
        FOV = PlayerPrefs.GetInt("Item_FOV", 90);
        AO = PlayerPrefs.GetInt("Item_AO", 0);
        renderDistance = PlayerPrefs.GetInt("Item_RenderDistance", 5000);
        shadowDistance = PlayerPrefs.GetInt("Item_ShadowDistance", 700);
        shadowQuality = PlayerPrefs.GetInt("Item_ShadowQuality", 0);
        vSync = PlayerPrefs.GetInt("Item_VSync", 0);
        
        wasUpdated = true;

        ApplyGameClientOptions();

    }

    public static void ApplyGameClientOptions()
    {
        QualitySettings.shadowDistance = shadowDistance;
        // Shadow quality 0, 1 and 2 run from high to low; any other value leaves the shadow
        // settings unchanged.
        if (shadowQuality == 0)
        {
            QualitySettings.shadowResolution = ShadowResolution.High;
            QualitySettings.shadows = ShadowQuality.All;
            QualitySettings.shadowmaskMode = ShadowmaskMode.DistanceShadowmask;
            QualitySettings.shadowCascades = 4;
        }
        if (shadowQuality == 1)
        {
            QualitySettings.shadowResolution = ShadowResolution.Medium;
            QualitySettings.shadows = ShadowQuality.All;
            QualitySettings.shadowmaskMode = ShadowmaskMode.Shadowmask;
            QualitySettings.shadowCascades = 2;
        }
        if (shadowQuality == 2)
        {
            QualitySettings.shadowResolution = ShadowResolution.Low;
            QualitySettings.shadows = ShadowQuality.HardOnly;
            QualitySettings.shadowmaskMode = ShadowmaskMode.Shadowmask;
            QualitySettings.shadowCascades = 0;
        }

        // A stored 50 becomes 2.5, and a stored 20 becomes 1.
        SensitivityY = (float)sensY * 0.05f;
        SensitivityX = (float)sensX * 0.05f;

        QualitySettings.vSyncCount = vSync;

        FMOD.Studio.VCA vca;
        // Volumes are stored as 0..100 and the VCAs take 0..1, so each is divided by 100.
        vca = RuntimeManager.GetVCA("vca:/SFX");
        vca.setVolume((float)sfxVolume / 100);
        vca = RuntimeManager.GetVCA("vca:/Music");
        vca.setVolume((float)musicVolune / 100);
        vca = RuntimeManager.GetVCA("vca:/Main Volume");
        vca.setVolume((float)masterVolume / 100);

    }


    void ApplyNonStaticOptions()
    {
    }




}
