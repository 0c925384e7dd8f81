// Stand-in for the input-actions library's actions (InControl): named actions bound to keys, mouse
// and controller controls, read from the engine's Input with pressed/released edges each frame, two-
// axis actions made of four actions, and the bindings saved to and loaded from a string.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using UnityEngine;

namespace InControl
{
    /// <summary>A control with one value; pressed while the value is not zero.</summary>
    public abstract class OneAxisInputControl
    {
        public abstract float Value { get; }

        /// <summary>The value in the frame before this one.</summary>
        internal abstract float PreviousValue { get; }

        public bool IsPressed => Value != 0f;

        public bool WasPressed => Value != 0f && PreviousValue == 0f;
    }

    public class PlayerAction : OneAxisInputControl
    {
        internal readonly string m_Name;
        private readonly PlayerActionSet m_Owner;
        private readonly List<BindingSource> m_Bindings = new List<BindingSource>();

        internal PlayerAction(string name, PlayerActionSet owner)
        {
            m_Name = name;
            m_Owner = owner;
        }

        public ReadOnlyCollection<BindingSource> Bindings => m_Bindings.AsReadOnly();

        /// <summary>The strongest of the bound controls.</summary>
        public override float Value
        {
            get
            {
                float value = 0f;
                foreach (BindingSource binding in m_Bindings)
                {
                    float bindingValue = binding.GetValue();
                    if (bindingValue == 0f) continue;
                    m_Owner.m_LastInputType = binding.BindingSourceType;
                    value = Mathf.Max(value, bindingValue);
                }
                return value;
            }
        }

        internal override float PreviousValue
        {
            get
            {
                float value = 0f;
                foreach (BindingSource binding in m_Bindings) value = Mathf.Max(value, binding.GetPreviousValue());
                return value;
            }
        }

        public void AddDefaultBinding(Key key) => AddBinding(new KeyBindingSource(key));

        public void AddDefaultBinding(Mouse mouseControl) => AddBinding(new MouseBindingSource(mouseControl));

        public void AddDefaultBinding(InputControlType control) => AddBinding(new DeviceBindingSource(control));

        /// <summary>Adds a binding unless the action has it already.</summary>
        public bool AddBinding(BindingSource binding)
        {
            if (binding == null || m_Bindings.Contains(binding)) return false;
            m_Bindings.Add(binding);
            return true;
        }

        public void ClearBindings() => m_Bindings.Clear();
    }

    /// <summary>Two axes, each the positive action's value minus the negative one's.</summary>
    public class PlayerTwoAxisAction
    {
        private readonly PlayerAction m_NegativeX;
        private readonly PlayerAction m_PositiveX;
        private readonly PlayerAction m_NegativeY;
        private readonly PlayerAction m_PositiveY;

        internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            m_NegativeX = negativeX;
            m_PositiveX = positiveX;
            m_NegativeY = negativeY;
            m_PositiveY = positiveY;
        }

        public Vector2 Value => new Vector2(m_PositiveX.Value - m_NegativeX.Value, m_PositiveY.Value - m_NegativeY.Value);
    }

    /// <summary>How a set would listen for a new binding (kept; no listening happens here).</summary>
    public class BindingListenOptions
    {
        public bool IncludeUnknownControllers { get; set; }
        public uint MaxAllowedBindings { get; set; }
        public bool UnsetDuplicateBindingsOnSet { get; set; }
        public bool IncludeMouseButtons { get; set; }
        public bool IncludeModifiersAsFirstClassKeys { get; set; }
        public bool IncludeMouseScrollWheel { get; set; }
    }

    public abstract class PlayerActionSet
    {
        private readonly List<PlayerAction> m_Actions = new List<PlayerAction>();
        internal BindingSourceType m_LastInputType = BindingSourceType.None;

        public BindingListenOptions ListenOptions { get; set; } = new BindingListenOptions();

        /// <summary>The kind of binding that gave input last (None before any input).</summary>
        public BindingSourceType LastInputType
        {
            get
            {
                foreach (PlayerAction action in m_Actions)
                {
                    _ = action.Value;
                }
                return m_LastInputType;
            }
        }

        public PlayerAction CreatePlayerAction(string name)
        {
            var action = new PlayerAction(name, this);
            m_Actions.Add(action);
            return action;
        }

        public PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            return new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
        }

        /// <summary>Every action's bindings, one action a line: its name, then its bindings, tab-separated.</summary>
        public string Save()
        {
            var text = new StringBuilder();
            foreach (PlayerAction action in m_Actions)
            {
                text.Append(action.m_Name);
                foreach (BindingSource binding in action.Bindings) text.Append('\t').Append(binding.Save());
                text.Append('\n');
            }
            return text.ToString();
        }

        /// <summary>Replaces the bindings of each action named in the data; other actions keep theirs.</summary>
        public void Load(string data)
        {
            if (string.IsNullOrEmpty(data)) return;
            foreach (string line in data.Split('\n'))
            {
                string[] parts = line.Split('\t');
                PlayerAction action = m_Actions.Find(a => a.m_Name == parts[0]);
                if (action == null) continue;
                action.ClearBindings();
                for (int i = 1; i < parts.Length; i++) action.AddBinding(BindingSource.Load(parts[i]));
            }
        }
    }
}
