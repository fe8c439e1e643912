// A stand-in for Unity's engine, written for this project: materials, renderers, cameras, and sound
// that keeps time but makes none.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Shader
    {
        static readonly List<string> names = new List<string>();

        /// <summary>
        /// The same name always gives the same id.
        /// </summary>
        public static int PropertyToID(string name)
        {
            if (!names.Contains(name))
            {
                names.Add(name);
            }
            return names.IndexOf(name);
        }

        internal static string Name(int id) => names[id];
    }

    /// <summary>
    /// A colour and float values kept by property id; it draws nothing.
    /// </summary>
    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
        internal readonly SortedDictionary<int, float> floats = new SortedDictionary<int, float>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            floats = new SortedDictionary<int, float>(source.floats);
        }

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);

        public void SetFloat(int nameID, float value) => floats[nameID] = value;

        public float GetFloat(string name) => floats.TryGetValue(Shader.PropertyToID(name), out float value) ? value : 0;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool ownMaterial;

        /// <summary>
        /// The first read makes this renderer's own copy of sharedMaterial.
        /// </summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    material = new Material(sharedMaterial);
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.ownMaterial = false;
            return copy;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float orthographicSize = 5;
        public bool orthographic;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>
        /// The enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .SelectMany(o => o.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);
    }

    /// <summary>
    /// Play makes no sound: isPlaying stays true for the clip's length, and for good while it loops.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        double startedAt = double.NaN;

        public void Play() => startedAt = Engine.time;

        public bool isPlaying => clip != null && startedAt <= Engine.time && (loop || Engine.time < startedAt + clip.length - 1e-4);
    }

    /// <summary>
    /// A name and a length: the blank placeholder for a sound.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }
}
