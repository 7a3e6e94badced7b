// A stand-in for Unity: UI, animation, sound, video and pointer events, kept as plain state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AnimationClip : Object {
        public float length;
    }

    public class Animation : Component {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string firstClip;
        float end;
        public string playedClip { get; private set; }
        public bool isPlaying => playedClip != null && Time.time < end;

        public void AddClip(AnimationClip clip, string clipName) {
            clips[clipName] = clip;
            firstClip ??= clipName;
        }

        public AnimationClip GetClip(string clipName) => clips.GetValueOrDefault(clipName);
        public void Play() => Play(firstClip);
        /// <summary>
        /// This stub starts the named clip at once with no blending, unlike Unity, whose CrossFade
        /// fades in the new clip over time.
        /// </summary>
        public void CrossFade(string clipName) => Play(clipName);
        public void Stop() => playedClip = null;

        public void Play(string clipName) {
            // A clip name that was never added throws KeyNotFoundException here, unlike Unity,
            // which returns false.
            end = Time.time + clips[clipName].length;
            playedClip = clipName;
        }
    }

    public class AudioSource : Component {
        public float volume = 1;
        public List<string> played = new List<string>();
        /// <summary>
        /// No sound plays in this stub, unlike Unity; only the clip's name is recorded, and volume
        /// is ignored.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => played.Add(clip.name);
    }

    public class TouchScreenKeyboard {
        public bool active;
    }
}

namespace UnityEngine.Events {
    public class UnityEventBase {
        protected List<Delegate> listeners = new List<Delegate>();

        // A copy whose listeners on parts of a prefab call the instance's parts.
        internal UnityEventBase Copy(Dictionary<Object, Object> map) {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = listeners.Select(d => d.Target is Object t && map.TryGetValue(t, out Object part)
                ? Delegate.CreateDelegate(d.GetType(), part, d.Method) : d).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase {
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T> : UnityEventBase {
        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T arg) { foreach (Action<T> call in listeners.ToArray()) call(arg); }
    }
}

namespace UnityEngine.UI {
    using UnityEngine.Events;

    public class Image : Component {
        public Sprite sprite;
    }

    public class Text : Component {
        public string text = "";
    }

    public class Button : Component {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Component {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        public TouchScreenKeyboard touchScreenKeyboard { get; private set; }
        public void Select() => touchScreenKeyboard = new TouchScreenKeyboard { active = true };
    }
}

namespace UnityEngine.Video {
    public class VideoPlayer : Component {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData { }

    public interface IPointerDownHandler {
        void OnPointerDown(PointerEventData eventData);
    }
}
