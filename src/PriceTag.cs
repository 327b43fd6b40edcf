/*
 * Each frame sets the car shop label. It is blank while a purchase popup is open, a notice for an
 * owned car, and otherwise the current vehicle's name and price.
 */
using UnityEngine;

public class PriceTag : MonoBehaviour {
    public TextMesh myText;

    void Update() {
        if ( !gameObject.activeInHierarchy ) {
            return;
        }

        //print price tag text here
        if ( !myText ) {
            return;
        }

        // The popup check comes first, so the screen stays clear for the popup even when the car
        // is already owned.
        if ( UpgradeManager.Instance.PopupPhase() ) {
            myText.text = string.Empty; //clean screen for popup/purchase phase
        }
        else if ( UpgradeManager.Instance.getCurrentVehiclePurchaseStatus() ) {
            myText.text = "ALREADY PURCHASED.\nUPGRADE THIS CAR IN YOUR GARAGE.";
        }
        else {
            myText.text = "BUY THIS CAR:\n\"" + UpgradeManager.Instance.getCVName() + "\", $" + UpgradeManager.Instance.getCurrentVehiclePrice();
        }
    }
}
