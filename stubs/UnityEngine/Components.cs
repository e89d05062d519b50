// Stand-in for the Unity engine's built-in components that the scripts use: sprites and textures,
// SpriteRenderer, Canvas, sound (AudioSource, AudioClip) and 2D physics (Rigidbody2D, the
// colliders, Collision2D). A frame is 1/60 s of game time.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; internal set; }

        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>A sprite's bounds are its pixel size at 100 pixels a unit.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Bounds bounds { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite
            {
                name = texture.name,
                texture = texture,
                bounds = new Bounds(Vector3.zero, new Vector3(rect.width / 100, rect.height / 100, 0))
            };
        }
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Canvas : Behaviour
    {
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>A clip keeps the source playing for the clip's length of game time.</summary>
    public class AudioSource : Behaviour
    {
        private float playingUntil = -1;

        public float spatialBlend { get; set; }

        public bool playOnAwake { get; set; } = true;

        public float volume { get; set; } = 1;

        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return Time.time < playingUntil; }
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip)
            {
                playingUntil = Math.Max(playingUntil, Time.time + clip.length);
            }
        }

        public void Stop()
        {
            playingUntil = -1;
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class Collision2D
    {
    }

    /// <summary>
    /// A force or torque acts for one physics step of 0.02 s and wakes the body. Awake, the body
    /// falls under gravity and turns; when it comes back down to the height it was thrown from (the
    /// table) it stops there keeping its angle, sends OnCollisionEnter2D and sleeps.
    /// </summary>
    public class Rigidbody2D : Component
    {
        private const float PhysicsStep = 0.02f;
        private const float Gravity = 9.81f;
        private bool sleeping = true;
        private float restHeight;

        public float mass { get; set; } = 1;

        public float inertia { get; set; } = 1;

        public float gravityScale { get; set; } = 1;

        public Vector2 velocity { get; set; }

        /// <summary>Radians a second.</summary>
        public float angularVelocity { get; set; }

        public void AddForce(Vector2 force)
        {
            WakeUp();
            velocity = velocity + force * (PhysicsStep / mass);
        }

        public void AddTorque(float torque)
        {
            WakeUp();
            angularVelocity += torque * PhysicsStep / inertia;
        }

        public bool IsSleeping()
        {
            return sleeping;
        }

        private void WakeUp()
        {
            if (sleeping)
            {
                sleeping = false;
                restHeight = transform.position.y;
            }
        }

        internal void Step(float dt)
        {
            if (sleeping)
            {
                return;
            }
            velocity = new Vector2(velocity.x, velocity.y - Gravity * gravityScale * dt);
            transform.position = transform.position + (Vector3)(velocity * dt);
            transform.Rotate(Vector3.forward, angularVelocity * dt / Mathf.Deg2Rad);
            if (velocity.y < 0 && transform.position.y <= restHeight)
            {
                Vector3 landed = transform.position;
                transform.position = new Vector3(landed.x, restHeight, landed.z);
                velocity = new Vector2(0, 0);
                angularVelocity = 0;
                sleeping = true;
                Engine.Send(gameObject, "OnCollisionEnter2D", new Collision2D());
            }
        }
    }
}
