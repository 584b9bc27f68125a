// Stand-in for the Unity engine: animation, particles, sound, camera, UI text and scenes. Nothing is
// drawn or heard; each says what it does as a line of text.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class Animator : Component {
        internal List<(string trigger, float seconds, string method)> events = new List<(string, float, string)>();

        public void SetTrigger(string name) {
            Host.Print("trigger: " + name);
            foreach (var e in events)
                if (e.trigger == name) Host.animationEvents.Add((gameObject, e.method, Host.unscaledTime + e.seconds));
        }

        public void SetFloat(string name, float value) {}
    }

    public class ParticleSystem : Component {
        public bool playOnAwake = true;
        public float duration = 1;
        private float playedAt = float.NegativeInfinity;

        public void Play() {
            Host.Print("particles: " + gameObject.name);
            playedAt = Time.time;
        }

        public bool IsAlive(bool withChildren) { return Time.time < playedAt + duration; }

        internal override void OnWake() {
            if (playOnAwake) Play();
        }
    }

    public class ParticleSystemRenderer : Component {
        public float lengthScale = 2;
    }

    public class AudioSource : Component {
        public void Play() { Host.Print("sound: " + gameObject.name); }
    }

    public class Camera : Component {}

    namespace UI {
        public class Text : Component {
            private string value;
            public string text {
                get { return value; }
                set { this.value = value; Host.Print("text: " + value); }
            }
        }
    }

    namespace SceneManagement {
        public enum LoadSceneMode { Single, Additive }

        public struct Scene {
            public string name { get; internal set; }
        }

        public static class SceneManager {
            internal static Scene active;
            public static event Action<Scene, LoadSceneMode> sceneLoaded;

            public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
            public static Scene GetActiveScene() { return active; }

            internal static void Loaded(Scene scene) {
                if (sceneLoaded != null) sceneLoaded(scene, LoadSceneMode.Single);
            }
        }
    }
}
