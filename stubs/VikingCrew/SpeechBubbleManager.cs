// Stand-in for the VikingCrew speech bubble asset (not the asset): shows text bubbles above speakers as console lines.
using System;
using System.Collections;
using UnityEngine;

namespace VikingCrew.Tools.UI
{
    /// <summary>
    /// The scene's speech bubble manager. Each bubble is a child object holding a <see cref="SpeechBubble"/>
    /// that follows its speaker and is destroyed after a time to live; as it appears it prints
    /// "speaker (TYPE): text". While the manager's object is inactive no bubble is shown.
    /// </summary>
    public class SpeechBubbleManager : MonoBehaviour
    {
        /// <summary>
        /// The look of a bubble.
        /// </summary>
        public enum SpeechbubbleType
        {
            NORMAL,
            SERIOUS,
            THINKING
        }

        private static SpeechBubbleManager instance;

        [SerializeField] private float timeToLive = 4f;
        [SerializeField] private Vector3 offset = new Vector3(0f, 1.5f, 0f);
        [SerializeField] private AudioSource audioSource;
        [SerializeField] private AudioClip blip;

        /// <summary>
        /// The manager in the scene, made on first use if there is none.
        /// </summary>
        public static SpeechBubbleManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<SpeechBubbleManager>();
                }
                if (instance == null)
                {
                    instance = new GameObject("SpeechBubbleManager").AddComponent<SpeechBubbleManager>();
                }
                return instance;
            }
        }

        void Awake()
        {
            instance = this;
        }

        public void AddSpeechBubble(Transform objectToFollow, string text, SpeechbubbleType type = SpeechbubbleType.NORMAL)
        {
            if (Show(objectToFollow, text, type) && audioSource && blip)
            {
                audioSource.PlayOneShot(blip);
            }
        }

        public void AddSpeechBubbleNoBlip(Transform objectToFollow, string text)
        {
            Show(objectToFollow, text, SpeechbubbleType.NORMAL);
        }

        public void AddDelayedSpeechBubble(float delay, Transform objectToFollow, string text, SpeechbubbleType type = SpeechbubbleType.NORMAL)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            StartCoroutine(ShowAfter(delay, objectToFollow, text, type));
        }

        private IEnumerator ShowAfter(float delay, Transform objectToFollow, string text, SpeechbubbleType type)
        {
            yield return new WaitForSeconds(delay);
            if (objectToFollow != null)
            {
                AddSpeechBubble(objectToFollow, text, type);
            }
        }

        private bool Show(Transform objectToFollow, string text, SpeechbubbleType type)
        {
            if (!gameObject.activeInHierarchy)
            {
                return false;
            }
            GameObject bubbleObject = new GameObject("SpeechBubble");
            bubbleObject.transform.SetParent(transform);
            SpeechBubble bubble = bubbleObject.AddComponent<SpeechBubble>();
            bubble.Init(objectToFollow, text, type, offset);
            Destroy(bubbleObject, timeToLive);
            Console.WriteLine(objectToFollow.gameObject.name + " (" + type + "): " + text);
            return true;
        }
    }
}
