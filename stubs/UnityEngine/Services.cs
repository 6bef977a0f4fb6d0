// Stand-in for the Unity engine (UnityEngine): input, screen, time, log, saved settings, the
// application, the web request, the device's keyboard and ray casts, as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public static class Input
    {
        internal static Touch[] touches = new Touch[0];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        // Throws when there is no such touch, as the engine does.
        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    // Set by the host.
    public static class Screen
    {
        public static int width, height;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    // The engine's log: one line on standard error.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    // Kept in a file, so the next start reads what the last one saved.
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";

        public static string GetString(string key)
        {
            string value;
            return Read().TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> saved = Read();
            saved[key] = value;
            File.WriteAllText(path, JsonSerializer.Serialize(saved));
        }

        static Dictionary<string, string> Read()
        {
            return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        // Asks the host to end after this frame.
        public static void Quit()
        {
            Debug.Log("Quit");
            Host.quitting = true;
        }
    }

    // An HTTP GET of that address, done when it is made. error is null on success.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text = "";
        public string error;

        public WWW(string url)
        {
            try
            {
                using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
                {
                    text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        // Encodes as a form does, with a space as +.
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }

    // The device's keyboard: it reads the typed line from standard input.
    public class iPhoneKeyboard
    {
        public bool active = true;
        public string text;

        public static iPhoneKeyboard Open(string text)
        {
            iPhoneKeyboard keyboard = new iPhoneKeyboard { text = Console.ReadLine() ?? text };
            keyboard.active = false;
            return keyboard;
        }
    }

    public static class Physics
    {
        // The nearest active collider that the ray passes through.
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            foreach (Collider collider in GameObject.scene.Where(g => g.active).SelectMany(g => g.components.OfType<Collider>()))
            {
                float enter = Enter(ray, collider.bounds);
                if (enter >= 0 && enter <= distance)
                {
                    distance = enter;
                    hit.collider = collider;
                }
            }
            return hit.collider != null;
        }

        // Where the ray enters the box, or -1 when it misses it.
        static float Enter(Ray ray, Bounds box)
        {
            float near = 0, far = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                float from = Axis(ray.origin, axis), way = Axis(ray.direction, axis);
                float low = Axis(box.center, axis) - Axis(box.size, axis) / 2, high = low + Axis(box.size, axis);
                if (way == 0)
                {
                    if (from < low || from > high) return -1;
                    continue;
                }
                near = Math.Max(near, Math.Min((low - from) / way, (high - from) / way));
                far = Math.Min(far, Math.Max((low - from) / way, (high - from) / way));
            }
            return near <= far ? near : -1;
        }

        static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }
    }
}
