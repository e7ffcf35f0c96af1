// Stand-in for Unity's Animation and Animator, plain: there are no clips or controllers here, so
// nothing plays (Animation.Play finds no clip: false; isPlaying false); Animator keeps the last state.
namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }

        /// <summary>No clip of that name exists here: false, as Unity answers then.</summary>
        public bool Play(string animation) { return false; }
    }

    public sealed class Animator : Behaviour
    {
        internal string m_state;   // the last state asked for

        public void Play(string stateName) { m_state = stateName; }
    }
}
