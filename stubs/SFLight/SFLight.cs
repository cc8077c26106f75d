// Stand-in for the soft-shadows package's SFLight: a 2D light that keeps the state it is given (nothing
// is lit).
using UnityEngine;

public class SFLight : MonoBehaviour
{
    public Color color;
    public float intensity;
    public Texture2D cookieTexture;
}
