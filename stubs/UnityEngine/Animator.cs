// Stand-in for UnityEngine.Animator: nothing animates; Play records the state asked for.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Stand-in record: the state name of the last Play call.
        public string lastPlayed { get; private set; }

        public void Play(string stateName) { lastPlayed = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { lastPlayed = stateName; }
    }
}
