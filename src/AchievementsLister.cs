/*
 * Fills the assigned TextMesh once at startup with ChallengeManager's full listing.
 */
using UnityEngine;

public class AchievementsLister:MonoBehaviour{
public TextMesh teksti;

void Start(){
if(teksti)teksti.text=ChallengeManager.Instance.ListAll();
}

}
