using UnityEngine;

public class AdjustScript : MonoBehaviour
{
void OnGUI ()
	{
	if(GUI.Button(new Rect(10, 260, 150, 30), "SAVE"))
			GameCtrl.control.Save();
	if(GUI.Button(new Rect(10, 300, 150, 30), "LOAD"))
			GameCtrl.control.Load();
		// Health buttons change the value directly, with no clamp on either side.
		if (GUI.Button(new Rect (440, 10, 150, 30), "Health up"))
			GameCtrl.control.health++;
		if (GUI.Button(new Rect (440, 50, 150, 30), "Health down"))
			GameCtrl.control.health--;
	} 
}
