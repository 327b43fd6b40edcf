/*
 * Swaps the compass arrow's material every frame: the second material while the player car is
 * populated, otherwise the first; with fewer than two materials nothing changes.
 */
using UnityEngine;

public class CompassArrowColor : MonoBehaviour {

    public Renderer rendi;
    public Material[] myMats;

    void Start () {
	    if(rendi == null)
        {
            rendi = GetComponent<Renderer>();
        }
	}
	
	void Update () {
        if(myMats.Length < 2)
        {
            return;
        }
        if(GameManager.Instance.playerCarPopulated)
        {
            rendi.material = myMats[1];
        }
        else
        {
            rendi.material = myMats[0];
        }
	}
}
