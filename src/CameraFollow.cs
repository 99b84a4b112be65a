using UnityEngine;
///<summary>
/// This class is used for Camera follow, Camera setting.
/// </summary>
public class CameraFollow : MonoBehaviour 
 {
	public Transform target;
	Vector3 offset;
	public float smoothing = 5f;

	void Start () 
    {
        //To store past transform 
		offset = transform.position - target.position;
	}

	void FixedUpdate () 
    {
        //This code is related to camera moving from current position to next target position.
        Vector3 targetCamPos = target.position + offset;
        // Lerp by smoothing times deltaTime closes a fraction of the gap each step: 5 x 0.02
        // closes 10 percent.
        transform.position = Vector3.Lerp (transform.position, targetCamPos, smoothing * Time.deltaTime);
    }
}
