// Stand-in for the Unity engine (UnityEngine): renderers, particles, camera maths, screen and immediate-mode GUI (nothing is drawn).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material shared;
        [NonSerialized] Material instance;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get => instance ?? (shared ??= new Material()); set { shared = value; instance = null; } }
        // Like Unity, the first read makes a copy of the shared material for this renderer.
        public Material material
        {
            get => instance ??= new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
            set { shared = value; instance = value; }
        }
        // A unit cube scaled by the transform stands in for the mesh.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    // Nothing is emitted, so a system is alive only while it plays.
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public bool IsAlive() => isPlaying;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.cameras)
                    if (!c.destroyed && c.enabled && c.gameObject.CompareTag("MainCamera") && c.gameObject.activeInHierarchy) return c;
                return null;
            }
        }

        float Aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
        float HalfHeight(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(v.z);
            if (h == 0f) h = 1E-06f;
            return new Vector3(v.x / (h * Aspect) * 0.5f + 0.5f, v.y / h * 0.5f + 0.5f, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            Vector3 v = new Vector3((position.x * 2f - 1f) * h * Aspect, (position.y * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * v;
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 vp = ScreenToViewportPoint(position);
            Vector3 near = ViewportToWorldPoint(new Vector3(vp.x, vp.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(vp.x, vp.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
        /// <summary>
        /// This returns the window size with a fixed 60 Hz refresh rate. Unity reports the
        /// monitor's current mode instead.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        /// <summary>
        /// The size changes at once and fullscreen is ignored. Unity applies the switch at the end
        /// of the frame and honours the fullscreen argument.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects => true;
    }

    [Serializable]
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    [Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// This always returns false, so no click ever registers. In Unity it returns true on the
        /// frame the button is clicked.
        /// </summary>
        public static bool Button(Rect position, string text) => false;
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
