// Stand-in for UnityEngine.UI.ScrollRect: no dragging or scrolling is simulated; it keeps the velocity
// and inertia it is given.
namespace UnityEngine.UI
{
    public class ScrollRect : Behaviour
    {
        public Vector2 velocity { get; set; }
        public bool inertia { get; set; } = true;
    }
}
