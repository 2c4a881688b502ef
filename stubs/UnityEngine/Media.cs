// Stand-in for the Unity engine's (4.x) renderer, animation and sound components. Nothing is drawn
// or heard: clips are blank placeholders with a name, and an animation clip has a length.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private bool visible = true;

        /// <summary>
        /// Set by the host for the camera; a change sends OnBecameVisible or OnBecameInvisible.
        /// </summary>
        public bool isVisible
        {
            get { return visible; }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    gameObject.SendMessage(value ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public class AnimationClip : Object
    {
        public float length;

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        private AnimationState[] states = new AnimationState[0];
        private string playing;
        public WrapMode wrapMode;

        public void AddClip(AnimationClip clip, string newName)
        {
            var list = new List<AnimationState>(states);
            list.Add(new AnimationState { clip = clip, name = newName });
            states = list.ToArray();
        }

        public AnimationClip GetClip(string name)
        {
            foreach (AnimationState s in states)
            {
                if (s.name == name)
                {
                    return s.clip;
                }
            }
            return null;
        }

        public bool Play(string animation)
        {
            if (GetClip(animation) == null)
            {
                Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            playing = animation;
            return true;
        }

        /// <summary>
        /// Stays true until Stop or another Play, because no time passes in this stub; in Unity a
        /// clip that does not loop stops playing once its length has run.
        /// </summary>
        public bool IsPlaying(string name)
        {
            return playing == name;
        }

        public void Stop()
        {
            playing = null;
        }

        public IEnumerator GetEnumerator()
        {
            return states.GetEnumerator();
        }
    }

    public class Animator : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        /// <summary>
        /// Play, Stop and PlayOneShot do nothing in this stub, where Unity starts or stops the
        /// sound.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
