/*
 * Spins the object half a degree around its z axis on every frame.
 */
using UnityEngine;

public class ConstantRotate : MonoBehaviour
{
    private void Update()
    {
        transform.Rotate(Vector3.forward * 0.5f);
    }
}
