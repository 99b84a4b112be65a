/*
 * Logs the name of every collider entering this trigger, plus enter and exit messages only when
 * the collider's game object is tagged animalPark.
 */
using UnityEngine;

public class Trigger : MonoBehaviour
{
    public void OnTriggerEnter(Collider animalPark)
    {
        Debug.Log(animalPark.gameObject.name);

        if (animalPark.gameObject.tag == "animalPark")
        {

            Debug.Log("trigger enter");

        }
    }
    public void OnTriggerExit(Collider animalPark)
    {
        if (animalPark.gameObject.tag == "animalPark")
        {
            Debug.Log("ANIMALExit");
        }
    }
}
