// Stand-in for the Unity engine, not the engine itself: the components and assets that the game's
// scripts use, written from those callers. Nothing is drawn; sounds print their clip's name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class Renderer : Behaviour
    {
        Material ownMaterial;

        /// <summary>Each renderer gets its own material when first asked.</summary>
        public Material material
        {
            get => ownMaterial ??= new Material();
            set => ownMaterial = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>
    /// Triggers start clips; a clip with an event calls that method on the object's behaviours
    /// when the clip's length has run.
    /// </summary>
    public class Animator : Behaviour
    {
        public Dictionary<int, (float length, string eventMethod)> clips = new Dictionary<int, (float, string)>();

        public static int StringToHash(string name) => name.GetHashCode();

        public void SetTrigger(int id)
        {
            if (clips.TryGetValue(id, out var clip) && clip.eventMethod != null)
            {
                GameObject owner = gameObject;
                Engine.At(clip.length, owner, () => owner.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Call(clip.eventMethod)));
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>The speakers' stand-in: each clip prints its name as it starts.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        float playingUntil;

        public bool isPlaying => Time.time < playingUntil;

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine("sound: " + oneShot.name);
            playingUntil = Math.Max(playingUntil, Time.time + oneShot.length);
        }
    }

    /// <summary>Nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
