// Stand-in for UnityEngine.Rigidbody2D and ConstantForce2D: no simulation; the body keeps the state it is
// given, records the forces and torques applied to it, and MovePosition/MoveRotation move its transform at
// the next physics step, the last call winning.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Nothing is simulated. Velocity, gravity, forces and constraints never move the body; only
    /// ApplyMoves does, and position reads and writes the transform with z kept.
    /// </summary>
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7
    }

    public sealed class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public float angularDrag { get; set; } = 0.05f;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public Vector2 centerOfMass { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set
            {
                constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation
                                    : constraints & ~RigidbodyConstraints2D.FreezeRotation;
            }
        }
        public RigidbodyInterpolation2D interpolation { get; set; }
        public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
        public bool useFullKinematicContacts { get; set; }

        /// <summary>The sum of the forces given to AddForceAtPosition.</summary>
        public Vector2 addedForce;
        /// <summary>The sum of the torques given to AddTorque.</summary>
        public float addedTorque;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        Vector2? movePosition;
        float? moveRotation;

        public void MovePosition(Vector2 position) { movePosition = position; PlayerLoop.moved.Add(this); }
        public void MoveRotation(float angle) { moveRotation = angle; PlayerLoop.moved.Add(this); }
        // the physics step: the moves asked for since the last one
        internal void ApplyMoves()
        {
            if (destroyed) return;
            if (movePosition.HasValue) position = movePosition.Value;
            if (moveRotation.HasValue)
            {
                Vector3 e = transform.eulerAngles;
                transform.eulerAngles = new Vector3(e.x, e.y, moveRotation.Value);
            }
            movePosition = null; moveRotation = null;
        }
        /// <summary>
        /// The position is ignored and the velocity is left unchanged. In Unity an off-centre force
        /// also adds torque and changes the velocity at the next step.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            addedForce += force;
        }
        public void AddTorque(float torque) { addedTorque += torque; }
    }

    [RequireComponent(typeof(Rigidbody2D))]
    public class ConstantForce2D : Behaviour
    {
        public Vector2 force { get; set; }
        public Vector2 relativeForce { get; set; }
    }
}
