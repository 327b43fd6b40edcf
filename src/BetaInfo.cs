/*
 * Draws a full-width label along the bottom of the screen with the game name, the suffix and an
 * optional help message, and handles two debug keys: Y toggles the message and T marks the
 * tutorial complete.
 */
using UnityEngine;

public class BetaInfo:MonoBehaviour{
public bool doRender,infot=true,playerCanOperate=true;
int myWidth=172,myHeight=20;
bool add=true;
string additional=" --- GAME PROGRESS WILL BE RESET DURING REBOOT. -- PRESS [Y] TO TOGGLE THIS MESSAGE. -- PRESS [T] TO MARK TUTORIAL DONE.";
public GUISkin customGUI;
public string suffix="BETA v1.0";

void Awake(){
// infot sets whether the message is shown at start.
add=infot;
additional=add? " --- GAME PROGRESS WILL BE RESET DURING REBOOT. -- PRESS [Y] TO TOGGLE THIS MESSAGE. -- PRESS [T] TO MARK TUTORIAL DONE.":string.Empty;
}

void Update(){
if(!playerCanOperate)return;
if(Input.GetKeyDown(KeyCode.Y)){
add=!add;
additional=add? " --- GAME PROGRESS WILL BE RESET DURING REBOOT. -- PRESS [Y] TO TOGGLE THIS MESSAGE. -- PRESS [T] TO MARK TUTORIAL DONE.":string.Empty;
}
if(Input.GetKeyDown(KeyCode.T))
GameManager.Instance.setCompleteStatus("tutorial",true);
}

public void OnGUI(){
if(doRender)Render();
}

public void Render(){
// The custom skin is set only while the message is shown.
if(add&&customGUI)GUI.skin=customGUI;
myWidth=Screen.width;
// myHeight is 20, so the label fills the bottom 20 pixels at full screen width.
GUI.Label(new Rect(0,Screen.height-myHeight,myWidth,myHeight),"PAKO 2 "+suffix+additional);
}
}
