/*
 * On each enable, unselects all child ButtonScriptCS buttons and sends MuteSelect to the default
 * button.
 */
using UnityEngine;

public class ButtonParent : MonoBehaviour {

	public GameObject defaultButton;

	public ButtonScriptCS[] myButtons;

	void Start () 
	{
		myButtons = GetComponentsInChildren<ButtonScriptCS>();
	}

	void OnEnable()
	{
		foreach (ButtonScriptCS button in myButtons)
		{
			button.UnSelect();
		}
		defaultButton.SendMessage("MuteSelect");
	}
}
