using UnityEngine;

public class MoneyReceiver : MonoBehaviour {

	void PickedMoney(int value)
	{
		// show text
		string moneyText = "$" + value;
		GameObject text = GUIPooler.current.GetSmall();
		// If the pool has no free text, the money is counted without one.
		if (text != null)
		{
			text.transform.position = transform.position + Vector3.up * 5f; // set text a bit above the car
			text.SetActive(true);
			text.SendMessage("Show", moneyText);
		}

		// add in game manager
		GameManager.Instance.GotMoney(value);

		// This is checked after adding, so the pickup that reaches 100 alerts the cops.
		if (GameManager.Instance.currentMoney >= 100)
		{
			GameManager.Instance.AlertCops();
		}
	}

}
