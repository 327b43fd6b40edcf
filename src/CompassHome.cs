/*
 * Shows an arrow and a distance label pointing from this object toward the object named safeZone.
 * In hold mode Update shows them while a compass input is held and hides them on release; with
 * toggle set, a toggle input flips them instead. Pressed and Toggle snap the arrow into place,
 * FixedUpdate then eases it along while active, and game over hides both.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompassHome : MonoBehaviour {

    public bool activated;
    private Camera kamera;
    private Transform home;
    public GameObject obuHimaan;
    public GameObject tekstiHimaan;
    public GameObject pointMeHome;
    public GameObject distHome;
    private Vector3 suunta;
    private Vector3 indikaattorinPaikka;
	private Vector3 worldUp;
    private float dist;
    public bool toggle;
    public float offset = 20f;
    public float textOffset = 10f;

	void Awake () {
        // The prefabs are copied so the arrow and label exist as separate objects that this
        // component positions.
        pointMeHome = Instantiate(obuHimaan);
        pointMeHome.SetActive(false);
        distHome = Instantiate(tekstiHimaan);
        distHome.SetActive(false);

        UnPressed();
    }

    void Start()
    {
        GameObject start = GameObject.Find("safeZone");
        if (start == null) {
            Debug.Log("no startingpoint found, deleting compass..");
            // Removes only this component; without a home the arrow has nothing to point to.
            Destroy(this);
            return;
        }
        home = start.transform;
        if(!kamera)
        { kamera = Camera.main; }

        // Parks the arrow far below the scene while hidden.
        pointMeHome.transform.position = Vector3.up * -10000f;
    }
	
	void Update () {
        if(GameManager.Instance.gameOver)
        {
            ShutDown();
            return;
        }

        if(toggle)
        {
            Toggle();
            return;
        }

        if (GamepadManager.Instance.KBCompass() || GamepadManager.Instance.Compass())
        {
			if(!GameManager.Instance.gameOver)
		    { Pressed(); }
        }
        else
        {
            UnPressed();
        }
    }

    void Pressed()
    {
        // Holding the input calls this every frame; the guard makes only the first frame snap the
        // arrow and notify GameManager.
        if (activated)
        { return; }
        activated = true;
        pointMeHome.SetActive(activated);
        distHome.SetActive(activated);
        GameManager.Instance.CompassActivated();

        suunta = home.position - transform.position;
		// Distance is floored before scaling: home 57.8 away shows 57m, and the arrow sits offset
		// (20 by default) units from this object toward home.
		dist = Mathf.Floor(suunta.magnitude);
		suunta = suunta.normalized * offset;
		
        indikaattorinPaikka = transform.position + suunta;
        pointMeHome.transform.position = indikaattorinPaikka;
        Rotate();
        // The label trails the arrow by textOffset along the arrow's facing, so Rotate must run
        // first.
        distHome.transform.position = pointMeHome.transform.position - (pointMeHome.transform.forward * textOffset);
		distHome.GetComponent<TextMesh>().text = "" + dist + "m";
    }
    void UnPressed()
    {
        if (!activated)
        { return; }
        activated = false;
        pointMeHome.SetActive(activated);
        distHome.SetActive(activated);
        pointMeHome.transform.position = Vector3.up * -10000f;
        distHome.transform.position = pointMeHome.transform.position - (pointMeHome.transform.forward * textOffset);
		distHome.GetComponent<TextMesh>().text = "";

    }
    void ShutDown()
    {
        pointMeHome.SetActive(false);
        distHome.SetActive(false);
    }
    void Toggle()
    {
        if (GamepadManager.Instance.KBCompassToggle() || GamepadManager.Instance.CompassToggle())
        {
            if (!GameManager.Instance.gameOver)
            {
                activated = !activated;
				// GameManager is told on both switching on and off here, unlike hold mode where
				// only turning on notifies it.
				GameManager.Instance.CompassActivated();
                
				pointMeHome.SetActive(activated);
				distHome.SetActive(activated);
				if(!activated)
				{
					pointMeHome.transform.position = Vector3.up * -10000f;
					distHome.transform.position = pointMeHome.transform.position - (pointMeHome.transform.forward * textOffset);
					distHome.GetComponent<TextMesh>().text = "";
					return;
				}
				else
				{
					suunta = home.position - transform.position;
					dist = Mathf.Floor(suunta.magnitude);
					suunta = suunta.normalized * offset;
						
					indikaattorinPaikka = transform.position + suunta;
					pointMeHome.transform.position = indikaattorinPaikka;
					Rotate();
					distHome.transform.position = pointMeHome.transform.position - (pointMeHome.transform.forward * textOffset);
					distHome.GetComponent<TextMesh>().text = "" + dist + "m";
				}
            }
        }
        GameManager.Instance.currentCompass = activated;
    }
    void Rotate()
    {
        if (!kamera) { return; }
        // Using the direction to the camera as up makes the arrow point at home while its top
        // faces the camera.
        worldUp = kamera.transform.position - pointMeHome.transform.position;
		pointMeHome.transform.LookAt(home, worldUp);
		
    }

    void FixedUpdate()
    {
        if(!activated)
        { return; }

		suunta = home.position - transform.position;
		dist = Mathf.Floor(suunta.magnitude);
		suunta = suunta.normalized * offset;
        indikaattorinPaikka = transform.position + suunta;
        // When home itself is on screen, the arrow glides onto it instead of staying at the offset
        // point.
        if(home.gameObject.GetComponent<CurrentVisibility>() && home.gameObject.GetComponent<CurrentVisibility>().isVisible)
        {
            indikaattorinPaikka = home.position;
        }
        // Closes 3×deltaTime of the remaining gap each step, e.g. 6% at a 0.02 s step.
        pointMeHome.transform.position = Vector3.Lerp(pointMeHome.transform.position, indikaattorinPaikka, Time.deltaTime * 3f);
        Rotate();
        distHome.transform.position = pointMeHome.transform.position - (pointMeHome.transform.forward * textOffset);
		distHome.GetComponent<TextMesh>().text = "" + dist + "m";
    }
}
