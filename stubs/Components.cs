// Stands in for the Unity engine's camera, canvas, animation and audio, the UI's CanvasScaler and
// Button, the audio mixer and TextMesh Pro's text: the members src/ calls, doing their work plainly.
// Nothing is drawn or heard: a sound that starts is written to Engine.sounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// rect is pixelRect over the screen size.
    /// </summary>
    public class Camera : Behaviour
    {
        public Rect pixelRect { get; set; } = new Rect(0, 0, Screen.width, Screen.height);
        public Rect rect => new Rect(pixelRect.x / Screen.width, pixelRect.y / Screen.height, pixelRect.width / Screen.width, pixelRect.height / Screen.height);
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1;
        public float referencePixelsPerUnit { get; set; } = 100;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>
    /// A trigger plays the clip set for it in clips; as the clip plays, each of its events is sent
    /// by method name to the scripts on this object.
    /// </summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        private AnimationClip playing;
        private float playTime;
        private int nextEvent;

        public void SetTrigger(string name)
        {
            if (clips.TryGetValue(name, out AnimationClip clip))
            {
                playing = clip;
                playTime = 0;
                nextEvent = 0;
            }
        }

        private void Update()
        {
            if (playing == null)
            {
                return;
            }
            while (nextEvent < playing.events.Length && playing.events[nextEvent].time <= playTime)
            {
                string functionName = playing.events[nextEvent++].functionName;
                foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    Engine.Call(script, functionName);
                }
            }
            if (playTime >= playing.length)
            {
                playing = null;
            }
            playTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// A blank placeholder: a name and a length, no samples.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Engine.sounds.Add(clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// Keeps the values of its exposed parameters; a name it doesn't expose is refused.
    /// </summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public AudioMixer(params string[] exposedParameters)
        {
            foreach (string parameter in exposedParameters)
            {
                exposed[parameter] = 0;
            }
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
            {
                return false;
            }
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return exposed.TryGetValue(name, out value);
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
    }

    /// <summary>
    /// Scales its canvas as HandleScaleWithScreenSize works it out, on enable and every frame.
    /// </summary>
    public class CanvasScaler : MonoBehaviour
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            Expand,
            Shrink
        }

        [SerializeField] protected ScreenMatchMode m_ScreenMatchMode;
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] protected float m_MatchWidthOrHeight;
        [SerializeField] protected float m_ReferencePixelsPerUnit = 100;
        private Canvas m_Canvas;

        protected virtual void OnEnable()
        {
            m_Canvas = GetComponent<Canvas>();
            Update();
        }

        protected virtual void Update()
        {
            HandleScaleWithScreenSize();
        }

        // The scaling itself is the subclass's; this plain scaler leaves the canvas as it is.
        protected virtual void HandleScaleWithScreenSize()
        {
        }

        protected void SetScaleFactor(float scaleFactor)
        {
            m_Canvas.scaleFactor = scaleFactor;
        }

        protected void SetReferencePixelsPerUnit(float referencePixelsPerUnit)
        {
            m_Canvas.referencePixelsPerUnit = referencePixelsPerUnit;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text { get; set; } = string.Empty;

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }
}
