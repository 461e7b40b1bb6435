// Stand-in for UnityEngine's rendering types (engine not available here): renderers, materials, textures, sprites, camera, canvas and animator keep the values code reads back; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {

    /// <summary>Draws an object (here: keeps material, order and enabled flag).</summary>
    public class Renderer : Component {
        private Material m_sharedMaterial;
        private bool m_instanced;

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        /// <summary>
        /// Active, enabled and within the main camera's view: orthographicSize up and down from the
        /// camera, that times aspect sideways (a placeholder has no size: its bounds are its position).
        /// </summary>
        public bool isVisible {
            get {
                Camera camera = Camera.main;
                if (!enabled || !gameObject.activeInHierarchy || camera == null) {
                    return false;
                }
                Vector3 at = transform.position, view = camera.transform.position;
                return Mathf.Abs(at.x - view.x) <= camera.orthographicSize * camera.aspect
                    && Mathf.Abs(at.y - view.y) <= camera.orthographicSize;
            }
        }

        public Material sharedMaterial {
            get { return m_sharedMaterial; }
            set {
                m_sharedMaterial = value;
                m_instanced = false;
            }
        }

        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material {
            get {
                if (!m_instanced && m_sharedMaterial != null) {
                    m_sharedMaterial = new Material(m_sharedMaterial);
                }
                m_instanced = true;
                return m_sharedMaterial;
            }
            set {
                m_sharedMaterial = value;
                m_instanced = true;
            }
        }
    }

    /// <summary>Draws a mesh (no extra data).</summary>
    public class MeshRenderer : Renderer {
    }

    /// <summary>Draws a sprite with a tint and flip.</summary>
    public sealed class SpriteRenderer : Renderer {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public bool flipX { get; set; }
    }

    /// <summary>Shader properties kept in dictionaries.</summary>
    public class Material : Object {
        private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

        public Material() {
        }

        public Material(Material source) {
            name = source.name;
            m_colors = new Dictionary<string, Color>(source.m_colors);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
        }

        public Color GetColor(string name) {
            return m_colors.TryGetValue(name, out Color c) ? c : default(Color);
        }

        public void SetColor(string name, Color value) {
            m_colors[name] = value;
        }

        public Texture GetTexture(string name) {
            return m_textures.TryGetValue(name, out Texture t) ? t : null;
        }

        public void SetTexture(string name, Texture value) {
            m_textures[name] = value;
        }
    }

    /// <summary>Base of the textures.</summary>
    public class Texture : Object {
    }

    /// <summary>A texture with a pixel array.</summary>
    public sealed class Texture2D : Texture {
        private Color[] m_pixels;

        public Texture2D(int width, int height) {
            m_pixels = new Color[width * height];
        }

        public Color[] GetPixels() {
            return (Color[])m_pixels.Clone();
        }

        public void SetPixels(Color[] colors) {
            m_pixels = (Color[])colors.Clone();
        }

        /// <summary>Uploads the set pixels to the graphics card: there is none here.</summary>
        public void Apply() {
        }
    }

    /// <summary>A placeholder sprite.</summary>
    public sealed class Sprite : Object {
    }

    /// <summary>A camera: main is the first active camera tagged MainCamera, else the first active camera.</summary>
    public sealed class Camera : Behaviour {
        public float orthographicSize { get; set; } = 5f;

        public float aspect { get; set; } = 16f / 9f;

        public static Camera main {
            get {
                Camera first = null;
                foreach (Object o in EngineHost.FindObjects(typeof(Camera))) {
                    Camera c = (Camera)o;
                    if (!c.enabled) {
                        continue;
                    }
                    if (c.CompareTag("MainCamera")) {
                        return c;
                    }
                    first = first ?? c;
                }
                return first;
            }
        }
    }

    /// <summary>UI root: sorting order and camera.</summary>
    public sealed class Canvas : Behaviour {
        public int sortingOrder { get; set; }

        public Camera worldCamera { get; set; }
    }

    /// <summary>Fades a UI subtree.</summary>
    public sealed class CanvasGroup : Behaviour {
        public float alpha { get; set; } = 1f;
    }

    /// <summary>State of an Animator layer.</summary>
    public struct AnimatorStateInfo {
        internal string m_Name;
        internal float m_NormalizedTime;

        /// <summary>Time in the state, in state lengths (the integer part counts the loops).</summary>
        public float normalizedTime {
            get { return m_NormalizedTime; }
        }

        public bool IsName(string name) {
            return m_Name == name;
        }
    }

    /// <summary>Plays named states of a fixed 1 second length; normalizedTime runs on with speed.</summary>
    public class Animator : Behaviour {
        private const float StateLength = 1f;

        private string m_state = "";
        private float m_normalizedTime;

        public float speed { get; set; } = 1f;

        /// <summary>Plays the state from its start, or goes on if it is already the current state.</summary>
        public void Play(string stateName) {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime) {
            if (float.IsNegativeInfinity(normalizedTime)) {
                normalizedTime = stateName == m_state ? m_normalizedTime : 0f;
            }
            m_state = stateName;
            m_normalizedTime = normalizedTime;
        }

        public void SetTrigger(string name) {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
            return new AnimatorStateInfo { m_Name = m_state, m_NormalizedTime = m_normalizedTime };
        }

        internal override void EngineStep(float deltaTime) {
            m_normalizedTime += deltaTime * speed / StateLength;
        }
    }
}
