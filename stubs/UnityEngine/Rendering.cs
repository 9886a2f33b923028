// Stand-in for UnityEngine (the Unity engine is the host and is not here): renderers, art assets, Camera, Animator, ParticleSystem, audio - plain records of what is set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 100;
        public virtual int height { get; set; } = 100;
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0f, 0f, 100f, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindAll(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public bool IsName(string name) { return m_Name == name; }
    }

    // Records the state played and the parameters set.
    public class Animator : Behaviour
    {
        public float speed = 1f;
        string m_State = "";
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        /// <summary>
        /// The state switches at once and layer and normalizedTime are ignored, while in Unity Play
        /// takes effect at the next animator update.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { m_State = stateName; }
        public void Update(float deltaTime) { }
        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = m_State }; }
    }

    public class ParticleSystem : Component
    {
        public bool loop = true;
        public float startLifetime = 5f;
        [SerializeField] float m_Duration = 5f;
        /// <summary>
        /// This does nothing, so no particles are emitted, unlike Unity.
        /// </summary>
        public void Play() { }
        public MainModule main { get { return new MainModule(this); } }

        // A handle: its setters change the system.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem ps) { m_System = ps; }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        /// <summary>
        /// Play, Stop and PlayOneShot do nothing here, so no sound plays as it would in Unity.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
