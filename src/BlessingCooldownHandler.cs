/*
 * Runs the cooldowns of the blessings on one player. Each blessing registers its curse with
 * AddBlessing; GetBlessID gives a blessing's place in that order, and a destroyed blessing drops
 * out of it. TryDoBlessing lets a blessing fire only when its own cooldown (the curse's cooldown
 * in seconds) has run out and no other blessing of the same type is holding that type back; firing
 * starts the cooldown and holds the type for the given time, so two blessings of one type on the
 * same trigger take turns. A blessing can show a value of its own (a shield's HP) in place of its
 * cooldown. Display slot i, when there is one, shows blessing i's cooldown or value.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BlessingCooldownHandler : MonoBehaviour
{
    public Image[] cooldownFills = new Image[0];

    public TextMeshProUGUI[] valueTexts = new TextMeshProUGUI[0];

    private class BlessingCooldown
    {
        public Curse curse;
        public float readyTime;
        public bool showsValue;
        public float value;
        public float maxValue;
        public string label;
    }

    private readonly List<BlessingCooldown> m_Blessings = new List<BlessingCooldown>();

    private readonly Dictionary<string, float> m_TypeFreeTime = new Dictionary<string, float>();

    public void AddBlessing(Curse curse)
    {
        Get(curse);
    }

    public bool TryDoBlessing(Curse curse, string type, float typeHoldTime = 0f)
    {
        BlessingCooldown blessing = Get(curse);
        if (Time.time < blessing.readyTime)
        {
            return false;
        }
        if (m_TypeFreeTime.TryGetValue(type, out float freeTime) && Time.time < freeTime)
        {
            return false;
        }
        blessing.readyTime = Time.time + curse.cooldown;
        m_TypeFreeTime[type] = Time.time + typeHoldTime;
        return true;
    }

    public bool IsOnCD(Curse curse)
    {
        return Time.time < Get(curse).readyTime;
    }

    public void ResetMyCD(Curse curse)
    {
        Get(curse).readyTime = Time.time;
    }

    public int GetBlessID(Curse curse)
    {
        return m_Blessings.IndexOf(Get(curse));
    }

    public void SetCurseValue(Curse curse, float value, float maxValue, string label)
    {
        BlessingCooldown blessing = Get(curse);
        blessing.showsValue = true;
        blessing.value = value;
        blessing.maxValue = maxValue;
        blessing.label = label;
    }

    public void ReleaseCurseValue(Curse curse)
    {
        Get(curse).showsValue = false;
    }

    /// <summary>
    /// The entry of a curse, registering it when it has none; entries of destroyed curses go first.
    /// </summary>
    private BlessingCooldown Get(Curse curse)
    {
        m_Blessings.RemoveAll(b => !b.curse);
        BlessingCooldown blessing = m_Blessings.Find(b => b.curse == curse);
        if (blessing == null)
        {
            blessing = new BlessingCooldown { curse = curse };
            m_Blessings.Add(blessing);
        }
        return blessing;
    }

    private void Update()
    {
        m_Blessings.RemoveAll(b => !b.curse);
        for (int i = 0; i < cooldownFills.Length; i++)
        {
            BlessingCooldown blessing = i < m_Blessings.Count ? m_Blessings[i] : null;
            cooldownFills[i].fillAmount = blessing == null ? 0f
                : blessing.showsValue ? Mathf.Clamp01(blessing.value / blessing.maxValue)
                : blessing.curse.cooldown > 0f ? Mathf.Clamp01((blessing.readyTime - Time.time) / blessing.curse.cooldown) : 0f;
        }
        for (int i = 0; i < valueTexts.Length; i++)
        {
            BlessingCooldown blessing = i < m_Blessings.Count ? m_Blessings[i] : null;
            valueTexts[i].text = blessing == null ? ""
                : blessing.showsValue ? blessing.value.ToString("F0") + "/" + blessing.maxValue.ToString("F0") + " " + blessing.label
                : Time.time < blessing.readyTime ? (blessing.readyTime - Time.time).ToString("F1") : "";
        }
    }
}
