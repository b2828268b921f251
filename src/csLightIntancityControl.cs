/*
 * After Delay seconds, lowers _light's intensity by Down per second and clamps it at zero. For
 * example, intensity 2 with Down 1 reaches 0 two seconds later.
 */
using UnityEngine;

public class csLightIntancityControl : MonoBehaviour
{
    public Light _light;
    float _time;
    public float Delay = 0.5f;
    public float Down = 1;
    void Update()
    {
        _time += Time.deltaTime;
        if (_time > Delay)
        {
            if (_light.intensity > 0)
            {
                _light.intensity -= (Time.deltaTime*Down);
            }

            if (_light.intensity <= 0)
            {
                _light.intensity = 0;
            }
        }
    }
}
