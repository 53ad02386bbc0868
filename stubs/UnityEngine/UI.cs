// Stand-in for Unity's packages the scripts use: UI, Events, EventSystems, SceneManagement and the Input System.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Color color;
    }

    public class Slider : Component
    {
        /// <summary>
        /// value is a plain field that is never clamped, unlike Unity's Slider, which keeps value
        /// between minValue and maxValue.
        /// </summary>
        public float value;
        public float minValue;
        public float maxValue;
        public RectTransform fillRect;
    }

    public class Button : Component
    {
        /// <summary>
        /// onClick starts null in this stub, whereas Unity's Button comes with an empty event ready
        /// for listeners.
        /// </summary>
        public UnityEvent onClick;
        public bool interactable = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // The scene loads at the end of the frame
        public static void LoadSceneAsync(string sceneName) => Engine.sceneToLoad = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Started, Performed, Canceled }

    public class InputAction
    {
        public struct CallbackContext
        {
            readonly object value;
            readonly InputActionPhase phase;

            internal CallbackContext(object value, InputActionPhase phase)
            {
                this.value = value;
                this.phase = phase;
            }

            public bool performed => phase == InputActionPhase.Performed;

            public TValue ReadValue<TValue>() where TValue : struct => (TValue)value;
        }
    }

    public class PlayerInput : Behaviour
    {
        readonly Dictionary<string, UnityEvent<InputAction.CallbackContext>> actionEvents = new Dictionary<string, UnityEvent<InputAction.CallbackContext>>();

        // The host wires an action's listeners here, as the "Invoke Unity Events" behavior does in the inspector
        public UnityEvent<InputAction.CallbackContext> ActionEvent(string actionName)
        {
            if (!actionEvents.ContainsKey(actionName))
            {
                actionEvents[actionName] = new UnityEvent<InputAction.CallbackContext>();
            }
            return actionEvents[actionName];
        }
    }
}
