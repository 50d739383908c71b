// Stand-in for UnityEngine rendering types (Renderer, SpriteRenderer, Sprite, Texture, Texture2D,
// Camera, Canvas, CanvasGroup). Nothing is drawn: components keep their state (sprite, colour,
// size, alpha). Camera.main is the first live, active and enabled Camera tagged "MainCamera";
// cameras are orthographic.
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Texture : Object
    {
        public Texture() { }
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        // A placeholder texture (Resources.Load) is 0 x 0.
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        // A placeholder sprite (Resources.Load) has no texture and an empty rect.
        public Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            var s = new Sprite { texture = texture, rect = rect };
            if (texture != null) s.name = texture.name;
            return s;
        }
    }

    // Serialized state sits in [SerializeField] m_* fields, as in Unity, so Instantiate copies it.
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
    }

    public class Camera : Behaviour
    {
        private static Camera _main;

        [SerializeField] private float m_OrthographicSize = 5f;
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

        public static Camera main
        {
            get
            {
                if (_main != null && IsMain(_main)) return _main;
                _main = null;
                foreach (GameObject go in EngineLoop.AllObjects)
                {
                    if (go == null || !go.activeInHierarchy || go.tag != "MainCamera") continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) { _main = c; break; }
                }
                return _main;
            }
        }

        private static bool IsMain(Camera c)
        {
            return c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera";
        }

        // Orthographic projection: the view is 2*orthographicSize high and Screen.width/Screen.height
        // times that wide, centred on the camera; z is the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float h = 2f * orthographicSize;
            float aspect = Screen.height != 0 ? (float)Screen.width / Screen.height : 1f;
            float w = h * aspect;
            return new Vector3(
                w != 0f ? local.x / w + 0.5f : 0.5f,
                h != 0f ? local.y / h + 0.5f : 0.5f,
                local.z);
        }
    }

    public class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] private string m_SortingLayerName = "Default";
        [SerializeField] private int m_SortingOrder;
        private Camera _worldCamera; // not serialized, so scene loading leaves it unset
        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public Camera worldCamera { get { return _worldCamera; } set { _worldCamera = value; } }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }
}
