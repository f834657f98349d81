// Stand-ins for Unity 4's built-in components and assets that the scripts touch: their values are kept and
// read back; nothing is drawn or heard. Camera maps screen points to rays (orthographic or perspective).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Starts orthographic in this stub, unlike a Camera added in Unity, which starts in
        /// perspective.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 5;
        public float fieldOfView = 60;
        private float _aspect = -1;

        public bool isOrthoGraphic { get { return orthographic; } }

        public float aspect
        {
            get { return _aspect > 0 ? _aspect : (float)Screen.width / Screen.height; }
            set { _aspect = value; }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> cams = new List<Camera>();
                foreach (GameObject go in Player.objects())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled)
                        cams.Add(c);
                }
                return cams.ToArray();
            }
        }

        private float halfHeight(float depth)
        {
            return orthographic ? orthographicSize : depth * (float)System.Math.Tan(fieldOfView * 0.5f * System.Math.PI / 180);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            float sx = (p.x / Screen.width - 0.5f) * 2, sy = (p.y / Screen.height - 0.5f) * 2;
            Quaternion rot = transform.rotation;
            if (orthographic)
                return new Ray(transform.position + rot * new Vector3(sx * orthographicSize * aspect, sy * orthographicSize, 0), rot * Vector3.forward);
            float h = halfHeight(1);
            return new Ray(transform.position, rot * new Vector3(sx * h * aspect, sy * h, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = halfHeight(local.z);
            return new Vector3((local.x / (h * aspect) * 0.5f + 0.5f) * Screen.width, (local.y / h * 0.5f + 0.5f) * Screen.height, local.z);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1;
    }

    /// <summary>
    /// An empty class in this stub, while Unity's ParticleSystem has Play, Stop and other members.
    /// </summary>
    public class ParticleSystem : Component
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioListener : Behaviour
    {
        private static float _volume = 1;

        public static float volume
        {
            get { return _volume; }
            set { _volume = value; }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool ignoreListenerVolume;
        // Nada se oye
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            _floats = new Dictionary<string, float>(source._floats);
            _colors = new Dictionary<string, Color>(source._colors);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string property, float value) { _floats[property] = value; }
        public float GetFloat(string property) { float v; return _floats.TryGetValue(property, out v) ? v : 0; }
        public void SetColor(string property, Color value) { _colors[property] = value; }
        public Color GetColor(string property) { Color c; return _colors.TryGetValue(property, out c) ? c : Color.white; }
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material[] _materials = new Material[0];
        private bool _instanced;

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { _materials = new Material[] { value }; _instanced = false; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
            set { _materials = (Material[])value.Clone(); _instanced = false; }
        }

        // Como en Unity, material y materials hacen una copia propia del renderer la primera vez
        public Material material
        {
            get { instance(); return sharedMaterial; }
            set { sharedMaterial = value; _instanced = true; }
        }

        public Material[] materials
        {
            get { instance(); return sharedMaterials; }
            set { sharedMaterials = value; _instanced = true; }
        }

        private void instance()
        {
            if (_instanced)
                return;
            for (int i = 0; i < _materials.Length; i++)
                if (_materials[i] != null)
                    _materials[i] = new Material(_materials[i]);
            _instanced = true;
        }

        internal override void copiedFrom(Component original)
        {
            _materials = (Material[])_materials.Clone();
            _instanced = false;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
