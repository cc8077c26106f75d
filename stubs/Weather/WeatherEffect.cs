// Stand-in for the rain and lightning effect on the Weather object: keeps what its three messages set
// (nothing is drawn or heard).
using UnityEngine;

public class WeatherEffect : MonoBehaviour
{
    public bool rain;
    public bool lightning;
    public float intensity;

    void RainToggleChanged(bool isOn) { rain = isOn; }
    void LightningToggleChanged(bool isOn) { lightning = isOn; }
    void IntensitySliderChanged(float value) { intensity = value; }
}
