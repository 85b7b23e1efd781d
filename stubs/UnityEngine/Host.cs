//A stand-in for the Unity engine, written for the game's scripts: input, files, text and logs.
//Input is set by the host for each frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        S
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseHeld, mouseUp;
        public static List<Touch> touches = new List<Touch>();
        public static List<KeyCode> keysDown = new List<KeyCode>();

        public static int touchCount => touches.Count;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Application
    {
        public static string persistentDataPath = AppContext.BaseDirectory;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class ScreenCapture
    {
        //There is no renderer: a blank placeholder file, under the data path as on a phone
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), new byte[0]);
        }
    }

    //Public fields, handed on to System.Text.Json
    public static class JsonUtility
    {
        private static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        //Made without running a constructor, then filled field by field
        public static T FromJson<T>(string json)
        {
            T obj = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        throw new ArgumentException("JSON is not an object");
                    }
                    foreach (FieldInfo field in typeof(T).GetFields())
                    {
                        if (document.RootElement.TryGetProperty(field.Name, out JsonElement value))
                        {
                            field.SetValue(obj, value.Deserialize(field.FieldType, options));
                        }
                    }
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            return obj;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Slider : Behaviour
    {
        public float value;
        public float maxValue = 1f;
    }
}

namespace UnityEngine.Advertisements
{
    //A stand-in for Unity Ads: there is no ad network, so every ad is ready, each show is written down,
    //and a show with a resultCallback reports it finished
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static List<string> shown = new List<string>();

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId)
        {
            shown.Add(placementId);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            shown.Add(placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
