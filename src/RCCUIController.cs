/*
 * Turns holding a UI element into an analog 0..1 input. It rises by sensitivity per second while
 * pressed and falls otherwise, so with sensitivity 3 it goes from 0 to 1 in about a third of a
 * second.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RCCUIController : MonoBehaviour , IPointerDownHandler , IPointerUpHandler {

	public float sensitivity = 3f;
	public float input;
	bool pressing;

	public void OnPointerDown(PointerEventData eventData){

		pressing = true;

	}

	public void OnPointerUp(PointerEventData eventData){

		pressing = false;

	}

	void Update(){

		if (pressing)
			input += Time.deltaTime * sensitivity;
		else
			input -= Time.deltaTime * sensitivity;

		if (input < 0f)
			input = 0f;
		if (input > 1f)
			input = 1f;

	}
}
