// Stand-in for UnityEngine's 2D joints (Joint2D, AnchoredJoint2D, HingeJoint2D, SpringJoint2D,
// FixedJoint2D, FrictionJoint2D, DistanceJoint2D) and JointMotor2D/JointAngleLimits2D: no simulation;
// every joint keeps the state it is given (the reaction force too, which a host or test sets).

namespace UnityEngine
{
    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    public struct JointAngleLimits2D
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    [RequireComponent(typeof(Rigidbody2D))]
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        /// <summary>Not computed (no simulation): what the host or a test sets.</summary>
        public Vector2 reactionForce { get; set; }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 connectedAnchor { get; set; }
    }

    public sealed class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor { get; set; }
        public JointMotor2D motor { get; set; }
        public JointAngleLimits2D limits { get; set; }
    }

    public sealed class SpringJoint2D : AnchoredJoint2D
    {
        public float distance { get; set; }
    }

    public sealed class DistanceJoint2D : AnchoredJoint2D { }
    public sealed class FixedJoint2D : AnchoredJoint2D { }
    public sealed class FrictionJoint2D : AnchoredJoint2D { }
}
