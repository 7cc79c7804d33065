// Stand-in for the game engine's time, log, cursor, camera and physics; not the real engine.
// The camera is orthographic and looks straight down, and colliders are boxes.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Seconds since the scene started, advanced by EngineHost.Step.
        /// </summary>
        public static float unscaledTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object _message)
        {
            Console.WriteLine(_message);
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    /// <summary>
    /// An orthographic camera looking straight down (-y): screen x runs along world x, screen y
    /// along world z.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Half the height of the view in world units.
        /// </summary>
        public float orthographicSize = 5.0f;
        /// <summary>
        /// Host-only: the size of the screen in pixels.
        /// </summary>
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        /// <summary>
        /// The first enabled camera of the scene.
        /// </summary>
        public static Camera main => EngineHost.ActiveComponents<Camera>().FirstOrDefault(camera => camera.enabled);

        public Vector3 ScreenToViewportPoint(Vector3 _v3Position)
        {
            return new Vector3(_v3Position.x / pixelWidth, _v3Position.y / pixelHeight, _v3Position.z);
        }

        public Ray ScreenPointToRay(Vector3 _v3Position)
        {
            Vector3 v3Viewport = ScreenToViewportPoint(_v3Position);
            float fHalfWidth = orthographicSize * pixelWidth / pixelHeight;
            Vector3 v3Offset = new Vector3((v3Viewport.x - 0.5f) * 2.0f * fHalfWidth, 0.0f, (v3Viewport.y - 0.5f) * 2.0f * orthographicSize);
            return new Ray(transform.position + v3Offset, new Vector3(0.0f, -1.0f, 0.0f));
        }
    }

    /// <summary>
    /// A box around its GameObject's position.
    /// </summary>
    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box collider that the ray meets within _fMaxDistance and whose
        /// GameObject's layer is in _iLayerMask (no collider of the stand-in is a trigger).
        /// </summary>
        public static bool Raycast(Ray _ray, out RaycastHit o_hit, float _fMaxDistance, int _iLayerMask, QueryTriggerInteraction _queryTriggerInteraction)
        {
            o_hit = default;
            float fNearest = _fMaxDistance;
            bool bHit = false;

            foreach (BoxCollider collider in EngineHost.ActiveComponents<BoxCollider>().Where(collider => (_iLayerMask & (1 << collider.gameObject.layer)) != 0))
            {
                Vector3 v3Center = collider.transform.position + collider.center;
                float fEnter = 0.0f;
                float fExit = float.PositiveInfinity;
                for (int iAxis = 0; iAxis < 3 && fEnter <= fExit; iAxis++)
                {
                    float fMin = v3Center[iAxis] - collider.size[iAxis] * 0.5f - _ray.origin[iAxis];
                    float fMax = v3Center[iAxis] + collider.size[iAxis] * 0.5f - _ray.origin[iAxis];
                    float fDirection = _ray.direction[iAxis];
                    if (fDirection == 0.0f)
                    {
                        if (fMin > 0.0f || fMax < 0.0f)
                            fExit = float.NegativeInfinity;
                        continue;
                    }

                    float fNear = Math.Min(fMin / fDirection, fMax / fDirection);
                    float fFar = Math.Max(fMin / fDirection, fMax / fDirection);
                    fEnter = Math.Max(fEnter, fNear);
                    fExit = Math.Min(fExit, fFar);
                }

                if (fEnter <= fExit && fEnter <= fNearest)
                {
                    fNearest = fEnter;
                    o_hit.point = _ray.origin + _ray.direction * fEnter;
                    bHit = true;
                }
            }

            return bHit;
        }
    }
}
