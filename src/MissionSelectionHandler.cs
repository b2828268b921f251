using UnityEngine;

/// <summary>
/// Has empty Unity callbacks and holds no state.
/// </summary>
public class MissionSelectionHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
