// Stand-in for Unity's cameras, renderers, meshes, textures, particles and audio. Nothing is
// drawn: they keep the state that the scripts set and read, and the camera does the projections.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
                {
                    if (c.enabled && c.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        float HalfHeight
        {
            get { return Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); }
        }

        float Aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = p.z * HalfHeight;
            return new Vector3(0.5f + p.x / (2 * h * Aspect), 0.5f + p.y / (2 * h), p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = position.z * HalfHeight;
            var p = new Vector3((position.x - 0.5f) * 2 * h * Aspect, (position.y - 0.5f) * 2 * h, position.z);
            return transform.position + transform.rotation * p;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var v = ScreenToViewportPoint(position);
            var dir = new Vector3((v.x - 0.5f) * 2 * HalfHeight * Aspect, (v.y - 0.5f) * 2 * HalfHeight, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color GetColor(string propertyName)
        {
            return colors.TryGetValue(propertyName, out var c) ? c : Color.white;
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }

        protected override Object Copy()
        {
            return new Material(this);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool ownMaterial;

        // The renderer's own copy of its material, made on the first read.
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        /// <summary>
        /// These arrays are plain fields, so writing into their elements changes the mesh at once,
        /// unlike Unity, whose vertices, uv and colors getters return copies that must be assigned
        /// back.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];

        public int vertexCount
        {
            get { return vertices.Length; }
        }

        public Bounds bounds
        {
            get
            {
                var b = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
                foreach (var v in vertices) b.Encapsulate(v);
                return b;
            }
        }

        protected override Object Copy()
        {
            var m = (Mesh)MemberwiseClone();
            m.vertices = (Vector3[])vertices.Clone();
            m.uv = (Vector2[])uv.Clone();
            m.colors = (Color[])colors.Clone();
            return m;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        bool ownMesh;

        public Mesh mesh
        {
            get
            {
                if (!ownMesh && sharedMesh != null)
                {
                    sharedMesh = (Mesh)Object.Instantiate(sharedMesh);
                    ownMesh = true;
                }
                return sharedMesh;
            }
        }
    }

    public class Texture2D : Object
    {
        Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Rows from the bottom up, as Unity gives them.
        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            // Any array length is accepted and width and height stay as they were, unlike Unity,
            // which rejects an array whose length does not match the texture.
            pixels = (Color[])colors.Clone();
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Clear and Simulate do nothing here, unlike Unity, where Clear removes the particles and
        /// Simulate advances the system.
        /// </summary>
        public void Clear() { }
        public void Simulate(float t, bool withChildren) { }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true once set, unlike Unity, where it turns false when the clip ends or
        /// the source is stopped.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
