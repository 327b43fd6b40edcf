/*
 * Turns the object once by a random angle about its own up axis when it is enabled, then disables
 * this component; this also runs in edit mode.
 */
using UnityEngine;
[ExecuteInEditMode]
public class rRotate_V2_Trees : MonoBehaviour
{

    void _Transform()
    {
        gameObject.transform.Rotate(Vector3.up, Random.Range(0f, 360f));
        enabled = false;
    }

    void Start()
    {
        _Transform();
    }

    void Update()
    {
        
    }

    void OnEnable()
    {
        _Transform();
    }
}
