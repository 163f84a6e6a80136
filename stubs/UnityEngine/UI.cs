// Stand-in for Unity's UI package (UnityEngine.UI): components that keep their settings and draw nothing.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
    }

    public class GraphicRaycaster : Behaviour
    {
    }
}
