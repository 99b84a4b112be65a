/*
 * On any trigger entry, disables the entering object's capsule collider, switches input from
 * animal to car controls, closes the back gate, then deactivates this object after half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Animalload : MonoBehaviour {

	private GamePlay control_State;
	private BackGateMotion gate_state;
	void Start () {

	}

	public void OnTriggerEnter(Collider animalPark) {
		Debug.Log(animalPark.gameObject.name);
		// Turning off the entering collider keeps that object from firing this trigger again.
		animalPark.gameObject.GetComponent<CapsuleCollider>().enabled =false;
		StartCoroutine(switchcontrolls());
	}

	public void OnTriggerExit(Collider animalPark) {
		Debug.Log("ANIMALExit");
	}
	IEnumerator   switchcontrolls ()
	{
		control_State = (GamePlay) FindObjectOfType(typeof(GamePlay));
		control_State.activeCarControll();
		control_State.deactivateAnimalControlls();
		gate_state = (BackGateMotion) FindObjectOfType(typeof(BackGateMotion));
		gate_state.doorAnimation = true;
		gate_state.doorAnimationOnTrigger = true;
		gate_state.doorOpenOnStart = false;
		Debug.Log("close gate state calling");
		gate_state.close_gate();


		yield return new WaitForSeconds(0.5f);
		// Deactivation stays last, since an inactive object stops running its coroutines.
		gameObject.SetActive(false);

	}
}
