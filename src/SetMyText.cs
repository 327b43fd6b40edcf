/*
 * Replaces the text of teksti with the string passed to Kirjoita.
 */
using UnityEngine;

public class SetMyText : MonoBehaviour {
    public TextMesh teksti;

    // Set the text.
    void Kirjoita(string uusiteksti) {
        teksti.text = uusiteksti;
    }
}
