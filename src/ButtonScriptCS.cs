/*
 * Drives a menu button drawn with a TextMesh and an optional background Renderer: it recolours and
 * rescales itself for normal, highlighted and clicked states, moves focus to neighbouring buttons
 * by raycasting in the pressed direction, and runs the action picked by buttonType through
 * NaviManager, SoundManager, GameManager or UpgradeManager. Select first sends UnSelect to every
 * Button-tagged object collected in Awake, so one button stays active. Each frame Update refreshes
 * the label, ends a click after clickDelay real-time seconds, and reads input only on the active
 * button. Every click path ends in ClickAction with a direction clamped to -1, 0 or 1.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ButtonScriptCS : MonoBehaviour
{
    /// <summary>
    /// Chooses what ClickAction does and, for the volume, graphics, camera, level and vehicle
    /// types, what Tekstit or Start writes on the label.
    /// </summary>
    public enum ButtonType
    {
        Null, Retry, Quit, SFXVolume, MusicVolume, Pause, Save, Load, Restart, GoTo, ExitToSystem,
        Reset, LevelSelect, LevelStart, Resolution, Shadows, VideoFX, Antialiasing, FPS, CameraDist, CameraAngle, Quality, Vehicle
    }
    public ButtonType buttonType;

    /// <summary>
    /// Passed to NaviManager.GoTo only when buttonType is GoTo.
    /// </summary>
    public string goDestination = "title";
    /// <summary>
    /// When set and a GamepadManager exists, left and right on the active button click it with -1
    /// or 1 instead of moving focus, and Update forces verticalOnly so focus moves only up and
    /// down.
    /// </summary>
    public bool horizontalList;
    /// <summary>
    /// Index 0 is normal, 1 highlighted and 2 clicked; Awake replaces both arrays with fixed
    /// colours.
    /// </summary>
    private Color[] fgColors = new Color[3];
    private Color[] bgColors = new Color[3];
    /// <summary>
    /// Private and not reassigned in this class, so with its true default every background branch
    /// that tests !ignoreBg is skipped and myBg is only disabled in Awake.
    /// </summary>
    private bool ignoreBg = true;
    /// <summary>
    /// When set, the background is hidden whenever the button returns to its normal state.
    /// </summary>
    public bool transparentBg = true;

    /// <summary>
    /// While clicking is true further clicks are dropped; Delay clears it once
    /// Time.realtimeSinceStartup passes clickEndTime, e.g. a click at 12.0 s unlocks at 12.25 s.
    /// Real time keeps advancing when Time.timeScale is 0.
    /// </summary>
    private bool clicking;
    private float clickDelay = 0.25f;
    private float clickEndTime;
    /// <summary>
    /// True on the focused button, the only one that reads input in Update; set in the Inspector,
    /// Awake selects the button at start.
    /// </summary>
    public bool active;
    /// <summary>
    /// Set when focus arrives; while true a held direction does not move focus again, and Update
    /// clears it once input is back to neutral, so one press moves one step.
    /// </summary>
    public bool moving;
    /// <summary>
    /// horiz and verti only hold -1, 0 or 1, so comparing their absolute values with 0.25 is true
    /// only when they are 0.
    /// </summary>
    private float moveTreshold = 0.25f;

    // text
    public TextMesh myText;

    // bg image
    public Renderer myBg;

    // menu
    public bool disableIfNotPaused = true;

    // pause
    private Vector3 alkuSkaalaus = Vector3.one;
    /// <summary>
    /// Active background scale, set in Start to the start scale times skaalaus, e.g. (1,1,1)
    /// becomes (1.25,1.25,1.25).
    /// </summary>
    private Vector3 loppuSkaalaus = Vector3.one;
    private float skaalaus = 1.25f;
    /// <summary>
    /// Gap along x below which Update snaps the scale instead of easing it; with a start x of 1 the
    /// gap is 0.25, so it snaps at once, and easing happens only for start x above 1.8.
    /// </summary>
    private float scalingTreshold = 0.45f;

    // ctrl
    public bool horizontalOnly;
    /// <summary>
    /// horizontalOnly and verticalOnly zero the other axis before MoveFocus runs.
    /// </summary>
    public bool verticalOnly;
    /// <summary>
    /// Written by Ctrl each frame as -1, 0 or 1.
    /// </summary>
    private int horiz;
    private int verti;

    // audio
    private AudioSource myAudio;

    /// <summary>
    /// Filled once in Awake with the Button-tagged objects active at that moment; UnselectAll walks
    /// this array.
    /// </summary>
    private GameObject[] allButtons;
    /// <summary>
    /// When true Update returns before doing anything.
    /// </summary>
    private bool unavailable;
    private bool mute;
    /// <summary>
    /// Suppresses the MenuActivate sound on click.
    /// </summary>
    public bool silent;

    // awake
    private void Awake()
    {
        // myText
        if (myText == null)
        {
            // Falls back to a TextMesh on the same object when none is assigned.
            myText = GetComponent<TextMesh>();
        }

        fgColors = new Color[3];
        fgColors[0] = new Color(0.3f, 0.35f, 0.4f, 1); // normal
        fgColors[1] = new Color(1f, 1f, 0.7f, 1);// highlighted
        fgColors[2] = new Color(1f, 0.4f, 0, 1); // clicked

        bgColors = new Color[3];
        bgColors[0] = new Color(0.3f, 0.3f, 0.3f, 1f); // normal
        bgColors[1] = Color.red; // highlighted
        bgColors[2] = Color.yellow; // clicked

        // With the default ignoreBg this hides any assigned background for good.
        if (ignoreBg && myBg)
        {
            myBg.enabled = false;
        }

        if (!ignoreBg && myBg)
        {
            myBg.material.color = bgColors[0]; // normal
            if (transparentBg)
            {
                myBg.enabled = false;
            }
        }

        if (myText != null)
        {
            myText.color = fgColors[0]; // normal
        }

        // Collected before Select below, because Select walks this array to unselect the others.
        allButtons = GameObject.FindGameObjectsWithTag("Button");

        // Pre-marked active buttons select themselves here, which also runs KameraEffu and
        // unselects every collected button.
        if (active)
        {
            Select();
        }
    }

    // menuspecific: buttons not done in awake may throw nullrefs when this attempts to find GameManager
    private void Start()
    {
        // Without a label the rest of Start is skipped, so the scale targets keep Vector3.one and
        // no LevelSelect or Vehicle text is written.
        if (myText == null)
        {
            MyDebug.Log("button: " + gameObject.name + " not set up.");
            return;
        }

        if (!ignoreBg && !myBg)
        {
            // Falls back to the button's own Renderer only when backgrounds are in use.
            myBg = GetComponent<Renderer>();
        }

        if (myAudio == null && gameObject.GetComponent<AudioSource>() != null)
        {
            myAudio = gameObject.GetComponent<AudioSource>();
        }

        // pause
        if (!ignoreBg && myBg)
        {
            // Scale targets are read here from the current scale and later used by Update's easing
            // and MuteSelect.
            alkuSkaalaus = myBg.transform.localScale;
            loppuSkaalaus = myBg.transform.localScale * skaalaus;
            if (bgColors.Length > 0 && bgColors[0] == Color.black)
            {
                myBg.enabled = false;
            }
        }

        if (active)
        {
            // Runs after loppuSkaalaus is set above, so MuteSelect snaps the background to the
            // right enlarged scale.
            MuteSelect();
        }

        switch (buttonType)
        {
            case ButtonType.LevelSelect:
                // no level nor option
                if (!GameManager.Instance.isTutorialDone() || !PlayerPrefs.HasKey("CurrentLevel") || !PlayerPrefs.HasKey("SelectedLevel"))
                {
                    PlayerPrefs.SetString("CurrentLevel", "tutorial");
                    PlayerPrefs.SetInt("SelectedLevel", 0);
                }

                // Unlike ClickAction, the stored level name is shown directly rather than through
                // getMapNickname, with only the first letter upper-cased.
                string mappi = ToTitleCase(PlayerPrefs.GetString("CurrentLevel"));


                if(myText != null)
                {
                    myText.text = "MAP: " + mappi;
                }

                break;
            case ButtonType.Vehicle:
                // A step of 0 keeps the current vehicle and only writes its name to the label.
                BrowseVehicles(0);
                break;
        }
    }

    /// <summary>
    /// Steps the current vehicle index by value (-1, 0 or 1) with wrap-around, then for a non-zero
    /// step keeps walking the same way until a purchased vehicle is found, trying each index at
    /// most once. Example with 4 cars, current 3, value 1: 4 wraps to 0; if 0 is not purchased but
    /// 1 is, 1 is chosen. If no purchased vehicle is found, or value is 0, the stepped index is
    /// kept anyway; the result goes to UpgradeManager.CurrentVehicle and onto the label.
    /// </summary>
    private void BrowseVehicles(int value)
    {
        int nykyinen = 0;
        nykyinen = UpgradeManager.Instance.getCurrentVehicleIndex();
        nykyinen += value;

        // Wraps -1 to the last index and the car count to 0.
        if (nykyinen < 0)
        {
            nykyinen = UpgradeManager.Instance.getCarCount() - 1;
        }
        else if (nykyinen > (UpgradeManager.Instance.getCarCount() - 1))
        {
            nykyinen = 0;
        }

        // not purchased
        bool availableCarFound = false;
        int trying = 0;
        trying = nykyinen;
        if (value > 0) // from left to right
        {
            for (int i = 0; i < UpgradeManager.Instance.getCarCount(); i++)
            {
                if (UpgradeManager.Instance.getVehiclePurchaseStatus(trying))
                {
                    availableCarFound = true;
                    break;
                }
                else
                {
                    trying++;
                    // trying starts inside the range and only grows here, so only the upper wrap
                    // to 0 can apply.
                    if (trying < 0)
                    {
                        trying = UpgradeManager.Instance.getCarCount() - 1;
                    }
                    else if (trying > (UpgradeManager.Instance.getCarCount() - 1))
                    {
                        trying = 0;
                    }
                }

            }
        }
        else if (value < 0) // from right to left
        {
            for (int i = 0; i < UpgradeManager.Instance.getCarCount(); i++)
            {
                if (UpgradeManager.Instance.getVehiclePurchaseStatus(trying))
                {
                    availableCarFound = true;
                    break;
                }
                else
                {
                    trying--;
                    if (trying < 0)
                    {
                        trying = UpgradeManager.Instance.getCarCount() - 1;
                    }
                    else if (trying > (UpgradeManager.Instance.getCarCount() - 1))
                    {
                        trying = 0;
                    }
                }

            }
        }
        else // refresh
        {
            if (UpgradeManager.Instance.getVehiclePurchaseStatus(trying))
            {
                availableCarFound = true;
            }
        }

        if (availableCarFound)
        {
            nykyinen = trying;
        }

        UpgradeManager.Instance.CurrentVehicle(nykyinen);

        string viimeisin = ToTitleCase(UpgradeManager.Instance.getCarName(nykyinen));
        if (myText != null)
        {
            myText.text = "CAR: " + viimeisin;
        }
    }

    private void UnselectAll()
    {
        // Reaches UnSelect on each collected button, this one included; DontRequireReceiver lets
        // tagged objects without that method pass silently.
        foreach (GameObject button in allButtons)
        {
            button.SendMessage("UnSelect", SendMessageOptions.DontRequireReceiver);
        }
    }

    // update
    private void Update()
    {
        if(unavailable)
        {
            return;
        }

        // While UpgradeManager reports a popup nothing updates, not even label text.
        if (UpgradeManager.Instance.PopupPhase())
        {
            return;
        }

        // With disableIfNotPaused at its true default the button is inert unless GameManager
        // reports a pause.
        if (disableIfNotPaused && !GameManager.Instance.isPaused)
        {
            return;
        }

        if (GameManager.Instance != null && GameManager.Instance.unpausing)
        {
            return;
        }

        // Labels refresh every frame even on unfocused buttons, so values changed through another
        // button show at once.
        Tekstit();

        if (clicking)
        {
            Delay();
        }

        // Unfocused buttons ease their background back to alkuSkaalaus and read no input.
        if (!active)
        {
            if (!ignoreBg && myBg != null)
            {
                if (myBg.transform.localScale.x - alkuSkaalaus.x > scalingTreshold)
                {
                    // Factor deltaTime * 8 closes about 13% of the remaining gap per frame at 60
                    // fps.
                    myBg.transform.localScale = Vector3.Lerp(myBg.transform.localScale, alkuSkaalaus, Time.deltaTime * 8);
                }
                else
                {
                    myBg.transform.localScale = alkuSkaalaus;
                }
            }

            return;
        }

        // bg scaled
        if (!ignoreBg && myBg != null)
        {
            // The focused button grows toward loppuSkaalaus, slightly faster with factor 10.
            if (loppuSkaalaus.x - myBg.transform.localScale.x > scalingTreshold)
            {
                myBg.transform.localScale = Vector3.Lerp(myBg.transform.localScale, loppuSkaalaus, Time.deltaTime * 10);
            }
            else
            {
                myBg.transform.localScale = loppuSkaalaus;
            }
        }

        Ctrl();

        // ctrl
        if (horizontalList && GamepadManager.Instance != null)
        {
            verticalOnly = true;

            // Arrow keys, stick directions and bumpers all step the list; left gives -1, right
            // gives 1.
            if (Input.GetKeyDown(KeyCode.RightArrow) || GamepadManager.Instance.Right() || GamepadManager.Instance.RightBumper())
            {
                Click(1);
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow) || GamepadManager.Instance.Left() || GamepadManager.Instance.LeftBumper())
            {
                Click(-1);
            }
        }

        // True only when no direction is held; only then can Submit or the action button click,
        // and moving is cleared for the next step.
        if (Mathf.Abs(horiz) < moveTreshold && Mathf.Abs(verti) < moveTreshold)
        {
            moving = false;

            if (Input.GetButtonDown("Submit") || (GamepadManager.Instance != null && GamepadManager.Instance.Action1()))
            {
                Click();
            }

            return;
        }

        // A held direction moves focus once: the button receiving focus starts with moving set and
        // clears it only when input returns to neutral.
        if (!moving)
        {
            if (horizontalOnly)
            {
                verti = 0;
            }
            if (verticalOnly)
            {
                horiz = 0;
            }

            if (horiz != 0 || verti != 0)
            {
                // Both axes can be non-zero, so a diagonal such as (1,1,0) is cast as is.
                MoveFocus(new Vector3(horiz, verti, 0));
            }
        }
    }

    /// <summary>
    /// Left wins over Right and Up over Down when both report true; without a GamepadManager horiz
    /// and verti keep their last values.
    /// </summary>
    private void Ctrl()
    {
        if (GamepadManager.Instance == null)
            return;

        if (GamepadManager.Instance.Left())
        {
            horiz = -1;
        }
        else if (GamepadManager.Instance.Right())
        {
            horiz = 1;
        }
        else
        {
            horiz = 0;
        }

        if (GamepadManager.Instance.Up())
        {
            verti = 1;
        }
        else if (GamepadManager.Instance.Down())
        {
            verti = -1;
        }
        else
        {
            verti = 0;
        }
    }

    /// <summary>
    /// Runs every frame while clicking and hands over to UnClick once the real-time deadline
    /// passes.
    /// </summary>
    private void Delay()
    {
        if (Time.realtimeSinceStartup < clickEndTime)
        {
            return;
        }

        UnClick();
    }

    /// <summary>
    /// Casts a ray from the button along suunta turned into world space by its rotation, so (1,0,0)
    /// points along its local right. Focus moves only when the first collider hit is tagged Button
    /// and carries this script; otherwise moving stays false and the cast repeats next frame while
    /// the direction is held.
    /// </summary>
    private void MoveFocus(Vector3 suunta)
    {
        RaycastHit hit;
        Vector3 direction = transform.TransformDirection(suunta);
        // Editor visual aid, drawn 10 units long.
        Debug.DrawRay(transform.position, direction * 10, Color.green);

        if (Physics.Raycast(transform.position, direction, out hit))
        {
            if (hit.collider.tag == "Button" && hit.collider.gameObject.GetComponent<ButtonScriptCS>() != null)
            {
                moving = true;
                UnSelect();

                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.MenuSelection();
                }

                // SendMessage reaches the private Select on the target; the GetComponent check
                // above guarantees a receiver.
                hit.collider.gameObject.SendMessage("Select");
            }
        }
    }

    // neat camera effects !!
    private void KameraEffu()
    {
        // paused
        if (GameManager.Instance != null && GameManager.Instance.isPaused)
        {
            return;
        }

        // Sends Snadi to an object named Camera_FX when one exists, and is skipped while paused.
        if (GameObject.Find("Camera_FX") != null)
        {
            GameObject kameraEffu = GameObject.Find("Camera_FX");
            kameraEffu.SendMessage("Snadi");
        }
    }

    /// <summary>
    /// UnselectAll runs first and also clears this button, so active and moving are set afterwards;
    /// moving keeps a still-held direction from moving focus on again at once.
    /// </summary>
    private void Select()
    {
        KameraEffu();
        UnselectAll();

        moving = true;
        active = true;
        if (myText != null && fgColors.Length > 2)
        {
            myText.color = fgColors[1]; // highlighted
        }
        if (!ignoreBg && myBg && bgColors.Length > 1)
        {
            // The background is shown while highlighted even when transparentBg is set.
            myBg.enabled = true;
            myBg.material.color = bgColors[1]; // highlighted
        }
    }

    // no sound
    public void MuteSelect()
    {
        // Called from Start for pre-active buttons, after loppuSkaalaus has been read.
        mute = true;

        // no scaling
        if (!ignoreBg && myBg != null)
        {
            myBg.transform.localScale = loppuSkaalaus;
        }
        Select();
    }

    /// <summary>
    /// Public entry to Select; unlike MuteSelect it leaves the background scale to Update's easing.
    /// </summary>
    public void PreSelect()
    {
        Select();
    }

    /// <summary>
    /// Called on every collected button by UnselectAll and on the old button by MoveFocus. A
    /// GeneralButton marked deactivated keeps its current text colour instead of being reset to
    /// normal.
    /// </summary>
    public void UnSelect()
    {
        active = false;
        moving = false;

        GeneralButton genericButton = gameObject.GetComponent<GeneralButton>();
        if (genericButton != null)
        {
            if(!genericButton.deactivated)
            {
                if (myText != null && fgColors.Length > 2)
                {
                    myText.color = fgColors[0]; // normal
                }
            }
        }
        else
        {
            if (myText != null && fgColors.Length > 2)
            {
                myText.color = fgColors[0];
            }
        }


        // bg
        if (!ignoreBg && myBg != null && bgColors != null && bgColors.Length > 0)
        {
            myBg.material.color = bgColors[0]; // normal
            if (transparentBg)
            {
                myBg.enabled = false;
            }
        }
    }

    /// <summary>
    /// Full click: drops it during popups, in an unpaused menu, while unpausing or during a click
    /// in progress; otherwise plays the activate sound, selects the button, shows clicked colours,
    /// starts the clickDelay lock, sends Press and runs ClickAction.
    /// </summary>
    public void Click(int suunta)
    {
        if (UpgradeManager.Instance.PopupPhase())
        {
            return;
        }

        // Any larger step is reduced to one, e.g. Click(5) acts as Click(1).
        suunta = Mathf.Clamp(suunta, -1, 1);

        // menu only
        if (disableIfNotPaused && !GameManager.Instance.isPaused)
        {
            return;
        }

        if (GameManager.Instance != null && GameManager.Instance.unpausing)
        {
            return;
        }

        if (clicking)
        {
            return;
        }

        // sound
        clicking = true;
        if (SoundManager.Instance != null && !silent)
        {
            SoundManager.Instance.MenuActivate();
        }

        // Select runs before the clicked colours are set because it would overwrite them with
        // highlighted ones.
        Select();

        // visuals
        if (!ignoreBg && myBg != null && bgColors.Length > 2)
        {
            myBg.material.color = bgColors[2]; // clicked
        }
        if (myText != null && fgColors.Length > 2)
        {
            myText.color = fgColors[2]; // clicked
        }

        clickEndTime = Time.realtimeSinceStartup + clickDelay;
        // Other components on this object may react through a Press method; none is required.
        gameObject.SendMessage("Press", SendMessageOptions.DontRequireReceiver);

        ClickAction(suunta);
    }

    /// <summary>
    /// Same checks, sound, lock and action as Click but without Select or clicked colours, so focus
    /// and look stay as they are until UnClick sets highlighted colours.
    /// </summary>
    public void OverrideClick(int suunta)
    {
        if(UpgradeManager.Instance.PopupPhase())
        {
            return;
        }

        suunta = Mathf.Clamp(suunta, -1, 1);

        // menu only
        if (disableIfNotPaused && !GameManager.Instance.isPaused)
        {
            return;
        }

        if (GameManager.Instance.unpausing)
        {
            return;
        }

        if (clicking)
        {
            return;
        }

        // sound
        clicking = true;
        if (SoundManager.Instance != null && !silent)
        {
            SoundManager.Instance.MenuActivate();
        }

        clickEndTime = Time.realtimeSinceStartup + clickDelay;
        gameObject.SendMessage("Press", SendMessageOptions.DontRequireReceiver);

        ClickAction(suunta);
    }

    /// <summary>
    /// Runs the action for buttonType without the popup, pause or lock checks that Click applies.
    /// Submit presses arrive with 1, so stepped settings such as volume or resolution advance
    /// forward.
    /// </summary>
    public void ClickAction(int suunta)
    {
        suunta = Mathf.Clamp(suunta, -1, 1);
        switch (buttonType)
        {
            case ButtonType.Null:
                NaviManager.Instance.Null();
                break;
            case ButtonType.Retry:
                NaviManager.Instance.Retry();
                break;
            case ButtonType.Quit:
                NaviManager.Instance.Quit();
                break;
            case ButtonType.SFXVolume:
                SoundManager.Instance.SFXVolume(suunta);
                break;
            case ButtonType.MusicVolume:
                SoundManager.Instance.MusicVolume(suunta);
                break;

            case ButtonType.Pause:
                NaviManager.Instance.Pause();
                break;
            case ButtonType.Save:
                NaviManager.Instance.Save();
                break;
            case ButtonType.Load:
                NaviManager.Instance.Load();
                break;
            case ButtonType.Restart:
                NaviManager.Instance.Restart();
                break;
            case ButtonType.GoTo:
                NaviManager.Instance.GoTo(goDestination);
                break;
            case ButtonType.ExitToSystem:
                NaviManager.Instance.ExitToSystem();
                break;

            // newgame
            case ButtonType.Reset:
                NaviManager.Instance.Reset();
                break;
            case ButtonType.LevelSelect:
                // browsing levels
                NaviManager.Instance.LevelSelect(suunta);

                // The label is rebuilt from the CurrentLevel key read after the LevelSelect call,
                // passed through getMapNickname and ToTitleCase.
                string mappi = ToTitleCase(GameManager.Instance.getMapNickname(PlayerPrefs.GetString("CurrentLevel")));

                if(myText != null)
                {
                    myText.text = "MAP: " + mappi;
                }

                break;

            // BROWSE VEHICLES!!
            case ButtonType.Vehicle:
                BrowseVehicles(suunta);
                break;

            case ButtonType.LevelStart:
                // Blocks any level but the tutorial while the tutorial is unfinished; then only an
                // error sound plays and no scene load is requested.
                if(Rajoite("tutorial"))
                {
                    if(SoundManager.Instance != null)
                    {
                        SoundManager.Instance.MenuError();
                    }
                    return;
                }

                GameManager.Instance.Abort();
                Time.timeScale = GameManager.Instance.getRegularTimeScale();
                MySceneLoader.LoadLevel("loading");
                
                break;

            // graphics
            case ButtonType.VideoFX:
                NaviManager.Instance.VideoFX(suunta);
                break;

            case ButtonType.Shadows:
                NaviManager.Instance.Shadows(suunta);
                break;

            case ButtonType.Quality:
                NaviManager.Instance.Quality(suunta);
                break;

            case ButtonType.Resolution:
                NaviManager.Instance.Resolution(suunta);
                break;

            case ButtonType.Antialiasing:
                NaviManager.Instance.Antialiasing(suunta);
                break;

            case ButtonType.FPS:
                NaviManager.Instance.FPS(suunta);
                break;

            case ButtonType.CameraDist:
                NaviManager.Instance.CameraDist(suunta);
                break;

            case ButtonType.CameraAngle:
                NaviManager.Instance.CameraAngle(suunta);
                break;
        }
    }

    /// <summary>
    /// Upper-cases only the first character, e.g. "desert road" becomes "Desert road"; null or
    /// empty input comes back unchanged.
    /// </summary>
    private string ToTitleCase(string stringToConvert)
    {
        return !string.IsNullOrEmpty(stringToConvert) ? stringToConvert[0].ToString().ToUpper() + stringToConvert.Substring(1) : stringToConvert;
    }

    /// <summary>
    /// Called from Update on Submit or the gamepad action button and forwards with direction 1.
    /// </summary>
    private void Click()
    {
        if (UpgradeManager.Instance.PopupPhase())
        {
            return;
        }

        Click(1);
    }

    /// <summary>
    /// Clears the lock set by Click or OverrideClick and moves from clicked to highlighted colours.
    /// </summary>
    private void UnClick()
    {
        if (!clicking)
        {
            return;
        }

        clicking = false;

        if (!ignoreBg && myBg != null)
        {
            myBg.material.color = bgColors[1]; // highlighted
        }
        if (myText != null)
        {
            myText.color = fgColors[1];
        }
    }

    /// <summary>
    /// Reads the first six characters as RRGGBB hex pairs, e.g. "FF8000" gives 255,128,0, with
    /// alpha fixed at 255; shorter strings or non-hex characters make Substring or byte.Parse
    /// throw.
    /// </summary>
    private Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

    // Main menu buttons:
    private void Tekstit()
    {
        // Only the volume, graphics and camera types are rewritten here; other types keep whatever
        // text they have.
        switch (buttonType)
        {
            case ButtonType.SFXVolume:
                // there's probably a more efficient way..
                if (SoundManager.Instance.getSFXVolume() > 0)
                {
                    myText.text = "SFX: " + SoundManager.Instance.getSFXVolume() + "%";
                }
                else
                {
                    myText.text = "SFX: OFF";
                }
                break;
            case ButtonType.MusicVolume:
                if (SoundManager.Instance.getMusicVolume() > 0)
                {
                    myText.text = "MUSIC: " + SoundManager.Instance.getMusicVolume() + "%";
                }
                else
                {
                    myText.text = "MUSIC: OFF";
                }
                break;
            case ButtonType.Shadows:
                // Shadows are shown as on whenever the quality level is above 0.
                if (QualitySettings.GetQualityLevel() > 0)
                {
                    myText.text = "SHADOWS: ON";
                }
                else
                {
                    myText.text = "SHADOWS: OFF";
                }
                break;
            case ButtonType.Quality:
                // Shows the name of the current quality level from QualitySettings.names.
                myText.text = "QUALITY: " + QualitySettings.names[QualitySettings.GetQualityLevel()];
                break;
            case ButtonType.Resolution:
                // Computed only while CurrentResolution is unset: the index of the last entry in
                // Screen.resolutions whose width equals the screen width wins, else the saved
                // Resolution index (0 if absent) is used, and its WxH text is stored; e.g. widths
                // 1280, 1920, 1920 on a 1920 screen give index 2.
                if (!PlayerPrefs.HasKey("CurrentResolution"))
                {
                    int current = PlayerPrefs.GetInt("Resolution");
                    Resolution[] resolutions = Screen.resolutions;

                    for (int i = 0; i < resolutions.Length; i++)
                    {
                        if (Screen.width == resolutions[i].width)
                        {
                            current = i;
                        }
                    }

                    PlayerPrefs.SetInt("Resolution", current);
                    string resu = resolutions[current].width + "x" + resolutions[current].height;
                    PlayerPrefs.SetString("CurrentResolution", resu);
                }

                myText.text = "RESOLUTION: " + PlayerPrefs.GetString("CurrentResolution");
                break;
            case ButtonType.Antialiasing:
                // The stored Antialiasing value indexes this table, e.g. 2 shows "4X"; 0 shows
                // OFF.
                int[] AAs = new int[4] { 0, 2, 4, 8 };
                if (PlayerPrefs.GetInt("Antialiasing") > 0)
                {
                    myText.text = "ANTIALIASING: " + AAs[PlayerPrefs.GetInt("Antialiasing")] + "X";
                }
                else
                {
                    myText.text = "ANTIALIASING: OFF";
                }
                break;
            case ButtonType.VideoFX:
                // VideoFX is read as a bool through PlayerPrefsX: true shows FULL, false LOW.
                if (PlayerPrefsX.GetBool("VideoFX"))
                {
                    myText.text = "VIDEO FX: FULL";
                }
                else
                {
                    myText.text = "VIDEO FX: LOW";
                }
                break;
            case ButtonType.FPS:
                if (PlayerPrefs.HasKey("FPS"))
                {
                    myText.text = "FPS: " + PlayerPrefs.GetInt("FPS");
                }
                else
                {
                    myText.text = "FPS: -";
                }
                break;
            // bugged, doesn't check dist unless changed
            case ButtonType.CameraDist:
                if (PlayerPrefs.HasKey("maxCameraDistance"))
                {
                    // If the key exists but no GameManager is present, the text is left as it was.
                    if (GameManager.Instance != null)
                    {
                        myText.text = "Camera Distance: " + GameManager.Instance.getCameraDist();

                    }
                }
                else
                {
                    myText.text = "Camera Distance: -";
                }
                break;

            case ButtonType.CameraAngle:
                if (PlayerPrefs.HasKey("CameraAngleName"))
                {
                    myText.text = "CAMERA: " + PlayerPrefs.GetString("CameraAngleName");
                }
                else
                {
                    myText.text = "CAMERA: -";
                }
                break;
        }
    }

    /// <summary>
    /// True when the tutorial is unfinished and the stored current level differs from levelname.
    /// </summary>
    private bool Rajoite(string levelname)
    {
        return (PlayerPrefs.GetString("CurrentLevel") != levelname && !GameManager.Instance.isTutorialDone());
    }
}
