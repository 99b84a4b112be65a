/*
 * Eases the gate each frame toward an open or closed local rotation, chosen by its flags; with
 * doorAnimation false it stays still.
 */
using UnityEngine;

public class BackGateMotion : MonoBehaviour {

    public bool doorAnimation;
    public bool doorOpenOnStart;
    public bool doorAnimationOnTrigger;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (!doorAnimation)
            return;

        if (doorOpenOnStart)
        {
            open_gate();
        }
        else
        {
            if (doorAnimationOnTrigger)
                close_gate();
        }
	}

    public void open_gate()
    {
        // Lerp by deltaTime times 0.8 closes a fraction of the remaining angle each frame, so
        // motion slows near the target.
        transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(-130, 0, 0), Time.deltaTime* 0.8f);
    }
    public void close_gate()
    {
        transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 0.8f);
    }
}
