// Stand-in for Unity's plain components (UnityEngine): Animator, Animation, AudioSource,
// ParticleSystem, renderers, Camera, Canvas, CanvasGroup. They keep what is set on them and draw
// or play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Run-time parameter values; not copied with the object.
        [NonSerialized]
        private Dictionary<string, object> parameters_;

        private Dictionary<string, object> parameters
        {
            get { return parameters_ ?? (parameters_ = new Dictionary<string, object>()); }
        }

        public float speed { get; set; } = 1f;

        // Stand-in only: the last state played ("" before any).
        public string playedState { get; private set; } = "";

        public void Play(string stateName)
        {
            playedState = stateName;
        }

        public void Play(string stateName, int layer)
        {
            playedState = stateName;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            playedState = stateName;
        }

        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }

        public bool GetBool(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is bool && (bool)v;
        }

        public int GetInteger(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0;
        }
    }

    // Legacy animation: nothing plays, so isPlaying is false at once.
    public class Animation : Behaviour
    {
        public string playedClip { get; private set; } = "";

        public bool isPlaying { get { return false; } }

        public bool Play(string animation)
        {
            playedClip = animation;
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Renderer : Component
    {
        private Material material_;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material sharedMaterial { get; set; }

        // Like Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (material_ == null)
                {
                    material_ = sharedMaterial != null ? new Material(sharedMaterial) : new Material { name = "Default-Material" };
                    sharedMaterial = material_;
                }
                return material_;
            }
            set
            {
                material_ = value;
                sharedMaterial = value;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> all = new List<Camera>();

        public Camera()
        {
            all.Add(this);
        }

        public float depth { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;

        // There are no tags here: the main camera is the active one on the object named
        // "Main Camera" (Unity's name for it), else the first active camera.
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                Camera first = null;
                foreach (Camera c in all)
                {
                    if (c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy)
                    {
                        if (c.gameObject.name == "Main Camera")
                        {
                            return c;
                        }
                        if (first == null)
                        {
                            first = c;
                        }
                    }
                }
                return first;
            }
        }

        // No projection here: screen and world points are the same.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
