using UnityEngine;

public static class MyDebug {
	// Overrides the normal Debug.Log with a call to the static function
	// this is to be able to override all Debug.Log calls at once
	public static void Log (string teksti) {
	}
}	

public class PlayerPrefsX  {
	 
	public static void SetBool( string name, bool booleanValue ) {
		PlayerPrefs.SetInt(name, booleanValue ? 1 : 0);
	}
	
	public static bool GetBool( string name ) {
		// Only a stored 1 reads as true; any other value, or a missing key read as 0, gives false.
		return PlayerPrefs.GetInt(name) == 1 ? true : false;
	}
	public static bool GetBool( string name, bool defaultValue ) {
		if(PlayerPrefs.HasKey(name)) {
			return GetBool(name);
		}
		return defaultValue;
	}
} 
