// Stand-in for Lean.LeanFinger (Lean Touch package): one finger that LeanTouch follows from press to release.
using UnityEngine;

namespace Lean
{
    public class LeanFinger
    {
        // 0 for the first finger down (the mouse or first touch), 1, 2... for further touches.
        public int Index;
        internal Vector2 StartScreenPosition;
        internal Vector2 ScreenPosition;
        internal float Age;            // unscaled seconds since the press
        internal float FarthestMove;   // largest distance from the start position so far, in pixels

        // Whether the finger is over the GUI: the host's setting LeanTouch.OverGui.
        public bool IsOverGui { get { return LeanTouch.OverGui; } }

        // The movement from press to release, in pixels.
        public Vector2 SwipeDelta { get { return ScreenPosition - StartScreenPosition; } }
    }
}
