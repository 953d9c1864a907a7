// Stand-in for Unity's built-in components (not Unity's code): Camera, Canvas, CanvasGroup, Animator, Animation, ParticleSystem, AudioSource, renderers; data holders only.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal static Camera placeholder;

        /// <summary>The first live camera tagged MainCamera; else a placeholder camera kept out of the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject root in Host.AllRootObjects())
                    foreach (Camera c in root.GetComponentsInChildren<Camera>())
                        if (c.enabled && c.CompareTag("MainCamera"))
                            return c;
                if (placeholder == null)
                {
                    var go = new GameObject("Main Camera", true) { tag = "MainCamera" };
                    placeholder = go.AddComponent<Camera>();
                }
                return placeholder;
            }
        }

        // The game's canvases are screen-space overlays: world and screen coordinates are the same.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public float scaleFactor { get; set; } = 1f;
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public sealed class Animator : Behaviour
    {
        [System.NonSerialized] private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [System.NonSerialized] private readonly HashSet<string> triggers = new HashSet<string>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public sealed class Animation : Behaviour
    {
        public bool Play()
        {
            return true;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public bool mute { get; set; }

        // No sound is produced, so nothing is ever playing.
        public bool isPlaying => false;

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class TrailRenderer : Renderer
    {
        public float widthMultiplier { get; set; } = 1f;
    }
}
