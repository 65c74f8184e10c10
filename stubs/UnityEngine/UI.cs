// A stand-in for the engine's UI widgets (see Engine.cs): the host picks and clicks them.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class UnityEvent<T>
    {
        private readonly List<Action<T>> listeners = new List<Action<T>>();

        public void AddListener(Action<T> listener)
        {
            listeners.Add(listener);
        }

        /// <summary>
        /// Calls each listener; as in any script, an exception is printed and the game goes on.
        /// </summary>
        public void Invoke(T argument)
        {
            foreach (var listener in listeners)
            {
                Engine.Run(() => listener(argument));
            }
        }
    }

    public class Dropdown : Component
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        public readonly UnityEvent<int> onValueChanged = new UnityEvent<int>();
        private int selected;

        /// <summary>
        /// Setting a new value, kept within the options, fires onValueChanged with it, as a user's pick does.
        /// </summary>
        public int value
        {
            get => selected;
            set
            {
                value = Math.Clamp(value, 0, options.Count - 1);
                if (value != selected)
                {
                    selected = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent<object>
        {
            public void AddListener(Action listener)
            {
                AddListener(_ => listener());
            }

            /// <summary>
            /// What a user's click does.
            /// </summary>
            public void Invoke()
            {
                Invoke(null);
            }
        }
    }
}
