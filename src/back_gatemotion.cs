/*
 * Every frame, eases the local rotation part of the remaining way toward 140 degrees about X,
 * scaled by frame time.
 */
using UnityEngine;

public class back_gatemotion : MonoBehaviour
{
    public float xRotation = 5f;

    void Update()
    {
        transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(140,0,0), Time.deltaTime * 0.5f);
    }
}
