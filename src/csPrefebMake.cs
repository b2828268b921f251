/*
 * Spawns MakePrefeb as a child at this object's position. While DeadTime is positive, each copy is
 * destroyed after DeadTime and a new copy is made once it is gone.
 */
using UnityEngine;

public class csPrefebMake : MonoBehaviour
{

    public Transform MakePrefeb;
    Transform _MakePrefeb;

    public float DeadTime;
    void Start()
    {
        _MakePrefeb = Instantiate(MakePrefeb, transform.position, Quaternion.identity);
        _MakePrefeb.transform.parent = transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (DeadTime > 0)
        {
            if (_MakePrefeb)
            {
                // This is called every frame while the copy exists, and the earliest scheduled
                // call, DeadTime after the spawn, destroys it.
                Destroy(_MakePrefeb.gameObject, DeadTime);
            }
            else if (!_MakePrefeb)
            {
                _MakePrefeb = Instantiate(MakePrefeb, transform.position, Quaternion.identity);
                _MakePrefeb.transform.parent = transform;
            }
        }
    }
}
