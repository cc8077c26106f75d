// Stand-in for Anima2D's SpriteMeshAnimation: keeps the frame it is given (nothing is drawn).
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshAnimation : MonoBehaviour
    {
        public int frame;
    }
}
