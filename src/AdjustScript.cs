/*
 * Draws debug buttons on every GUI pass that save or load the game and raise or lower the current
 * hitpoints by one per click.
 */
using UnityEngine;

public class AdjustScript : MonoBehaviour
{
void OnGUI ()
	{
	if(GUI.Button(new Rect(10, 260, 150, 30), "SAVE"))
			GameManager.Instance.Save();
	if(GUI.Button(new Rect(10, 300, 150, 30), "LOAD"))
			GameManager.Instance.Load();
		if (GUI.Button(new Rect (440, 10, 150, 30), "Health up"))
			GameManager.Instance.currentHitpoints++;
		if (GUI.Button(new Rect (440, 50, 150, 30), "Health down"))
			GameManager.Instance.currentHitpoints--;
	} 
}
