// Stands in for the Unity engine: input, 2D physics parts, sound, animation, camera, application
// and scene loading, each keeping the state that the scripts set so that a host can read it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { W, A, S, D, UpArrow, LeftArrow, DownArrow, RightArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static bool clicked, clickedThisFrame;

        public static Vector3 mousePosition { get; set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && clickedThisFrame;

        // The default bindings, with no smoothing.
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow)
            : Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);

        static float Axis(KeyCode positive, KeyCode altPositive, KeyCode negative, KeyCode altNegative) =>
            (GetKey(positive) || GetKey(altPositive) ? 1 : 0) - (GetKey(negative) || GetKey(altNegative) ? 1 : 0);

        // The host's hand: a key stays down until released; a click counts in the next frame only.
        public static void Press(KeyCode key) => held.Add(key);
        public static void Release(KeyCode key) => held.Remove(key);

        public static void Click(Vector3 position)
        {
            mousePosition = position;
            clicked = true;
        }

        internal static void NextFrame()
        {
            clickedThisFrame = clicked;
            clicked = false;
        }

        internal static void Clear()
        {
            held.Clear();
            clicked = clickedThisFrame = false;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, because no clip ever ends here. In Unity it
        /// turns false when the clip finishes.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Animator : Component
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        /// <summary>
        /// A parameter that was never set reads false. Unity also gives false for a missing
        /// parameter, but logs a warning.
        /// </summary>
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var value) ? (float)value : 0;

        internal override Component Clone(GameObject owner)
        {
            var copy = (Animator)base.Clone(owner);
            copy.parameters = new Dictionary<string, object>(parameters);
            return copy;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Canvas : Component
    {
    }

    public class Camera : Component
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.CompareTag("MainCamera"));

        // Screen units are world units, measured from the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Only raises quitting and returns, whereas Unity's Quit also closes the running player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // No scene files exist, so loading only records which build index is active.
    public static class SceneManager
    {
        static Scene active;
        public static void LoadScene(int sceneBuildIndex) => active.buildIndex = sceneBuildIndex;
        public static Scene GetActiveScene() => active;
    }
}
