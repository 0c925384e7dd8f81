/*
 * Plays an end-of-round overlay for a win, death, lock-out or brawl defeat. Play picks a random
 * left and right text pair for the mode, sets the text colour, and uses the PhotonServerHandler
 * state to decide between returning to the menu and leaving the player spectating. It then runs
 * LockSequence, which slows time along a curve, closes the door panels, waits, and reloads the
 * scene, releases control for a spectator or loads the menu, before opening the doors and
 * destroying itself. DontDestroyOnLoad keeps the object alive while scenes change mid-sequence.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Landfall.Network;

public class UILockedOutScreen : MonoBehaviour {

    public enum LockedDoorMode {
        Win, Death, LockedOut, BrawlDefeat
    }

    [System.Serializable]
    public struct TextInfo {
        public string m_textLeft, m_textRight;
    }

    public static bool IS_ACTIVE;

    [SerializeField] private TextInfo[] m_textsWin, m_textsDeath, m_textsLockedOut, m_textsBrawlDefeat;
    [SerializeField] private TextMeshProUGUI m_textLeft, m_textRight;
    [SerializeField] private Color m_winTextColor;
    private Color m_originalTextColor;

    [SerializeField] private float m_closeDoorsAfter = 2f;
    [SerializeField] private float m_killAfter = 5f;

    private bool m_BackToMenu;
    private bool m_SpectatorMode;
    private NetworkPlayer m_netPlayer;

    public AnimationCurve curve;

    private void Awake() {
        // Captured before Play recolours the text, so non-win modes can restore the default
        // colour.
        m_originalTextColor = m_textLeft.color;
    }

    private void Start() {
        if (Player.localPlayer)
            m_netPlayer = Player.localPlayer.GetComponent<NetworkPlayer>();
        DontDestroyOnLoad(this.gameObject);
    }

    private void SetTextColor(Color c) {
        m_textLeft.color = c;
        m_textRight.color = c;
    }

    public void Play(LockedDoorMode mode = LockedDoorMode.Win, float delay = 0f, bool reloadScene = false) {
        if (SceneManager.GetActiveScene().name == "SandboxTest") {
            // This scene always reloads itself instead of going to the menu.
            reloadScene = true;
        }

        m_SpectatorMode = false;
        m_BackToMenu = true;

        PhotonServerHandler handler = FindObjectOfType<PhotonServerHandler>();

        if (handler != null) {
            // Spectating only counts while the game has not ended, and a win clears it below.
            m_SpectatorMode = handler.IsSpectating && !handler.GameEnded;

            if (mode == LockedDoorMode.Win) {
                m_SpectatorMode = false;

                if (handler.CurrentGameMode == GameMode.Brawl) {
                   m_BackToMenu = false;
                }

            } else if (mode == LockedDoorMode.Death) {

              // A death keeps the player in the current scene unless the game has ended outside a
              // boss fight.
              if (!handler.GameEnded || BossFightHandler.IN_BOSS_FIGHT) {
                    if (handler.CurrentGameMode == GameMode.Brawl) {
                        m_BackToMenu = false;
                        Debug.Log("Back to menu FALSE cause GAME HAS NOT ENDED and IS BRAWL GAME MODE");
                    }

                    m_BackToMenu = false;
                }
            } else if (mode == LockedDoorMode.BrawlDefeat) {
                m_BackToMenu = false;
            }

            // Spectating overrides every earlier choice and keeps the player out of the menu.
            if (m_SpectatorMode) {
                m_BackToMenu = false;
                Debug.Log("Back to menu FALSE cause SPECTATOR MODE is On");
            }
        }

        TextInfo[] textsModeClass;

        

        switch (mode) {
            case LockedDoorMode.Win: 
                textsModeClass = m_textsWin;
                SetTextColor(m_winTextColor);
                break;
            case LockedDoorMode.Death: 
                textsModeClass = m_textsDeath;
                SetTextColor(m_originalTextColor);
                break;
            case LockedDoorMode.BrawlDefeat:
                textsModeClass = m_textsBrawlDefeat;
                SetTextColor(m_originalTextColor);
                break;
            default: 
                textsModeClass = m_textsLockedOut;
                SetTextColor(m_originalTextColor);
                break;
        }

        // The int overload of Random.Range excludes its upper bound, so any entry can be chosen;
        // the chosen array must not be empty.
        TextInfo text = textsModeClass[Random.Range(0, textsModeClass.Length)];

        m_textLeft.text = text.m_textLeft;
        m_textRight.text = text.m_textRight;

        StartCoroutine(LockSequence(mode, delay, reloadScene));
    }

    private void SetDoorTarget(bool open) {
        PhysicsLerpToLocalScale[] splt = GetComponentsInChildren<PhysicsLerpToLocalScale>(true);
        for (int i = 0; i < splt.Length; i++) {
            RectTransform rt = splt[i].transform as RectTransform;
            CanvasScaler s = GetComponentInParent<CanvasScaler>();
            // Example: with a reference height of 1080 on a 1920x1080 screen, the aspect is about
            // 1.78 and minDoorThickness comes to 960.
            float x = (float)Screen.width / (float)Screen.height;

            float minDoorThickness = s.referenceResolution.y * x * 0.5f;

            if (open) {
                // Opening starts each panel at full thickness and targets zero width; closing
                // starts at zero width and targets full thickness.
                Vector2 v = rt.sizeDelta;
                v.x = minDoorThickness;
                rt.sizeDelta = v;
                splt[i].hitFriction = 0f;

                splt[i].targetScale.x = 0f;
                splt[i].Initialize();
            }
            else {
                Vector2 v = rt.sizeDelta;
                v.x = 0;
                rt.sizeDelta = v;
                splt[i].targetScale.x = minDoorThickness;
            }

            splt[i].enabled = true;
        }
    }

    private void PrepareMenu() {
        // Calls the skip methods on the menu camera intro, its EnableUIAfterTime child and that
        // child's InputEvent; all three must exist in the loaded scene or this throws.
        MenuCamSequence intro = FindObjectOfType<MenuCamSequence>();
        EnableUIAfterTime open = intro.GetComponentInChildren<EnableUIAfterTime>();
        InputEvent skipIntroCall = open.GetComponent<InputEvent>();
        PhysicsLerpToLocalScale[] splt = GetComponentsInChildren<PhysicsLerpToLocalScale>(true);

        intro.SkipIntro();
        open.SkipUiIntro();
        skipIntroCall.Call();
    }

    private IEnumerator LockSequence(LockedDoorMode mode, float delay, bool reloadScene) {
        float tA = 0f;
        // Drives Time.timeScale from the curve using unscaled time until the curve's last key, so
        // the curve needs at least one key.
        while (tA < curve.keys[curve.keys.Length - 1].time) {
            Time.timeScale = curve.Evaluate(tA);
            tA += Time.unscaledDeltaTime;
            yield return null;
        }
        yield return new WaitForSecondsRealtime(delay);

        SetDoorTarget(false);
        yield return new WaitForSecondsRealtime(m_closeDoorsAfter);

        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(true);
        }

        // Subtracts on the field itself, so with the defaults 5 and 2, each of the two waits below
        // lasts 3 seconds.
        m_killAfter -= m_closeDoorsAfter;

        yield return new WaitForSecondsRealtime(m_killAfter);
        yield return null;
        // Normal speed is restored before any scene load.
        Time.timeScale = 1f;

        if (reloadScene) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else {
            if (m_SpectatorMode) {
                Debug.Log("Spectatingggg");
                if (m_netPlayer) {
                    m_netPlayer.LoseControl();
                }
            }
            if (m_BackToMenu) {
                ReloadScene.LoadMenuSceneNow();
            }
        }
        // Waits a frame so a scene loaded above is in place before the menu's intro objects are
        // looked up.
        yield return null;
        if (!reloadScene && m_BackToMenu) {
            PrepareMenu();
        }
        SetDoorTarget(true);

        yield return new WaitForSecondsRealtime(m_killAfter);

        Destroy(gameObject);
        IS_ACTIVE = false;
    }

    /// <summary>
    /// Re-evaluates the menu return after Play: it becomes exactly the handler's GameEnded value
    /// and is left unchanged when no handler exists.
    /// </summary>
    public void UpdateBools() {
        PhotonServerHandler handler = FindObjectOfType<PhotonServerHandler>();

        if (handler != null) {
           m_BackToMenu = handler.GameEnded;
        }
    }

    /// <summary>
    /// Ends the sequence early by destroying the object, and resets the time scale that the curve
    /// may have lowered.
    /// </summary>
    public void Cancel() {
        Time.timeScale = 1f;
        Destroy(gameObject);
    }
}
