// Stand-in for Unity's Camera and Light, plain: they keep their settings and render nothing.
// Screen <-> world conversion is a real projection from the camera's transform over the whole
// Screen (perspective from fieldOfView, or orthographic from orthographicSize; z = distance).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float m_aspect = -1f;   // < 0: the screen's

        /// <summary>Vertical field of view in degrees (perspective).</summary>
        public float fieldOfView { get; set; } = 60f;

        /// <summary>Host-side setting (the scene's): orthographic projection, half height orthographicSize.</summary>
        public bool orthographic { get; set; }

        /// <summary>Host-side setting (the scene's): half the view height in world units when orthographic.</summary>
        public float orthographicSize { get; set; } = 5f;

        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);

        /// <summary>Width / height: the screen's until set.</summary>
        public float aspect
        {
            get { return m_aspect > 0f ? m_aspect : (float)Screen.width / Screen.height; }
            set { m_aspect = value; }
        }

        /// <summary>The first live, enabled camera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllObjects())
                {
                    if (go.m_destroyed || !go.activeInHierarchy) continue;
                    foreach (Component c in go.m_components)
                    {
                        if (c is Camera cam && !cam.m_destroyed && cam.enabled) return cam;
                    }
                }
                return null;
            }
        }

        // Half size of the view at the given distance in front of the camera.
        private void HalfExtents(float distance, out float halfW, out float halfH)
        {
            halfH = orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            halfW = halfH * aspect;
        }

        /// <summary>Screen pixels (x, y) and z = distance in front of the camera to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfW, halfH;
            HalfExtents(position.z, out halfW, out halfH);
            Vector3 local = new Vector3(
                (position.x / Screen.width * 2f - 1f) * halfW,
                (position.y / Screen.height * 2f - 1f) * halfH,
                position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>A world point to screen pixels (x, y) and z = distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfW, halfH;
            HalfExtents(local.z, out halfW, out halfH);
            if (Math.Abs(halfW) < 1E-12f || Math.Abs(halfH) < 1E-12f)
                return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z);
            return new Vector3(
                (local.x / halfW + 1f) * 0.5f * Screen.width,
                (local.y / halfH + 1f) * 0.5f * Screen.height,
                local.z);
        }
    }

    public class Light : Behaviour { }
}
