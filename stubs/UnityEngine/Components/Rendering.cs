// Stands in for Unity's cameras, canvases and renderers: Camera, Canvas, CanvasGroup, TrailRenderer, ParticleSystem, Handheld.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's camera, canvas, renderer and particle types with plain fields. Only the
    /// camera does coordinate math, and it always uses an orthographic mapping.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float depth;

        /// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (!camera.enabled) continue;
                    if (camera.CompareTag("MainCamera")) return camera;
                    // Unity's Camera.main gives null when no enabled camera is tagged MainCamera;
                    // this stub falls back to the first enabled camera.
                    if (first == null) first = camera;
                }
                return first;
            }
        }

        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public float aspect => pixelRect.width / pixelRect.height;

        // World units per screen pixel of the orthographic view.
        float Unit => orthographicSize * 2f / pixelRect.height;

        /// <summary>Orthographic: the view's centre is the camera's position; z is the distance in
        /// front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 centre = pixelRect.center;
            // The mapping is orthographic even when orthographic is false, unlike Unity, which
            // projects with perspective then.
            var local = new Vector3((position.x - centre.x) * Unit, (position.y - centre.y) * Unit, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector2 centre = pixelRect.center;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / Unit + centre.x, local.y / Unit + centre.y, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return ScreenToWorldPoint(new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z));
        }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public int sortingOrder;
        public bool overrideSorting;
        public Camera worldCamera;
        public float scaleFactor = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public bool emitting = true;

        /// <summary>Removes the trail's points; the stand-in records none.</summary>
        public void Clear() { }
    }

    /// <summary>Records whether it was played; the stand-in emits no particles and does not start
    /// by itself on activation.</summary>
    public class ParticleSystem : Component
    {
        /// <summary>A view of the system's emission settings, as in Unity.</summary>
        public struct EmissionModule
        {
            internal ParticleSystem m_System;

            public float rateOverTimeMultiplier
            {
                get { return m_System.m_RateOverTimeMultiplier; }
                set { m_System.m_RateOverTimeMultiplier = value; }
            }
        }

        internal float m_RateOverTimeMultiplier = 10f;
        [NonSerialized] bool m_Playing;
        [NonSerialized] bool m_Paused;

        public EmissionModule emission => new EmissionModule { m_System = this };

        public bool isPlaying => m_Playing && !m_Paused;
        public bool isPaused => m_Paused;
        public bool isStopped => !m_Playing;

        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.m_Playing = true;
                system.m_Paused = false;
            }
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
                if (system.m_Playing) system.m_Paused = true;
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
                system.m_Playing = system.m_Paused = false;
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs a message, where Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }
}
