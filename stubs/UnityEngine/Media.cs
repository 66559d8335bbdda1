// Stand-in for Unity's engine (UnityEngine): textures, sprites, renderers, Animation, Animator, WWW. Not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    /// <summary>Blank placeholder: no pixels are kept.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        /// <summary>
        /// Pivot and pixelsPerUnit are ignored, and the name comes from the texture; Unity's
        /// Sprite.Create uses them to place and scale the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name };
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public sealed class AnimationClip : Object
    {
        public float length = Animation.DefaultLength;
    }

    [Serializable]
    public sealed class AnimationState
    {
        public string name;
        public float length = Animation.DefaultLength;
        public float speed = 1f;
        public float time;
        internal bool playing;
    }

    /// <summary>
    /// Named clips with a length (AddClip, or DefaultLength when a name is first used). Play moves a
    /// clip's time by speed each frame and stops it at 0 or at its length.
    /// </summary>
    public sealed class Animation : Behaviour
    {
        public const float DefaultLength = 0.5f;
        public List<AnimationState> states = new List<AnimationState>();

        /// <summary>
        /// An unknown name adds a new state here with DefaultLength, where Unity's indexer returns
        /// null for a clip that was never added.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = states.FirstOrDefault(x => x.name == name);
                if (s == null)
                {
                    s = new AnimationState { name = name };
                    states.Add(s);
                }
                return s;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            this[newName].length = clip.length;
        }

        public bool isPlaying { get { return states.Any(s => s.playing); } }

        public bool IsPlaying(string name)
        {
            return this[name].playing;
        }

        public bool Play()
        {
            return states.Count > 0 && Play(states[0].name);
        }

        /// <summary>
        /// Always true here, even for a name never added, which this creates; Unity's Play returns
        /// false when there is no such clip.
        /// </summary>
        public bool Play(string name)
        {
            foreach (AnimationState s in states)
            {
                s.playing = false;
            }
            this[name].playing = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.playing = false;
                s.time = 0;
            }
        }

        public void Stop(string name)
        {
            this[name].playing = false;
            this[name].time = 0;
        }

        internal void Advance(float dt)
        {
            foreach (AnimationState s in states.Where(x => x.playing))
            {
                s.time += s.speed * dt;
                if (s.time >= s.length || (s.time <= 0 && s.speed < 0))
                {
                    s.time = Mathf.Clamp(s.time, 0, s.length);
                    s.playing = false;
                }
            }
        }
    }

    public class Animator : Behaviour
    {
    }

    /// <summary>No network: done at once, a blank 256x256 texture, empty text, no error.</summary>
    public sealed class WWW : IDisposable
    {
        public readonly string url;

        public WWW(string url)
        {
            this.url = url;
        }

        public bool isDone { get { return true; } }
        public string text { get { return ""; } }
        public string error { get { return null; } }
        public Texture2D texture { get { return new Texture2D(256, 256) { name = url ?? "" }; } }

        public void Dispose()
        {
        }
    }
}
