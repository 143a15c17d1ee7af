// Stand-in for the Unity engine's UI module (UnityEngine.UI): Image and Button. A tap on the
// button's object (Engine.Click) invokes its onClick listeners.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        void OnMouseUpAsButton() => onClick.Invoke();

        public class ButtonClickedEvent
        {
            event Action listeners;
            public void AddListener(Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }
}
