// Stand-in for the Unity engine's SpriteRenderer, Canvas, Camera and Collider2D: they keep their
// settings and draw or collide with nothing.
using System.Linq;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class Canvas : Behaviour
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class Camera : Behaviour
    {
        // The scene's first active camera.
        public static Camera main
        {
            get { return GameObject.ActiveScene().Select(go => go.GetComponent<Camera>()).FirstOrDefault(camera => camera != null); }
        }
    }

    public class Collider2D : Behaviour
    {
    }
}
