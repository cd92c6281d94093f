// Stand-in for Unity's plain components (UnityEngine): Animator, Animation, AudioSource,
// ParticleSystem, renderers, Camera, Canvas, CanvasGroup. They keep what is set on them and draw
// or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName) { }

        // Nothing reads parameters back, so they are not kept.
        public void SetBool(string name, bool value) { }
        public void SetInteger(string name, int value) { }
    }

    // Legacy animation: nothing plays, so isPlaying is false at once.
    public class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }

        public bool Play(string animation)
        {
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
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

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        // Like Unity, a renderer with no material set has a default one of its own.
        public Material material
        {
            get { return material_ ?? (material_ = new Material { name = "Default-Material" }); }
            set { material_ = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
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

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }
}
