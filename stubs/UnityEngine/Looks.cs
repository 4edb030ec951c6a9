// A stand-in for the Unity engine: the camera, what is drawn and the UI. Nothing is drawn; the
// host prints what these hold.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic camera looking straight down: screen x is world x, screen y world z.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1920, pixelHeight = 1080;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        float PixelsPerUnit => pixelHeight / (2 * orthographicSize);

        /// <summary>z is the depth below the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(pixelWidth / 2f + (p.x - c.x) * PixelsPerUnit, pixelHeight / 2f + (p.z - c.z) * PixelsPerUnit, c.y - p.y);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x - pixelWidth / 2f) / PixelsPerUnit, c.y - s.z, c.z + (s.y - pixelHeight / 2f) / PixelsPerUnit);
        }

        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), new Vector3(0, -1, 0));
    }

    public class Canvas : Component
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        /// <summary>Where the screen point's ray meets the rectangle's plane, in the rectangle's own space.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(screenPoint, Vector3.forward);
            bool hit = new Plane(rect.rotation * Vector3.forward, rect.position).Raycast(ray, out float distance);
            localPoint = rect.InverseTransformPoint(ray.GetPoint(distance));
            return hit;
        }
    }

    /// <summary>Blank placeholder art: a name only.</summary>
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Material : Object
    {
        public Color color;
    }

    public class MeshRenderer : Component
    {
        Material own;

        /// <summary>Each renderer has its own material.</summary>
        public Material material => own ??= new Material();
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
