// Stand-in for the VikingCrew speech bubble asset (not the asset): says one of its phrases at random as a bubble.
using UnityEngine;
using VikingCrew.Tools.UI;

namespace VikingCrew.Tools
{
    /// <summary>
    /// Shows one of its phrases, picked at random, in a speech bubble above its object.
    /// </summary>
    public class SayRandomPhrase : MonoBehaviour
    {
        [SerializeField] private string[] phrases = new string[0];
        [SerializeField] private bool hoverable;

        public bool isHoverable()
        {
            return hoverable;
        }

        public void PlayRandom()
        {
            if (phrases.Length == 0)
            {
                return;
            }
            string phrase = phrases[Random.Range(0, phrases.Length)];
            SpeechBubbleManager.Instance.AddSpeechBubble(transform, phrase);
        }
    }
}
