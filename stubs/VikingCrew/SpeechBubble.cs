// Stand-in for the VikingCrew speech bubble asset (not the asset): one bubble, its text, type and speaker.
using UnityEngine;

namespace VikingCrew.Tools.UI
{
    /// <summary>
    /// A bubble shown by <see cref="SpeechBubbleManager"/>: keeps itself above its speaker each frame.
    /// </summary>
    public class SpeechBubble : MonoBehaviour
    {
        private Vector3 offset;

        public string text { get; private set; }
        public SpeechBubbleManager.SpeechbubbleType type { get; private set; }
        public Transform speaker { get; private set; }

        internal void Init(Transform speaker, string text, SpeechBubbleManager.SpeechbubbleType type, Vector3 offset)
        {
            this.speaker = speaker;
            this.text = text;
            this.type = type;
            this.offset = offset;
            transform.position = speaker.position + offset;
        }

        void Update()
        {
            if (speaker == null)
            {
                Destroy(gameObject);
                return;
            }
            transform.position = speaker.position + offset;
        }
    }
}
