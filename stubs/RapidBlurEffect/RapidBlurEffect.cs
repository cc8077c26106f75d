// Stand-in for the RapidBlurEffect camera image effect: nothing is drawn; only enabled is switched.
using UnityEngine;

public class RapidBlurEffect : MonoBehaviour { }
