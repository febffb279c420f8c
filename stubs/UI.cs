// Stand-in for Unity's UI controls (UnityEngine.UI) and their events (UnityEngine.Events).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }
        public void RemoveAllListeners() { calls = null; }

        public void Invoke()
        {
            if (calls != null)
                calls();
        }
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) { calls += call; }

        public void Invoke(T0 arg0)
        {
            if (calls != null)
                calls(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = new Color(0.2f, 0.2f, 0.2f);
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ToggleGroup : Behaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : Behaviour
    {
        bool on;
        ToggleGroup toggleGroup;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                toggleGroup = value;
                // Joins the new group without leaving the old one, and a null group throws here;
                // Unity's Toggle unregisters from its old group and accepts null.
                value.toggles.Add(this);
            }
        }

        /// <summary>
        /// A change invokes onValueChanged; turning one on turns off the others of its group.
        /// </summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                if (value && toggleGroup != null)
                    foreach (var other in toggleGroup.toggles)
                        if (other != this)
                            other.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }
}
