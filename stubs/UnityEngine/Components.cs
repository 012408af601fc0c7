/*
 * Stand-in for the Unity engine: the built-in components that the game uses (Animator, AudioSource,
 * Rigidbody2D, the 2D colliders, UI.Text), Collision2D and the SceneManagement module.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Keeps its parameters; there is no animation.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public override string ToString() => string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value));
    }

    /// <summary>No sound device: Play notes that it played.</summary>
    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>Mass 1; each fixed step gravity (9.81 times gravityScale) pulls it down and it moves by its velocity.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            var change = mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
            velocity = new Vector2(velocity.x + change.x, velocity.y + change.y);
        }

        internal void Step(float dt)
        {
            velocity.y -= 9.81f * gravityScale * dt;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
    }

    namespace UI
    {
        public class Text : Behaviour
        {
            public string text = "";
        }
    }

    namespace SceneManagement
    {
        public struct Scene
        {
            public int buildIndex => Host.activeScene;
        }

        public static class SceneManager
        {
            /// <summary>Takes effect at the end of the frame.</summary>
            public static void LoadScene(int sceneBuildIndex) => Host.sceneToLoad = sceneBuildIndex;
            public static Scene GetActiveScene() => new Scene();
        }
    }
}
