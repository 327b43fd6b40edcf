/*
 * A confirm-or-cancel dialog for an upgrade purchase. While it is active, each frame rebuilds its
 * text from the upgrade manager's purchase text and the confirm and exit button names for the
 * current controller, then polls the gamepad. Confirm commits the purchase and then closes. Cancel
 * only closes. Closing deactivates the object, and the enable and disable handlers switch the
 * upgrade manager's popup phase, which the price tag reads to blank itself.
 */
using UnityEngine;

public class Popup : MonoBehaviour {
    GameObject lastHotspot;
    public TextMesh myText;

    void Awake() {
        // A popup that wakes up active closes itself at once, so it starts hidden and the popup
        // phase is switched off.
        if (gameObject.activeInHierarchy) {
            Cancel();
        }
    }
	
    public void Sender(GameObject clickFromHere) {
        lastHotspot = clickFromHere;
    }

	// Update is called once per frame
	void Update () {
	    if ( !gameObject.activeInHierarchy ) {
            return;
        }

        //print popup text here
        if ( myText ) {
            string confirmString = GamepadManager.Instance.CtrlDependentButtonName((int)CtrlButtons.Confirm);
            string cancelString = GamepadManager.Instance.CtrlDependentButtonName((int)CtrlButtons.Exit);
            myText.text = UpgradeManager.Instance.getPurchaseText();
            myText.text += "\n\n" + confirmString + " Confirm | "
                                  + cancelString + " Cancel";
        }
        
        // Confirm is checked first, so it wins if both inputs are seen in the same frame.
        if ( GamepadManager.Instance.Confirm() ) {
            Confirm();   
        }
        else if ( GamepadManager.Instance.Cancel() ) {
            Cancel();
        }
	}

    void Confirm() {
        Debug.Log("Popup, confirm");
        UpgradeManager.Instance.ConfirmPurchase();
        Cancel();
    }

    /// <summary>
    /// This is also the closing step for Confirm. The hotspot recorded by Sender, if any, is told
    /// to mute its selection before the popup hides.
    /// </summary>
    void Cancel() {
        Debug.Log("Cancel popuppi");
        if ( lastHotspot != null ) {
            lastHotspot.SendMessage("MuteSelect");
        }
        gameObject.SetActive(false);
    }

    
    void OnEnable() {
        //turn off hinting
        UpgradeManager.Instance.PopupPhase(true);
    }

    void OnDisable() {
        //turn on hinting
        UpgradeManager.Instance.PopupPhase(false);
    }

}
