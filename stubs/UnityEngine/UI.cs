// Stand-in for the Unity engine's UI (UnityEngine.UI): plain data where the UI would draw.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Font font;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        /// <summary>What a click calls, as the scene file wires the button's onClick: a method of a script.</summary>
        public MonoBehaviour onClickTarget;
        public string onClickMethod;
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}
