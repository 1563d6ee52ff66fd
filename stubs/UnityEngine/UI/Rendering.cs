// Stand-in for Unity's renderers, sprites, materials and canvases (Unity can't be had here); they only hold state.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material shared;
        Material instance;
        bool sharedSet;

        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Material sharedMaterial
        {
            get
            {
                if (!sharedSet) { shared = Material.Default(); sharedSet = true; }
                return shared;
            }
            set { shared = value; instance = null; sharedSet = true; }
        }

        // As in Unity, reading material makes this renderer its own copy.
        public Material material
        {
            get
            {
                if (instance == null && sharedMaterial != null)
                {
                    instance = new Material(shared);
                    instance.name = shared.name + " (Instance)";
                    shared = instance;
                }
                return instance;
            }
            set { shared = value; instance = value; sharedSet = true; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        // The sprite's bounds scaled by the lossy scale, centred on the position (rotation ignored).
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 s = transform.lossyScale;
                Bounds b = sprite.bounds;
                Vector3 size = Vector3.Scale(b.size, s);
                size = new Vector3(System.Math.Abs(size.x), System.Math.Abs(size.y), System.Math.Abs(size.z));
                return new Bounds(transform.position + Vector3.Scale(b.center, s), size);
            }
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Bounds bounds { get; private set; }
        public float pixelsPerUnit { get; private set; }

        Sprite() { }

        // A blank picture of that name and world size (100 pixels per unit, pivot at the centre).
        public static Sprite Placeholder(string name, float width = 1, float height = 1)
        {
            Sprite s = new Sprite();
            s.name = name;
            s.pixelsPerUnit = 100;
            s.rect = new Rect(0, 0, width * 100, height * 100);
            s.bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
            return s;
        }
    }

    public class Material : Object
    {
        internal static Material Default() => new Material { name = "Sprites-Default" };

        public Color color { get; set; } = Color.white;

        Material() { }

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            color = source.color;
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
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
