// Stand-in for Anima2D's Bone2D: a bone of a rig; the scripts only find bones and move their transforms.
using UnityEngine;

namespace Anima2D
{
    public class Bone2D : MonoBehaviour { }
}
