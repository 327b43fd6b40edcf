/*
 * Keeps one FXCamera alive across scene loads through the static Instance; later copies destroy
 * their own GameObject.
 */
using UnityEngine;

public class FXCamera : MonoBehaviour 
{
	public static FXCamera Instance = null;
	
	public void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}		
		else if(Instance != this)
		{
			Destroy (gameObject);
		}
		
		DontDestroyOnLoad(gameObject);
	}
}
