// Stand-in for Unity's renderers, sprites and canvases (Unity can't be had here); they only hold state.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Bounds bounds { get; private set; }

        Sprite() { }

        // A blank picture of that name and world size (100 pixels per unit, pivot at the centre).
        public static Sprite Placeholder(string name, float width = 1, float height = 1)
        {
            Sprite s = new Sprite();
            s.name = name;
            s.rect = new Rect(0, 0, width * 100, height * 100);
            s.bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
            return s;
        }
    }

    public enum RenderMode { WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public static class RectTransformUtility
    {
        // Screen point -> world through the camera (as is with no camera), then into the rect's local space.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0)) : (Vector3)screenPoint;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }

    public static class Handheld
    {
        public static void Vibrate() { Host.Log("vibrate"); }
    }
}
