// Stand-in for the Unity engine: time, input, logging and the attributes the scripts carry.
using System;

namespace UnityEngine {
    public static class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Application {
        public static int targetFrameRate { get; set; }
    }

    public static class Debug {
        public static void Log(object message) { Host.Print(message.ToString()); }
        public static void DrawRay(Vector3 start, Vector3 dir) {}
    }

    public static class Gizmos {
        public static void DrawWireSphere(Vector3 center, float radius) {}
    }

    public static class Input {
        public static bool GetButtonDown(string buttonName) { return Host.down.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return Host.down.Contains(key.ToString()); }
        public static float GetAxis(string axisName) {
            float value;
            return Host.axes.TryGetValue(axisName, out value) ? value : 0;
        }
    }

    public sealed class Coroutine {}

    public sealed class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {}

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute {
        public RangeAttribute(float min, float max) {}
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        public RequireComponent(Type type) {}
    }
}
