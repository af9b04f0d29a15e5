// Stand-in for Unity's rendering side: nothing is drawn. Cameras do orthographic world, screen and
// viewport maths on Screen.width/height; renderers keep their values and know whether the main
// camera sees their bounds; animators and particle systems keep the state the game sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float depth;

        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        Vector2 HalfSize() { return new Vector2(orthographicSize * aspect, orthographicSize); }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 h = HalfSize();
            Vector3 p = transform.position;
            // Every camera is treated as orthographic and unrotated here, so the camera's rotation
            // and projection mode, which Unity applies, have no effect on the result.
            return new Vector3(p.x + (v.x * 2f - 1f) * h.x, p.y + (v.y * 2f - 1f) * h.y, p.z + v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector2 h = HalfSize();
            Vector3 p = transform.position;
            return new Vector3((w.x - p.x) / h.x / 2f + 0.5f, (w.y - p.y) / h.y / 2f + 0.5f, w.z - p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 v = WorldToViewportPoint(w);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        internal Rect ViewRect()
        {
            Vector2 h = HalfSize();
            return new Rect(transform.position.x - h.x, transform.position.y - h.y, h.x * 2f, h.y * 2f);
        }
    }

    public class Texture : Object { public int width; }
    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0f, 0f, 100f, 100f);
        public Texture2D texture;
        public float pixelsPerUnit = 100f;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, Vector3.one)); } }
        /// <summary>True when the bounds overlap the main camera's view.</summary>
        public bool isVisible
        {
            get
            {
                // Only the main camera's 2D view rectangle is checked, and the answer comes at
                // once; Unity's isVisible counts any camera, including the scene view, and changes
                // only after rendering.
                Camera cam = Camera.main;
                if (cam == null || !enabled || !gameObject.activeInHierarchy) return false;
                Bounds b = bounds;
                return cam.ViewRect().Overlaps(new Rect(b.min.x, b.min.y, b.size.x, b.size.y));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 size = sprite != null ? sprite.bounds.size : Vector3.one;
                return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, size));
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Keeps the state played and the parameters set.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public string playing { get; private set; }
        public readonly HashSet<string> triggers = new HashSet<string>();
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { playing = stateName; }
        /// <summary>
        /// Triggers stay in the set until removed by other code; Unity clears a trigger once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    /// <summary>Plays clips for their length.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        float endTime = -1f;
        public bool Play() { if (clip == null) return false; endTime = Time.time + clip.length; return true; }
        public bool isPlaying { get { return Time.time < endTime; } }
    }
    public class AnimationClip : Object { public float length; }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position, velocity;
            public float remainingLifetime;
        }
        public struct MainModule
        {
            internal ParticleSystem system;
            public int maxParticles { get { return system.maxParticles; } set { system.maxParticles = value; } }
            public float gravityModifier { get { return system.gravityModifier; } set { system.gravityModifier = value; } }
            public float gravityModifierMultiplier { get { return system.gravityModifier; } set { system.gravityModifier = value; } }
        }

        internal int maxParticles = 1000;
        internal float gravityModifier;
        internal float duration = 5f;
        Particle[] particles = new Particle[0];
        public bool isPlaying { get; private set; }
        public bool playOnAwake = true;
        public MainModule main { get { return new MainModule { system = this }; } }

        /// <summary>
        /// Only the flag changes; Unity also begins emitting particles over time.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public struct EmitParams { public float startLifetime; }
        public void Emit(EmitParams emitParams, int count)
        {
            // Particles are never simulated: they keep zero position and velocity, and their
            // lifetime never runs down, so they stay until SetParticles replaces them.
            particles = particles.Concat(Enumerable.Repeat(new Particle { remainingLifetime = emitParams.startLifetime }, count)).Take(maxParticles).ToArray();
        }
        /// <summary>
        /// Lifetime comes from duration here, where Unity uses the main module's start lifetime.
        /// </summary>
        public void Emit(int count) { particles = particles.Concat(Enumerable.Repeat(new Particle { remainingLifetime = duration }, count)).Take(maxParticles).ToArray(); }
        public int GetParticles(Particle[] into)
        {
            int n = Math.Min(into.Length, particles.Length);
            Array.Copy(particles, into, n);
            return n;
        }
        public void SetParticles(Particle[] from, int size) { particles = from.Take(size).ToArray(); }
    }
}
