// Stand-in for the input-actions library's bindings (InControl): a key or mouse binding reads the
// engine's Input (keys and buttons through their KeyCode, mouse movement through the "Mouse X" and
// "Mouse Y" axes); a controller binding is kept as a value, but no controller is ever attached.
using System;
using System.Text;
using UnityEngine;

namespace InControl
{
    public abstract class BindingSource : IEquatable<BindingSource>
    {
        public abstract string Name { get; }

        public abstract BindingSourceType BindingSourceType { get; }

        /// <summary>The control's value this frame (0 = released).</summary>
        internal abstract float GetValue();

        /// <summary>The control's value in the frame before.</summary>
        internal abstract float GetPreviousValue();

        /// <summary>"Kind:Control", as saved by PlayerActionSet.Save.</summary>
        internal abstract string Save();

        internal static BindingSource Load(string text)
        {
            string[] parts = text.Split(':');
            if (parts.Length != 2) return null;
            switch (parts[0])
            {
                case "Key":
                    return Enum.TryParse(parts[1], out Key key) ? new KeyBindingSource(key) : null;
                case "Mouse":
                    return Enum.TryParse(parts[1], out Mouse mouse) ? new MouseBindingSource(mouse) : null;
                case "Device":
                    return Enum.TryParse(parts[1], out InputControlType control) ? new DeviceBindingSource(control) : null;
                default:
                    return null;
            }
        }

        public bool Equals(BindingSource other) => other != null && Save() == other.Save();

        public override bool Equals(object obj) => Equals(obj as BindingSource);

        public override int GetHashCode() => Save().GetHashCode();

        /// <summary>"LeftArrow" becomes "Left Arrow".</summary>
        internal static string SplitWords(string name)
        {
            var text = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && !char.IsUpper(name[i - 1])) text.Append(' ');
                text.Append(name[i]);
            }
            return text.ToString();
        }

        /// <summary>A held key or button counts 1, else 0.</summary>
        internal static float Held(KeyCode keyCode) => Input.GetKey(keyCode) ? 1f : 0f;

        internal static float HeldLastFrame(KeyCode keyCode) => Input.GetKey(keyCode) && !Input.GetKeyDown(keyCode) || Input.GetKeyUp(keyCode) ? 1f : 0f;
    }

    public class KeyBindingSource : BindingSource
    {
        private readonly Key m_Key;
        private readonly KeyCode m_KeyCode;

        public KeyBindingSource(Key key)
        {
            m_Key = key;
            string name = key.ToString();
            if (name.StartsWith("Key")) name = "Alpha" + name.Substring(3);
            m_KeyCode = Enum.TryParse(name, out KeyCode keyCode) ? keyCode : KeyCode.None;
        }

        public override string Name => m_Key.ToString().StartsWith("Key") ? m_Key.ToString().Substring(3) : SplitWords(m_Key.ToString());

        public override BindingSourceType BindingSourceType => BindingSourceType.KeyBindingSource;

        internal override float GetValue() => Held(m_KeyCode);

        internal override float GetPreviousValue() => HeldLastFrame(m_KeyCode);

        internal override string Save() => "Key:" + m_Key;
    }

    public class MouseBindingSource : BindingSource
    {
        private readonly Mouse m_Control;
        private int m_SampledFrame = -1;
        private float m_Value;
        private float m_PreviousValue;

        public MouseBindingSource(Mouse mouseControl)
        {
            m_Control = mouseControl;
        }

        public override string Name
        {
            get
            {
                switch (m_Control)
                {
                    case Mouse.LeftButton: return "Left Mouse Button";
                    case Mouse.RightButton: return "Right Mouse Button";
                    case Mouse.Button4: return "Mouse Button 4";
                    case Mouse.Button5: return "Mouse Button 5";
                    case Mouse.NegativeX: return "Mouse Left";
                    case Mouse.PositiveX: return "Mouse Right";
                    case Mouse.NegativeY: return "Mouse Down";
                    case Mouse.PositiveY: return "Mouse Up";
                    default: return "None";
                }
            }
        }

        public override BindingSourceType BindingSourceType => BindingSourceType.MouseBindingSource;

        private KeyCode Button
        {
            get
            {
                switch (m_Control)
                {
                    case Mouse.LeftButton: return KeyCode.Mouse0;
                    case Mouse.RightButton: return KeyCode.Mouse1;
                    case Mouse.Button4: return KeyCode.Mouse3;
                    case Mouse.Button5: return KeyCode.Mouse4;
                    default: return KeyCode.None;
                }
            }
        }

        /// <summary>The movement's part in this binding's direction (never negative).</summary>
        private float ReadAxis()
        {
            switch (m_Control)
            {
                case Mouse.NegativeX: return Mathf.Max(0f, -Input.GetAxis("Mouse X"));
                case Mouse.PositiveX: return Mathf.Max(0f, Input.GetAxis("Mouse X"));
                case Mouse.NegativeY: return Mathf.Max(0f, -Input.GetAxis("Mouse Y"));
                case Mouse.PositiveY: return Mathf.Max(0f, Input.GetAxis("Mouse Y"));
                default: return 0f;
            }
        }

        /// <summary>Mouse movement has no edges in Input: the value of the last frame is remembered
        /// when this binding was read then.</summary>
        private void SampleAxis()
        {
            int frame = Time.frameCount;
            if (frame == m_SampledFrame) return;
            m_PreviousValue = frame == m_SampledFrame + 1 ? m_Value : 0f;
            m_Value = ReadAxis();
            m_SampledFrame = frame;
        }

        internal override float GetValue()
        {
            if (Button != KeyCode.None) return Held(Button);
            SampleAxis();
            return m_Value;
        }

        internal override float GetPreviousValue()
        {
            if (Button != KeyCode.None) return HeldLastFrame(Button);
            SampleAxis();
            return m_PreviousValue;
        }

        internal override string Save() => "Mouse:" + m_Control;
    }

    /// <summary>A control of a controller; none is attached here, so it never gives input.</summary>
    public class DeviceBindingSource : BindingSource
    {
        private readonly InputControlType m_Control;

        public DeviceBindingSource(InputControlType control)
        {
            m_Control = control;
        }

        public override string Name => SplitWords(m_Control.ToString());

        public override BindingSourceType BindingSourceType => BindingSourceType.DeviceBindingSource;

        /// <summary>
        /// In this stub a device binding always gives 0, unlike InControl, where it reads that
        /// control from the action's active controller.
        /// </summary>
        internal override float GetValue() => 0f;

        internal override float GetPreviousValue() => 0f;

        internal override string Save() => "Device:" + m_Control;
    }
}
