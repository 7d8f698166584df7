/*
 * Component whose Start and Update hooks run no code at all.
 */
using UnityEngine;

public class CameraSway : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
