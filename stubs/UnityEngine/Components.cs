// Stand-in of Unity's built-in components that keep state only: audio, animation, sprites, 2D physics
// bodies and colliders, the camera. Physics2D.Raycast(point, zero) finds the active collider whose box holds
// the point. Camera.main converts for a fixed portrait screen (1080x1920) and an orthographic camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public int PlayCount { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, because nothing here ever ends a clip, whereas Unity
        /// clears it when the clip finishes; PlayCount exists only in this stub.
        /// </summary>
        public void Play() { isPlaying = true; PlayCount++; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public readonly List<string> Played = new List<string>();
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void Play(string stateName) { Played.Add(stateName); }
        public void Play(string stateName, int layer) { Played.Add(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Played.Add(stateName); }
        public void SetTrigger(string name) { Played.Add(name); parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal virtual Vector2 Extents { get { return new Vector2(0.5f, 0.5f); } }
        internal bool Holds(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            Vector2 c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            Vector2 e = Extents;
            return Math.Abs(point.x - c.x) <= Math.Abs(e.x * s.x) && Math.Abs(point.y - c.y) <= Math.Abs(e.y * s.y);
        }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Extents { get { return size / 2f; } }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// Holds tests a square box, so a point near a corner of that square but outside the circle
        /// still counts as a hit here, unlike a Unity circle collider.
        /// </summary>
        internal override Vector2 Extents { get { return new Vector2(radius, radius); } }
    }

    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public bool freezeRotation;
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // There is no mass, so the change in velocity is not divided by it as Unity does.
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }
        public void AddTorque(float torque) { angularVelocity += torque; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector2 point;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The direction and the distance are ignored, so only colliders holding the origin are
        /// found, and the last registered object with one wins, not the nearest hit along a ray as
        /// in Unity.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            foreach (GameObject go in Engine.LiveObjects().Reverse())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                    if (c.enabled && c.Holds(origin)) return new RaycastHit2D { collider = c, point = origin };
            }
            return new RaycastHit2D();
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 9.6f;
        public Color backgroundColor = Color.black;
        private static Camera mainCamera;

        // The scene's camera tagged MainCamera, else one the stand-in makes at the origin.
        public static Camera main
        {
            // Unity gives null when no camera is tagged MainCamera; this stub makes one instead.
            get
            {
                GameObject tagged = GameObject.FindWithTag("MainCamera");
                if (tagged != null && tagged.GetComponent<Camera>() != null) return tagged.GetComponent<Camera>();
                if (mainCamera == null)
                {
                    GameObject go = new GameObject("Main Camera") { tag = "MainCamera" };
                    Object.DontDestroyOnLoad(go);
                    mainCamera = go.AddComponent<Camera>();
                }
                return mainCamera;
            }
        }

        private float HalfHeight { get { return orthographicSize; } }
        private float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * HalfWidth, c.y + (v.y - 0.5f) * 2 * HalfHeight, v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / (2 * HalfWidth) + 0.5f, (w.y - c.y) / (2 * HalfHeight) + 0.5f, w.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
    }

    public class Canvas : Behaviour
    {
    }
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
