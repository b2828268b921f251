using UnityEngine;

/// <summary>
/// Holds no behaviour.
/// </summary>
public class csAnimationPlay : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {

    }
}
