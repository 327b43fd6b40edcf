/*
 * Cycles a TextMesh through a fixed list of headlines. Every eight seconds, while a chase is on
 * and the object is active, the text blanks for 0.15 seconds and then shows the next headline,
 * wrapping back to the first.
 */
using UnityEngine;
using System.Collections;

public class NewsText : MonoBehaviour {

	private TextMesh myText;
	private string[] news = { 
		"SHOTGUN BLAST FIRED AT HONEST HANK'S STORE", 
		"UNIDENTIFIED VEHICLE CAUSES HAVOC AT NEARBY MALL", 
		"DRIVER FLEES POLICE AT SUBURBAN NEIGHBORHOOD", 
		"WEATHER TODAY IS SUNNY AND PARTLY CLOUDY", 
		"ARMED ROBBERIES REPORTED IN HAVEN HILLS",
		"APPREHENSION OF SUSPECTS ONGOING"
		};
	private float delay = 8f;
	private int i;

	void Start () 
	{
		myText = GetComponent<TextMesh>();
		i = 0;
		myText.text = news[i];

		InvokeRepeating("WriteNews", delay, delay);
	}
	
	void WriteNews()
	{
		if (GameManager.Instance.getChaseStatus() && gameObject.activeInHierarchy)
			StartCoroutine("Prompter");
	}
	
	IEnumerator Prompter()
	{
		i++;
		if (i >= news.Length) i = 0; // check for loop
		// A brief blank between headlines gives a short flicker before the new text appears.
		myText.text = " ";

		yield return new WaitForSeconds(0.15f);

		myText.text = news[i];
	}

}
