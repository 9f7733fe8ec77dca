// A plain stand-in for the Unity engine's events, scenes, input system and TextMeshPro.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityEvent();

    public delegate void UnityEvent<T>(T value);
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host's builder of scene 0; the frame that loads it wakes what it builds.
        public static Action Builder;
        internal static bool _load;

        public static void LoadScene(int index) => _load = true;
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private static List<InputAction> _enabled = new List<InputAction>();
        private string _name;

        public InputAction(string name)
        {
            _name = name;
        }

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable() => _enabled.Add(this);

        public void Disable() => _enabled.Remove(this);

        // The host's input: a value that isn't zero performs the enabled actions of the name, zero cancels them.
        public static void Send(string name, float value)
        {
            foreach (InputAction action in _enabled.FindAll(a => a._name == name))
            {
                CallbackContext context = new CallbackContext { performed = value != 0, canceled = value == 0, _value = value };
                (value != 0 ? action.performed : action.canceled)?.Invoke(context);
            }
        }

        public struct CallbackContext
        {
            public bool performed;
            public bool canceled;
            internal float _value;

            public T ReadValue<T>() => (T)(object)_value;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
