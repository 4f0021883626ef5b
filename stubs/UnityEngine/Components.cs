// A stand-in for the Unity engine: lights, cameras, audio, physics, navigation, video and UI.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float range = 10f;
        public float intensity = 1f;
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    // Plays from Play() until Stop(), or until its clip's length, scaled by pitch, has passed when it does not loop
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float pitch = 1f;
        bool playing;
        float played, oneShotUntil;

        public bool isPlaying => playing || Time.realtime < oneShotUntil;

        public void Play()
        {
            playing = clip != null;
            played = 0f;
        }

        public void Stop() => playing = false;

        public void PlayOneShot(AudioClip clip) => oneShotUntil = Time.realtime + clip.length;

        // It stops with its object
        internal override void Refresh() => playing &= gameObject.activeInHierarchy;

        internal override void Tick()
        {
            played += Time.unscaledDeltaTime;
            if (playing && !loop && played * Mathf.Abs(pitch) >= clip.length)
            {
                playing = false;
            }
        }
    }

    // A trigger sends OnTriggerEnter and OnTriggerExit to its object's scripts when another collider's position enters or leaves its box
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;
        readonly List<Collider> inside = new List<Collider>();

        bool Contains(Vector3 point)
        {
            var d = point - transform.position;
            return Mathf.Abs(d.x) <= size.x / 2f && Mathf.Abs(d.y) <= size.y / 2f && Mathf.Abs(d.z) <= size.z / 2f;
        }

        /// <summary>
        /// A trigger needs no Rigidbody on either side here and tests only the other collider's
        /// position point against its box, whereas Unity needs a Rigidbody on at least one of the
        /// two and tests their shapes for overlap.
        /// </summary>
        internal override void Tick()
        {
            if (!isTrigger)
            {
                return;
            }
            foreach (var other in Engine.Components().OfType<Collider>())
            {
                bool isInside = other != this && other.gameObject.activeInHierarchy && Contains(other.transform.position);
                if (isInside == inside.Contains(other))
                {
                    continue;
                }
                if (isInside)
                {
                    inside.Add(other);
                }
                else
                {
                    inside.Remove(other);
                }
                foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>())
                {
                    behaviour.Send(isInside ? "OnTriggerEnter" : "OnTriggerExit", other);
                }
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;

        /// <summary>
        /// The body moves only by its velocity, with no gravity, drag or collision, whereas Unity's
        /// Rigidbody falls under gravity by default.
        /// </summary>
        internal override void Tick() => transform.position += linearVelocity * Time.deltaTime;
    }

    // Moves where it is told, with the ground at y = 0
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            var position = transform.position + motion;
            isGrounded = position.y <= 0f;
            if (isGrounded)
            {
                position.y = 0f;
            }
            transform.position = position;
        }
    }
}

namespace UnityEngine.AI
{
    // Walks straight to its destination at its speed until ResetPath
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            // This is always true here, even for an unreachable target, whereas Unity returns
            // false when the request fails, for example when the agent is not on a NavMesh.
            destination = target;
            return true;
        }

        public void ResetPath() => destination = null;

        internal override void Tick()
        {
            if (destination is Vector3 target)
            {
                float distance = Vector3.Distance(transform.position, target), step = speed * Time.deltaTime;
                transform.position = distance <= step ? target : transform.position + (target - transform.position) * (step / distance);
            }
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; set; }
    }

    // Raises loopPointReached once its clip's length has played
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;
        public VideoClip clip;
        public bool isPlaying { get; private set; }
        double time;

        public void Play() => isPlaying = clip != null;

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal override void Tick()
        {
            if (isPlaying && (time += Time.deltaTime) >= clip.length)
            {
                Stop();
                loopPointReached?.Invoke(this);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
