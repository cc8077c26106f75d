// Stand-in for UnityEngine.Camera: the main and active cameras, kept settings, and the perspective or
// orthographic mapping between screen pixels (Screen.width x Screen.height, or the target texture) and the
// world.
// The camera looks along its transform's forward from its position; scale plays no part. Render draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Unity's defaults; prefabs may set them by name.
        float fieldOfView = 60f;
        float nearClipPlane = 0.3f;

        public Color backgroundColor { get; set; } = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);
        public bool orthographic { get; set; }
        // half the orthographic view's height in world units
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in Enabled()) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public static Camera[] allCameras { get { return Enabled().ToArray(); } }

        static List<Camera> Enabled()
        {
            var list = new List<Camera>();
            foreach (GameObject go in PlayerLoop.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Camera cam && !c.destroyed && cam.enabled) list.Add(cam);
            }
            return list;
        }

        public void Render() { }

        float PixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        float PixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        float TanHalfFov { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        // Half the view's height in world units at that distance in front of the camera.
        float HalfHeight(float distance) { return orthographic ? orthographicSize : TanHalfFov * distance; }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float w = PixelWidth, h = PixelHeight, t = HalfHeight(position.z);
            float nx = position.x / w * 2f - 1f, ny = position.y / h * 2f - 1f;
            var local = new Vector3(nx * t * (w / h), ny * t, position.z);
            return transform.position + transform.rotation * local;
        }

        // The result's z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float w = PixelWidth, h = PixelHeight;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float t = HalfHeight(local.z);
            float nx = local.x / (t * (w / h)), ny = local.y / t;
            return new Vector3((nx + 1f) * 0.5f * w, (ny + 1f) * 0.5f * h, local.z);
        }

        // From the near plane through the pixel (orthographic: along the camera's forward); position.z is not used.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.rotation * Vector3.forward : origin - transform.position);
        }
    }
}
