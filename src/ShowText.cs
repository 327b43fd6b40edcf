/*
 * Floating text. On enable it is scattered sideways by up to spread, shrunk and made transparent.
 * Show sets the text and starts the animation. While showing, it fades in, rises, grows toward
 * unit scale and deactivates once its lifespan runs out. Empty clears the text and restores its
 * position.
 */
using UnityEngine;
/// <summary>
/// Animate text and deactivate when its lifespan runs out
/// </summary>
public class ShowText : MonoBehaviour {
    public string myTeksti;
    public TextMesh myText;
    Vector3 initPos;
    public bool showing;

    public float spread = 5.0f;
    public float scaleAnimSpeed = 10.0f;
    public float moveAnimSpeed = 10.0f;
    public Color fadeColor = new Color(1, 1, 1, 0);
    public float lifespan = 0.6f;

    void OnEnable() {
        // Each enable overwrites the inspector lifespan with a random 0.7 to 0.9 seconds.
        lifespan = Random.Range(0.7f, 0.9f);
        // initPos is captured before the random offset, so Empty moves the text back to its
        // unscattered spot.
        initPos = transform.localPosition;
        transform.position += Random.Range(-spread, spread) * Vector3.right;
        transform.position += Random.Range(-spread, spread) * Vector3.forward;
        transform.localScale = Vector3.one * 0.1f;
        fadeColor.a = 0;
        myText.color = fadeColor;
    }

    void Update() {
        if (!showing) {
            return;
        }

        lifespan -= Time.deltaTime;

        // Alpha rises by 1 per second. With a lifespan of 0.8 seconds, the text is gone at about
        // 0.8 alpha and never reaches full opacity.
        if (fadeColor.a < 1) {
            fadeColor.a += Time.deltaTime;
        }
        else {
            fadeColor.a = 1;
        }
        myText.color = fadeColor;

        transform.Translate(Vector3.up * Time.deltaTime * moveAnimSpeed);
        // Scale eases from the 0.1 set on enable toward 1.
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * scaleAnimSpeed);
        if (lifespan < 0 && showing) {
            showing = false;
            gameObject.SetActive(false);
            return;
        }

    }

    void Show(string teksti) {
        showing = true;
        Debug.Log(gameObject.name + " showing teksti " + teksti);
        myTeksti = teksti;
        myText.text = teksti;
    }

    void Empty() {
        myText.text = string.Empty;
        transform.localPosition = initPos;

    }




}
