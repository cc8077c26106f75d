// Stand-in for Lean.LeanTouch (Lean Touch package): a component the scene carries (the host adds it);
// each frame its Update reads the stand-in's Input and raises the static finger events.
// Fingers down = 1 while mouse button 0 is held, or Input.touchCount when larger; all at Input.mousePosition.
// Release: OnFingerUp, then OnFingerTap when the press lasted at most TapTime (unscaled) and never moved
// SwipeDistance pixels from its start, or OnFingerSwipe when it lasted at most TapTime and ended at least
// SwipeDistance pixels away.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
    public class LeanTouch : MonoBehaviour
    {
        public static event Action<LeanFinger> OnFingerDown;
        public static event Action<LeanFinger> OnFingerDrag;
        public static event Action<LeanFinger> OnFingerUp;
        public static event Action<LeanFinger> OnFingerTap;
        public static event Action<LeanFinger> OnFingerSwipe;

        // The fingers down now, by Index (a finger being released is still here during its release events).
        public static List<LeanFinger> Fingers = new List<LeanFinger>();

        /// <summary>Host setting: whether fingers are over the GUI (LeanFinger.IsOverGui). Default false.</summary>
        public static bool OverGui;

        const float TapTime = 0.5f;
        const float SwipeDistance = 50f;

        void Update()
        {
            int down = Math.Max(Input.GetMouseButton(0) ? 1 : 0, Input.touchCount);
            var position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            float dt = Time.unscaledDeltaTime;

            foreach (LeanFinger f in Fingers.ToArray())
            {
                f.Age += dt;
                bool moved = f.ScreenPosition != position;
                f.ScreenPosition = position;
                f.FarthestMove = Math.Max(f.FarthestMove, (position - f.StartScreenPosition).magnitude);
                if (moved && f.Index < down) OnFingerDrag?.Invoke(f);
            }

            // A released finger stays in Fingers while its release events run (the editor's tap handlers
            // count it), and leaves after them.
            for (int i = Fingers.Count - 1; i >= down; i--)
            {
                if (i >= Fingers.Count) continue;
                LeanFinger f = Fingers[i];
                OnFingerUp?.Invoke(f);
                if (f.Age <= TapTime && f.FarthestMove < SwipeDistance) OnFingerTap?.Invoke(f);
                else if (f.Age <= TapTime && f.SwipeDelta.magnitude >= SwipeDistance) OnFingerSwipe?.Invoke(f);
                Fingers.Remove(f);
            }

            while (Fingers.Count < down)
            {
                var f = new LeanFinger { Index = Fingers.Count, StartScreenPosition = position, ScreenPosition = position };
                Fingers.Add(f);
                OnFingerDown?.Invoke(f);
            }
        }

        // The fingers this component followed are gone with it.
        void OnDisable() { Fingers.Clear(); }
    }
}
