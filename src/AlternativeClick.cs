/*
 * Maps one gamepad bumper or trigger to browsing the linked UpgradeButton: negative picks the left
 * control and steps -1, otherwise the right control steps +1.
 */
using UnityEngine;

public class AlternativeClick:MonoBehaviour{
public UpgradeButton slaveButton;
public bool negative,bumpers;

void Start(){

}

void Update(){
// Input is ignored while an upgrade popup is showing.
if(!GamepadManager.Instance||!slaveButton||UpgradeManager.Instance.PopupPhase())return;
if(bumpers){
if(negative){
if(GamepadManager.Instance.LeftBumper())slaveButton.Browse(-1);
}
else{
if(GamepadManager.Instance.RightBumper())slaveButton.Browse(1);
}
}else{
if(negative){
if(GamepadManager.Instance.LeftTrigger())slaveButton.Browse(-1);
}
else{
if(GamepadManager.Instance.RightTrigger())slaveButton.Browse(1);
}
}
}

}
