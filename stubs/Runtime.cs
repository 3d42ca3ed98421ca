// Stand-in for the Unity engine's runtime services that the game's scripts call: Resources,
// Application, Time, WaitForSeconds, Input, Camera, RectTransformUtility and RequireComponent.
// The camera maps world to screen one to one, and time advances by whole frames.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// The same object for the same path each time: a prefab the host registered, or a text
        /// file under the Resources folder beside the program, as a TextAsset.
        /// </summary>
        public static Object Load(string path)
        {
            if (!Host.resources.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
                if (File.Exists(file))
                {
                    asset = new TextAsset { name = path, text = File.ReadAllText(file) };
                    Host.resources[path] = asset;
                }
            }
            return asset;
        }
    }

    public static class Application
    {
        internal static string dataPath;

        /// <summary>
        /// A folder under the user's local application data, created if need be, unless the host
        /// has pointed it elsewhere.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PortalPuzzle");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public static class Time
    {
        public static float deltaTime => Host.FrameTime;

        public static float realtimeSinceStartup => Host.time;

        public static int frameCount => Host.frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public TouchPhase phase;
        public int fingerId;
    }

    /// <summary>
    /// A mouse and no touch screen: the host presses the button for one frame.
    /// </summary>
    public static class Input
    {
        internal static bool mouseDown;
        internal static Vector3 pointer;

        public static Vector3 mousePosition => pointer;

        public static int touchCount => 0;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static Touch GetTouch(int index) => default;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get; } = new Camera();

        public Vector3 WorldToScreenPoint(Vector3 position) => position;

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = screenPoint;
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return rect.Holds(screenPoint);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
