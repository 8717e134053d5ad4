// Stand-in for the Unity engine's platform services: the log, the application, input, the
// screen, cameras and 2D/3D ray casts against collider bounds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        // As the engine does, an exception in the game's code is logged and the frame goes on.
        public static void LogException(Exception e) { Console.WriteLine("Error: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }

        public static event Action quitting;

        public static string persistentDataPath
        {
            get
            {
                string home = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
                if (string.IsNullOrEmpty(home))
                {
                    home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share");
                }
                string path = Path.Combine(home, "auctioneer");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("[phone] opens " + url); }

        public static void Quit() { EngineLoop.Quit(); }

        internal static void RaiseQuitting() { quitting?.Invoke(); }
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Touch[] touches { get; set; } = new Touch[0];
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at a 720 by 1280 portrait screen, where Unity reports the real display size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Any active Camera component counts here, while Unity's main is the first enabled camera
        /// tagged MainCamera; allCameras likewise holds at most one camera.
        /// </summary>
        public static Camera main { get { return allCameras.FirstOrDefault(); } }

        public static Camera[] allCameras
        {
            get { return Object.FindObjectOfType(typeof(Camera)) is Camera c ? new[] { c } : new Camera[0]; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Always maps the screen orthographically around the camera's position, ignoring
            // orthographic, fieldOfView and rotation, unlike Unity.
            float h = orthographicSize, w = h * aspect;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * w, c.y + (p.y / Screen.height * 2 - 1) * h, c.z + p.z);
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), new Vector3(0, 0, 1)); }
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                return new Bounds(transform.position + (Vector3)offset, new Vector3(size.x * s.x, size.y * s.y, 0));
            }
        }
    }

    public class Collider : Behaviour
    {
        public Vector3 size = Vector3.one;
        public Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    public struct RaycastHit2D
    {
        public Transform transform { get; set; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Hits only a collider whose flat bounds hold the ray's origin, taking the first in
        /// creation order, where Unity traces the ray and reports the nearest hit.
        /// </summary>
        public static RaycastHit2D GetRayIntersection(Ray ray)
        {
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                Collider2D c = go.GetComponent<Collider2D>();
                if (go.activeInHierarchy && c != null && c.enabled && c.bounds.Contains2D(ray.origin))
                {
                    return new RaycastHit2D { transform = go.transform };
                }
            }
            return new RaycastHit2D();
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                Collider c = go.GetComponent<Collider>();
                if (go.activeInHierarchy && c != null && c.enabled && c.bounds.Contains2D(ray.origin))
                {
                    hit.transform = go.transform;
                    return true;
                }
            }
            return false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
