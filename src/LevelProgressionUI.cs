/*
 * Menu bar showing name, level and XP fill in the chosen or unlocked colour, and animating XP
 * gains. Outside code sets the profile stats, then calls ReadStatsDone. LoadLevel then either
 * snaps to those stats or feeds the gained XP to AddXP. AddXP updates level and XP at once, and
 * DisplayAddedXP animates the bar, calling AddXP again after each level up. Awake must run before
 * Start and ReadStatsDone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class LevelProgressionUI : MonoBehaviour
{
    public AnimationCurve xpCurve;
    public AnimationCurve levelUpCurve;

    private LevelColors[] colors;

    public TextMeshProUGUI nameText;
    public TextMeshProUGUI levelText;
    public UnityEngine.UI.Image barImage;

    public UnityEngine.UI.Image burstImg;

    public ScaleShake shake;

    private TABGColourDatabase m_ColourDataBase;

    public CurveAnimation colorPicker;

    public int avgXPPerGame = 1000;

    /// <summary>
    /// LoadLevel treats PLAYER_XP as progress within PLAYER_LEVEL, not a lifetime total.
    /// </summary>
    public static int PLAYER_XP {get; private set;}
    public static int PLAYER_LEVEL {get; private set;}

    /// <summary>
    /// -1 lets the level pick the colour; any other value is a colors index that overrides it, kept
    /// statically across instances.
    /// </summary>
    private static int CurrentSelectedColor = -1;

    public static int currentLevel; // Level displayed
    public static float currentXP; // XP bar displayed

    public static LevelProgressionUI _instance { get; private set; }
    
    /// <summary>
    /// With set false the colour is applied without writing to PlayFab, which the PlayFab callback
    /// uses so the value isn't sent back.
    /// </summary>
    public void SetSelectedColor(int colorID, bool set = true){
        if (CurrentSelectedColor != colorID && set)
        {
            PlayFabManager.SetPlayerTitleData(colorID.ToString());
        }

        CurrentSelectedColor = colorID;
        ResetColors();
    }

    /// <summary>
    /// Function to be called from playfab when a colour gets updated
    /// </summary>
    private void OnColourUpdatedFromPlayfab()
    {
        Debug.Log("On Colour from prefab!");

        string themeColour = PlayFabManager.GetPlayerTitleData(PlayfabKeys.COLOUR_KEY);

        if (themeColour == null)
        {
            Debug.LogError("Someone Lied, there is no colour here, sad...");
            return;
        }

        // The stored value must parse as an int, or int.Parse throws. It must also be a valid
        // colors index when ResetColors reads it.
        int themeColourIndex = int.Parse(themeColour);

        if (CurrentSelectedColor == themeColourIndex)
            return;

        SetSelectedColor(themeColourIndex, set: false);
    }
    
    private void Awake()
    {
        _instance = this;

        if (PLAYER_LEVEL == 0) PLAYER_LEVEL = 1;

        m_ColourDataBase = TABGColourDatabase.Instance;
        this.colors = m_ColourDataBase.GetColours();
    }

    void Start(){
        InitListeners();
        SnapBar();
        PlayFabManager.AddKeyAction(PlayfabKeys.COLOUR_KEY, OnColourUpdatedFromPlayfab);
    }

    private void InitListeners(){
        Landfall.Network.PhotonServerConnector.Instance.AddOnNameSetAction(NameSet);
    }   

    public void NameSet()
    {
        nameText.text = Landfall.Network.PhotonServerConnector.PlayerName;
    }

    public static bool startingGame = true;
    
    /// <summary>
    /// Sets the fill without animation; level 0 with 500 XP needs 1000, so the bar is half full.
    /// </summary>
    private void SnapBar(){
        barImage.fillAmount = (currentXP / XPNeeded());
        levelText.text = "LVL." + currentLevel;
        
        ResetColors();
    }
    private void ResetColors(){
        levelText.color = CurrentLevel().color;
        nameText.color = CurrentLevel().color;
        barImage.color = CurrentLevel().color;
    }
    /// <summary>
    /// Each level gained since this object was created speeds animations by 0.5×, so two levels
    /// give 2×.
    /// </summary>
    private int levelsGottenThisMenu = 0;

    /// <summary>
    /// Child image i shows colors[i] and must carry a Button. Colours above the displayed level are
    /// faded to alpha 0.1 and can't be clicked.
    /// </summary>
    public void OpenColorPicker(){
        UnityEngine.UI.Image[] pickers = colorPicker.GetComponentsInChildren<UnityEngine.UI.Image>();
        for (int i = 0; i < pickers.Length; i++){
            pickers[i].color = colors[i].color;
            
            if (colors[i].level > currentLevel){
                pickers[i].GetComponent<UnityEngine.UI.Button>().interactable = false;
                pickers[i].color = new Color(pickers[i].color.r, pickers[i].color.g, pickers[i].color.b, 0.1f);
                continue;
            }
            else pickers[i].GetComponent<UnityEngine.UI.Button>().interactable = true;
        }

        colorPicker.gameObject.SetActive(true);
    }
    public void CloseColorPicker()
    {
        if (colorPicker.IsPlaying()) return;
        colorPicker.PlayOut();
    }
    // Return currently displayed level
    private LevelColors CurrentLevel(){
        LevelColors displayedColors = colors[0];
        for (int i = 0; i < colors.Length; i++){
            // Keeps the last entry whose unlock level is reached, so a level-sorted list gives the
            // highest unlocked colour.
            if (currentLevel >= colors[i].level)
                displayedColors = colors[i];
        }

        if (CurrentSelectedColor != -1){
            displayedColors = colors[CurrentSelectedColor];
        }

        return displayedColors;
    }

    public void AddXP(float xp, float recursive = -1f){
        currentXP += xp;

        // Strict comparison: reaching the need exactly fills the bar without a level up. Only one
        // level is taken per call. Example: level 0 at 800 plus 700 is 1500, above 1000, so level
        // 1 with 500 left.
        if (currentXP > XPNeeded()){
            // Bar will say 100
            LevelUp();
            StartCoroutine(DisplayAddedXP(true, recursive));

        } else {
            StartCoroutine(DisplayAddedXP(false, recursive));
        }
    }

    private IEnumerator DisplayAddedXP(bool leveledUp, float overideDelta = -1f){
        float targetPos = (currentXP / XPNeeded());
        
        if (leveledUp)
            targetPos = 1f;

        float before = barImage.fillAmount;

        float delta = targetPos - before;
        // A level up is paced as a 0.7 fill, and chained calls pass it back in so each bar keeps
        // that pace; speed becomes 1.5 - 0.35 = 1.15.
        if (leveledUp) delta = 0.7f;
        if (overideDelta > 0f) delta = overideDelta;
        float t = 0f;

        float speed = 1.5f - delta * 0.5f;

        float levelComboSpeed = 1f + levelsGottenThisMenu * 0.5f;

        shake.target = 4f + delta * 5f;

        yield return new WaitForSecondsRealtime((0.2f + delta * 0.5f) / levelComboSpeed);

        AnimationCurve currentCurve = xpCurve;

        while (t < 1){
            // Unclamped, so a curve above 1 briefly pushes the bar past its target.
            barImage.fillAmount = Mathf.LerpUnclamped(before, targetPos, currentCurve.Evaluate(t));
            t += Time.unscaledDeltaTime * 1f * speed * levelComboSpeed;
            yield return null;
        }
        barImage.fillAmount = targetPos;

        if (leveledUp){
            yield return new WaitForSecondsRealtime((0.4f) / levelComboSpeed);
            // Set new colors, play nice level up animation and do bar again

            CurrentSelectedColor = -1;

            shake.AddForce(0.25f);

            burstImg.color = barImage.color;
            GetComponentInChildren<Animator>().Play("LevelUpAnim", 0, 0f);

            levelText.text = "LVL." + currentLevel;

            levelText.color = CurrentLevel().color;
            nameText.color = CurrentLevel().color;
            barImage.color = CurrentLevel().color;

            barImage.fillAmount = 0f;
            // Zero XP re-checks the leftover, possibly leveling again, and animates it from an
            // empty bar.
            AddXP(0f, delta);
        } else {
            yield return new WaitForSecondsRealtime((0.2f + delta * 0.5f) / levelComboSpeed);
            shake.target = 1f;
        }
    }
    
    public void LevelUp(){
        currentXP -= XPNeeded();
        currentLevel++;
        levelsGottenThisMenu++;
    }

    private int XPNeeded(){
        // (10 × 1.05^level + 3 × level) × 100, rounded: 1000 at level 0, 1350 at level 1.
        return Mathf.RoundToInt(((10f * Mathf.Pow(1.05f , currentLevel) + (currentLevel * 3f))) * 100f);
    }

    public static int XPNeededAtLevel(int atLevel)
    {
        return Mathf.RoundToInt(((10f * Mathf.Pow(1.05f, atLevel) + (atLevel * 3f))) * 100f);
    }

    void Update()
    {
    }

    private void ReadLevel(){
    }

    private void LoadLevel(){
        if (startingGame){
            currentXP = PLAYER_XP;
            currentLevel = PLAYER_LEVEL;
            startingGame = false;
            SnapBar();

        } else {
            // XP sum
            int levelsGoneUp = PLAYER_LEVEL - currentLevel;

            int xpGot = PLAYER_XP;

            float xpNeededForBar = 0;
            // for each level, readded
            float currentxp = currentXP;

            // Adds what was missing to finish each passed level, then the new level's XP. Level 0
            // at 800 shown with profile level 1 at 200 gives 200 + 200 = 400.
            if (levelsGoneUp > 0){
                if (levelsGoneUp > 0){
                    for (int i = 0; i < levelsGoneUp; i++){
                        float currentXpMax = XPNeededAtLevel(currentLevel + i);
                        currentXpMax = currentXpMax - currentxp;
                        // Only the first passed level was partly filled, so later ones count their
                        // whole need.
                        currentxp = 0;
                        xpNeededForBar += currentXpMax;
                    }
                }
                xpNeededForBar += xpGot;
            } else {
                xpNeededForBar = xpGot - currentXP;
            }

            AddXP(xpNeededForBar);
        }
    }

    public static void SetPlayerXP(int xp) {
        PLAYER_XP = xp;
    }

    public static void SetPlayerLevel(int level) {
        PLAYER_LEVEL = level;
    }

    /// <summary>
    /// Needs both setters called first and an instance whose Awake has run.
    /// </summary>
    public static void ReadStatsDone() {
        _instance.LoadLevel();
    }
}
[System.Serializable]
public class LevelColors{
    public Color color;
    public Color UIColor;
    public int level = 10;
}
