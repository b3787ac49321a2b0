// Stand-in for the Unity engine (UnityEngine.Playables), not the engine: no timeline runs; the director counts its plays.
namespace UnityEngine.Playables
{
    /// <summary>
    /// Whether a director is playing.
    /// </summary>
    public enum PlayState
    {
        Paused,
        Playing
    }

    /// <summary>
    /// Plays a timeline; here Play only records the call and the state.
    /// </summary>
    public class PlayableDirector : Behaviour
    {
        /// <summary>Stand-in readback: how many times Play was called.</summary>
        public int playCount { get; private set; }

        public PlayState state { get; private set; } = PlayState.Paused;

        public void Play()
        {
            playCount++;
            state = PlayState.Playing;
        }
    }
}
