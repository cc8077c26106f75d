/*
 * Binds editor panels of sliders, toggles, a button and a dropdown to trigger settings stored on
 * the RageSpline objects currently held in Draw_my.object_sel. Each show_ method opens a panel and
 * calls a LoadChange method, which copies the selection's fields into the widgets while the load
 * flag is set. The change listeners registered in Start then copy widget values back to every
 * selected object and relabel the sliders; most slider handlers skip the write while load is true.
 * The joint panel links a selected object named "w" to one or two other selected objects through
 * its o1 and o2 ids, each target's SwSpine collection, and a three-point line drawn by its second
 * LineRenderer. All state is shared through Draw_my's static collections and the fields of the
 * selected objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start dereferences every public widget field, so each must be assigned in the Inspector. Each
/// header group has its own panel GameObject, and hide_trigger switches all five off together.
/// </summary>
public class SliderTrigger : MonoBehaviour {
        [Header ("Trigger")]
        public GameObject SelectTrigger;
        public Slider MASS;
        public Slider ACTIVATE;
        public Button INVERT;
        public Slider BOUNCE;
        public Slider SMOOTH;
        public Slider ROTATE;
        public Slider MOVEX;
        public Slider MOVEY;
        public Slider COLLISION;
        /// <summary>
        /// Stored as tr_del; values 0, 1 and 2 are labelled Nothing, Add Object and Delete Object.
        /// </summary>
        public Slider OBJECT;
        public Toggle HIDETRIGGER;
        public Toggle RELATIVE;

        [Header ("Joint")]
        public GameObject SelectTriggerJoint;
        public Toggle Joint;

        [Header ("Camera")]
        public GameObject SelectTriggerCamera;
        /// <summary>
        /// Stored as tr_gaz; its label is offset by one, as ValueChangeCheckCamera shows.
        /// </summary>
        public Slider GAZ_hel;
        public Button SET_camera;
        public Slider ACTIVATE_camera;
        public Toggle FOLLOW;
        public Toggle HIDECAMERA;

        [Header ("Mission")]
        public GameObject SelectTriggerMission;
        public Slider MISSION_n;
        /// <summary>
        /// The selected option index is stored as mission_n, so option order must match the
        /// SaveJSON.m list that LoadChangeMission builds it from.
        /// </summary>
        public Dropdown MISSION_sel;
        public Slider ACTIVATE_mission;

        [Header ("Weather")]
        public GameObject SelectTriggerWeather;
        public Slider TIME_OF_DAY;
        public Slider ACTIVATE_weather;
        public Slider SPEED_TIME;
        public Toggle HIDEWeather;
        public Toggle RAIN;
        public Toggle LIGHTNING;
        public Slider INTENSITY;

    /// <summary>
    /// True while a LoadChange method or show_trigger_joint pushes object values into the widgets.
    /// Slider.value and Toggle.isOn raise onValueChanged when the value changes, and the handlers
    /// that check this flag then skip writing back to the selection.
    /// </summary>
    bool load;
    /// <summary>
    /// Cached label arrays; element 0 is the first Text found under each slider, inactive ones
    /// included, and it is the one rewritten. Most are fetched again inside the handlers before
    /// use.
    /// </summary>
    Text[] text_MASS;
    Text[] text_ACTIVATE;
    Text[] text_BOUNCE;
    Text[] text_SMOOTH;
    Text[] text_ROTATE;
    Text[] text_MOVEX;
    Text[] text_MOVEY;
    Text[] text_COLLISION;
    Text[] text_ACTIVATE_camera;
    Text[] text_Gaz_hel;
    Text[] text_OBJECT;
    Text[] text_MISSION_n;
    Text[] text_ACTIVATE_mission;
    Text[] text_TIME_OF_DAY;
    Text[] text_ACTIVATE_weather;
    Text[] text_SPEED_TIME;
    Text[] text_weather_intensity;
    /// <summary>
    /// Results of the last scan of the selection: has_switch tells whether an object named "w" was
    /// found, and switchObj holds the last such object. A later scan that finds none leaves
    /// switchObj unchanged.
    /// </summary>
    bool has_switch;
    RageSpline switchObj;

    // Start is called before the first frame update
    void Start ()
    {
        // The physics panel starts hidden; the other four panels are hidden only by hide_trigger.
        SelectTrigger.SetActive (false);

        // Each listener ignores the event argument and rereads all related widgets, so one handler
        // serves many sliders.
        INVERT.onClick.AddListener (invertF);

        MASS.onValueChanged.AddListener (delegate {ValueChangeCheck (); });
        ACTIVATE.onValueChanged.AddListener (delegate {ValueChangeCheck (); });
        BOUNCE.onValueChanged.AddListener (delegate {ValueChangeCheck (); });
        COLLISION.onValueChanged.AddListener (delegate {ValueChangeCheck (); });
        SMOOTH.onValueChanged.AddListener (delegate {ValueChangeCheck (); });
        ROTATE.onValueChanged.AddListener (delegate {ValueChangeCheck (); });
        MOVEX.onValueChanged.AddListener (delegate {ValueChangeCheck (); });
        MOVEY.onValueChanged.AddListener (delegate {ValueChangeCheck (); });
        HIDETRIGGER.onValueChanged.AddListener (delegate {ValueChangeHide(); });
        HIDECAMERA.onValueChanged.AddListener (delegate {ValueChangeHideCamera(); });
        HIDEWeather.onValueChanged.AddListener (delegate {ValueChangeHideWeather(); });
        RAIN.onValueChanged.AddListener (delegate {ValueChangeCheckWeather(); });
        LIGHTNING.onValueChanged.AddListener (delegate {ValueChangeCheckWeather(); });
        INTENSITY.onValueChanged.AddListener (delegate {ValueChangeCheckWeather(); });
        RELATIVE.onValueChanged.AddListener (delegate {ValueChangeRelative();});
        OBJECT.onValueChanged.AddListener (delegate {ValueChangeCheck (); });
        FOLLOW.onValueChanged.AddListener (delegate {ValueChangeFollow();});
        Joint.onValueChanged.AddListener (delegate{ValueChangeJoint();} );
        GAZ_hel.onValueChanged.AddListener (delegate {ValueChangeCheckCamera (); });
        SET_camera.onClick.AddListener (SetCamF);

        ACTIVATE_camera.onValueChanged.AddListener (delegate {ValueChangeCheckCamera (); });

        // The mission activation slider shares ValueChangeCheck with the physics panel; that
        // method picks the slider for tr_activate by whether SelectTriggerMission is active.
        ACTIVATE_mission.onValueChanged.AddListener (delegate {ValueChangeCheck (); });
        MISSION_sel.onValueChanged.AddListener (delegate {MissionF(); });

        TIME_OF_DAY.onValueChanged.AddListener (delegate {ValueChangeCheckWeather (); });
        ACTIVATE_weather.onValueChanged.AddListener (delegate {ValueChangeCheckWeather (); });
        SPEED_TIME.onValueChanged.AddListener (delegate {ValueChangeCheckWeather (); });

        // Cache each label and show the slider's starting value; "#0" rounds to a whole number, so
        // 2.6 shows as 3.
        text_MASS = MASS.transform.GetComponentsInChildren<Text> (true);
        text_MASS[0].text = MASS.value.ToString ("#0");

        text_ACTIVATE = ACTIVATE.transform.GetComponentsInChildren<Text> (true);
        text_ACTIVATE[0].text = ACTIVATE.value.ToString ("#0");

        text_OBJECT = OBJECT.transform.GetComponentsInChildren<Text> (true);
        text_OBJECT[0].text = OBJECT.value.ToString ("#0");

        text_BOUNCE = BOUNCE.transform.GetComponentsInChildren<Text> (true);
        text_BOUNCE[0].text = BOUNCE.value.ToString ("#0");

        text_SMOOTH = SMOOTH.transform.GetComponentsInChildren<Text> (true);
        text_SMOOTH[0].text = SMOOTH.value.ToString ("#0");

        text_MOVEX = MOVEX.transform.GetComponentsInChildren<Text> (true);
        text_MOVEX[0].text = MOVEX.value.ToString ("#0");

        text_MOVEY = MOVEY.transform.GetComponentsInChildren<Text> (true);
        text_MOVEY[0].text = MOVEY.value.ToString ("#0");

        text_COLLISION = COLLISION.transform.GetComponentsInChildren<Text> (true);
        text_COLLISION[0].text = COLLISION.value.ToString ("#0");

        text_ACTIVATE_camera = ACTIVATE_camera.transform.GetComponentsInChildren<Text> (true);
        text_ACTIVATE_camera[0].text = ACTIVATE_camera.value.ToString ("#0");

        text_ACTIVATE_mission = ACTIVATE_mission.transform.GetComponentsInChildren<Text> (true);
        text_ACTIVATE_mission[0].text = ACTIVATE_mission.value.ToString ("#0");

        text_MISSION_n = MISSION_n.transform.GetComponentsInChildren<Text> (true);
        text_MISSION_n[0].text = MISSION_n.value.ToString ("#0");
    }
    /// <summary>
    /// Stores the dropdown index as each selected object's mission_n. The load check keeps
    /// LoadChangeMission's own setting of MISSION_sel.value from writing back.
    /// </summary>
    public void MissionF ()
    {
        if (Draw_my.object_sel.Count > 0 && !load) {
            foreach (RageSpline obj in Draw_my.object_sel) {
                obj.mission_n = MISSION_sel.value;
            }
        }
    }
    /// <summary>
    /// Unity's SendMessage calls set_CamMenu on the components of this GameObject; nothing is sent
    /// with an empty selection or during a load.
    /// </summary>
    public void SetCamF ()
    {
        if (Draw_my.object_sel.Count > 0 && !load) {
            SendMessage ("set_CamMenu");
        }
    }
    /// <summary>
    /// Flips each selected switch: tr_invert goes from 0 to 1, and a second press reaches 2 and
    /// wraps to 0, so it alternates between the two. The o1 and o2 ids are swapped and the line is
    /// redrawn from the new o1, through the object, to the new o2, which needs both ids to index
    /// Draw_my.all_object.
    /// </summary>
    public void invertF ()
    {
        if (Draw_my.object_sel.Count > 0 && !load) {
            foreach (RageSpline obj in Draw_my.object_sel) {
                obj.tr_invert = obj.tr_invert + 1;
                int o1 = obj.o1;
                int o2 = obj.o2;
                obj.o1 = o2;
                obj.o2 = o1;
                LineRenderer[] lineRenderers = obj.GetComponentsInChildren<LineRenderer> ();
                // Index 1 is the second LineRenderer in GetComponentsInChildren order, which
                // counts one on the object itself.
                lineRenderers[1].SetPosition (0, Draw_my.all_object[obj.o1].transform.position);
                lineRenderers[1].SetPosition (1, obj.transform.position);
                lineRenderers[1].SetPosition (2, Draw_my.all_object[obj.o2].transform.position);
                if (obj.tr_invert == 2) {
                    obj.tr_invert = 0;
                }
            }

        }
    }
    /// <summary>
    /// Opens the joint panel and sets the Joint toggle to show whether the selected switch already
    /// points at either selected object. The scan takes the last object named "w" as switchObj, the
    /// first other object's id as ob1, and the first id different from ob1 as ob2; for example ids
    /// 4, 4, 9 give ob1 4 and ob2 9. load stays true while Joint.isOn is set, so ValueChangeJoint
    /// does nothing.
    /// </summary>
    void show_trigger_joint ()
    {
        SelectTriggerJoint.SetActive (true);
        load = true;
        has_switch = false;
        int ob1 = -1, ob2 = -1;

        foreach (RageSpline obj in Draw_my.object_sel) {
            if (obj.name == "w") {
                has_switch = true;
                switchObj = obj;
            } else {
                if (ob1 == -1) {
                    ob1 = obj.id;
                    print ("ob1 " + ob1 + " " + ob2);
                }
                if (ob2 == -1 && ob1 != obj.id) {
                    ob2 = obj.id;
                }
            }
        }
        Joint.isOn = false;
        print ("sw " + switchObj.o1 + " " + ob1 + " " + ob2);
        // The non-short-circuit | evaluates all four comparisons; the toggle turns on if either
        // end matches either selected id.
        if (switchObj.o1 == ob1 | switchObj.o1 == ob2 | switchObj.o2 == ob1 | switchObj.o2 == ob2) {
            Joint.isOn = true;
        }

        load = false;
    }
    /// <summary>
    /// Shows the physics panel and fills it from the selection.
    /// </summary>
    void show_trigger ()
    {
        SelectTrigger.SetActive (true);
        LoadChangePhysic ();
    }
    /// <summary>
    /// The call after loading refreshes the labels; with something selected and load already false,
    /// it also writes the loaded camera values, plus the current physics slider values, back to
    /// every selected object.
    /// </summary>
    void show_trigger_cam ()
    {
        SelectTriggerCamera.SetActive (true);
        LoadChangeCamera ();
        ValueChangeCheckCamera ();
    }
    void show_trigger_mission ()
    {
        SelectTriggerMission.SetActive (true);
        LoadChangeMission ();
    }
    /// <summary>
    /// The closing ValueChangeCheckWeather call also writes the loaded weather values back to all
    /// selected objects, so each of them takes the values of the last one loaded.
    /// </summary>
    void show_trigger_weather ()
    {
        SelectTriggerWeather.SetActive (true);
        LoadChangeWeather ();
        ValueChangeCheckWeather ();
    }
    /// <summary>
    /// Closes all five panels together.
    /// </summary>
    void hide_trigger ()
    {
        SelectTrigger.SetActive (false);
        SelectTriggerJoint.SetActive (false);
        SelectTriggerCamera.SetActive (false);
        SelectTriggerMission.SetActive (false);
        SelectTriggerWeather.SetActive (false);
    }

    /// <summary>
    /// Copies camera fields into the widgets, with any nonzero tr_follow or tr_hide counting as on.
    /// Each pass overwrites the last, so with several objects selected the panel shows the last
    /// one.
    /// </summary>
    public void LoadChangeCamera ()
    {
        load = true;
        foreach (RageSpline obj in Draw_my.object_sel) {
            ACTIVATE_camera.value = obj.tr_activate;
            GAZ_hel.value = obj.tr_gaz;
            if (obj.tr_follow == 0) {
                // ValueChangeFollow and ValueChangeHideCamera do not check load, so a change of
                // these toggles here writes that state to every selected object.
                FOLLOW.isOn = false;
            } else {
                FOLLOW.isOn = true;
            }

            if (obj.tr_hide == 0) {
                HIDECAMERA.isOn = false;
            } else {
                HIDECAMERA.isOn = true;
            }
        }
        load = false;
    }
    /// <summary>
    /// Same pattern for weather fields. The weather slider and rain or lightning handlers check
    /// load and stay quiet, but HIDEWeather's handler does not, so a change of that toggle here
    /// writes tr_hide to every selected object.
    /// </summary>
    public void LoadChangeWeather ()
    {
        load = true;
        foreach (RageSpline obj in Draw_my.object_sel) {
            ACTIVATE_weather.value = obj.tr_activate;
            TIME_OF_DAY.value = obj.tr_time;
            SPEED_TIME.value = obj.tr_speed_time;
            INTENSITY.value = obj.tr_intensity;

            if (obj.tr_rain == 0) {
                RAIN.isOn = false;
            } else {
                RAIN.isOn = true;
            }
            if (obj.tr_lightning == 0) {
                LIGHTNING.isOn = false;
            } else {
                LIGHTNING.isOn = true;
            }
            if (obj.tr_hide == 0) {
                HIDEWeather.isOn = false;
            } else {
                HIDEWeather.isOn = true;
            }
        }
        load = false;
    }

    /// <summary>
    /// Rebuilds the dropdown from the t titles of the SaveJSON.m list on this GameObject's Draw_my
    /// component, so option i is entry i, then selects the object's mission_n. The list is rebuilt
    /// for each selected object and the last object's mission is the one shown.
    /// </summary>
    public void LoadChangeMission ()
    {
        load = true;
        foreach (RageSpline obj in Draw_my.object_sel) {
            ACTIVATE_mission.value = obj.tr_activate;
            MISSION_sel.ClearOptions ();
            List<string> titles = new List<string> ();
            for (int i = 0; i < GetComponent<Draw_my> ().SaveJSON.m.Count; i++) {
                titles.Add (GetComponent<Draw_my> ().SaveJSON.m[i].t);
            }
            MISSION_sel.AddOptions (titles);
            MISSION_sel.RefreshShownValue ();
            MISSION_sel.value = obj.mission_n;

        }
        load = false;
    }
    /// <summary>
    /// Copies physics fields into the widgets; SMOOTH takes VertexDensity, BOUNCE takes bounce and
    /// COLLISION takes coll. The HIDETRIGGER and RELATIVE handlers do not check load, so a toggle
    /// change here writes that state to every selected object.
    /// </summary>
    public void LoadChangePhysic ()
    {
        load = true;

        foreach (RageSpline obj in Draw_my.object_sel) {

            ACTIVATE.value = obj.tr_activate;

            MASS.value = obj.tr_mass;
            ROTATE.value = obj.tr_rot;
            MOVEX.value = obj.tr_movex;
            MOVEY.value = obj.tr_movey;
            OBJECT.value = obj.tr_del;
            print ("DEL OBJ " + obj.tr_del);
            if (obj.tr_hide == 0) {
                HIDETRIGGER.isOn = false;
            } else {
                HIDETRIGGER.isOn = true;
            }
            if (obj.tr_relative == 0) {
                RELATIVE.isOn = false;
            } else {
                RELATIVE.isOn = true;
            }
            BOUNCE.value = obj.bounce;
            COLLISION.value = obj.coll;
            SMOOTH.value = obj.VertexDensity;
        }

        // Slider listeners relabel only when a value changes; if MASS or OBJECT keeps the value it
        // had at Start, the label still shows Start's plain number, so the named texts are set
        // here directly.
        if ((int) MASS.value == 0) {
            text_MASS[0].text = "Static";
        }
        if ((int) OBJECT.value == 0) {
            text_OBJECT[0].text = "Nothing";
        }
        else if ((int) OBJECT.value == 1) {
            text_OBJECT[0].text = "Add Object";
        } else if ((int) OBJECT.value == 2) {
            text_OBJECT[0].text = "Delete Object";
        }

        load = false;
    }
    /// <summary>
    /// Writes the toggle to tr_hide on every selected object as 1 or 0. The three hide handlers
    /// share tr_hide, so the physics, camera and weather panels all edit one field. With nothing
    /// selected the loop does nothing.
    /// </summary>
    public void ValueChangeHide ()
    {
        foreach (RageSpline obj in Draw_my.object_sel) {
            if (HIDETRIGGER.isOn) {
                obj.tr_hide = 1;
            } else {
                obj.tr_hide = 0;
            }
            print ("hhhh t " + obj.tr_hide);
        }
    }
    /// <summary>
    /// Same as ValueChangeHide, for the camera panel's toggle.
    /// </summary>
    public void ValueChangeHideCamera ()
    {
        foreach (RageSpline obj in Draw_my.object_sel) {
            if (HIDECAMERA.isOn) {
                obj.tr_hide = 1;
            } else {
                obj.tr_hide = 0;
            }
            print ("hhhh t " + obj.tr_hide);
        }
    }
    /// <summary>
    /// Same as ValueChangeHide, for the weather panel's toggle.
    /// </summary>
    public void ValueChangeHideWeather ()
    {
        foreach (RageSpline obj in Draw_my.object_sel) {
            if (HIDEWeather.isOn) {
                obj.tr_hide = 1;
            } else {
                obj.tr_hide = 0;
            }
            print ("hhhh t " + obj.tr_hide);
        }
    }
    /// <summary>
    /// Stores RELATIVE as tr_relative 1 or 0 on each selected object, without checking load.
    /// </summary>
    public void ValueChangeRelative ()
    {
        foreach (RageSpline obj in Draw_my.object_sel) {
            if (RELATIVE.isOn) {
                obj.tr_relative = 1;
            } else {
                obj.tr_relative = 0;
            }
            print ("hhhh t " + obj.tr_relative);
        }
    }
    /// <summary>
    /// Stores FOLLOW as tr_follow 1 or 0; it also runs when LoadChangeCamera changes the toggle.
    /// </summary>
    public void ValueChangeFollow ()
    {
        foreach (RageSpline obj in Draw_my.object_sel) {
            if (FOLLOW.isOn) {
                obj.tr_follow = 1;
            } else {
                obj.tr_follow = 0;
            }
        }
    }
    /// <summary>
    /// When on and not loading, attaches the selected switch; when off, calls CancelJointSwitch.
    /// The scan matches show_trigger_joint. An id of 0 in o1 or o2 marks a free end, and each
    /// attachment adds the switch to the target's SwSpine.
    /// </summary>
    public void ValueChangeJoint ()
    {
        if (Joint.isOn & !load) {
            print ("joint");
            has_switch = false;
            int ob1 = -1, ob2 = -1;
            foreach (RageSpline obj in Draw_my.object_sel) {
                if (obj.name == "w") {
                    has_switch = true;
                    switchObj = obj;
                } else {
                    if (ob1 == -1) {
                        ob1 = obj.id;
                    }
                    if (ob2 == -1 && ob1 != obj.id) {
                        ob2 = obj.id;
                    }
                    if (obj.group > 0) {
                        print ("gr " + Draw_my.all_group[obj.group].g[0]);
                    }

                }
            }
            // Case with the switch and one other object. Worked example: with o1 and o2 both 0,
            // selecting object 5 sets o1 to 5; the o2 test then fails because o1 equals 5, so the
            // line runs switch, 5, 5. Selecting object 7 next leaves o1, sets o2 to 7, and both
            // ends are then drawn from all_object.
            if ((ob1 == -1 | ob2 == -1) & has_switch) {
                // Both points start at the switch, so an end that is not filled is drawn at the
                // switch itself.
                Vector3 pos1 = new Vector3 (switchObj.transform.position.x, switchObj.transform.position.y, switchObj.transform.position.z);
                Vector3 pos2 = new Vector3 (switchObj.transform.position.x, switchObj.transform.position.y, switchObj.transform.position.z);

                if (switchObj.o1 == 0) {
                    switchObj.o1 = ob1;
                    pos1 = Draw_my.all_object[ob1].transform.position;
                }
                if (switchObj.o2 == 0 & switchObj.o1 != ob1) {
                    switchObj.o2 = ob1;
                    pos2 = Draw_my.all_object[ob1].transform.position;
                }

                if (switchObj.o1 != 0 & switchObj.o2 != 0) {
                    pos1 = Draw_my.all_object[switchObj.o1].transform.position;
                    pos2 = Draw_my.all_object[switchObj.o2].transform.position;
                }

                // The switch is added to ob1's SwSpine even when this call changed neither end.
                Draw_my.all_object[ob1].SwSpine.Add (switchObj);
                LineRenderer[] lineRenderers = switchObj.GetComponentsInChildren<LineRenderer> ();
                lineRenderers[1].SetPosition (0, pos1);
                lineRenderers[1].SetPosition (1, switchObj.transform.position);
                lineRenderers[1].SetPosition (2, pos2);
                // With only o1 set, the path becomes switch, pos1, pos1, a single segment to the
                // attached object.
                if ((switchObj.o1 != 0) & (switchObj.o2 == 0)) {
                    lineRenderers[1].SetPosition (0, switchObj.transform.position);
                    lineRenderers[1].SetPosition (1, pos1);
                    lineRenderers[1].SetPosition (2, pos1);
                }

                lineRenderers[1].startColor = switchObj.fillColor1;
                lineRenderers[1].endColor = switchObj.fillColor1;
            }
            print ("sss " + ob1 + " fsdf " + ob2);
            // Two objects selected: both ends are overwritten with ob1 and ob2, the switch is
            // added to both SwSpine collections, and the line runs from ob1 through the switch to
            // ob2.
            if (has_switch & (ob1 != -1 & ob2 != -1)) {
                print ("new tr joint");
                switchObj.o1 = ob1;
                switchObj.o2 = ob2;
                Draw_my.all_object[ob1].SwSpine.Add (switchObj);
                Draw_my.all_object[ob2].SwSpine.Add (switchObj);

                LineRenderer[] lineRenderers = switchObj.GetComponentsInChildren<LineRenderer> ();
                lineRenderers[1].SetPosition (0, Draw_my.all_object[ob1].transform.position);
                lineRenderers[1].SetPosition (1, switchObj.transform.position);
                lineRenderers[1].SetPosition (2, Draw_my.all_object[ob2].transform.position);

                lineRenderers[1].startColor = switchObj.fillColor1;
                lineRenderers[1].endColor = switchObj.fillColor1;
            }

        }
        // Turning the toggle off outside a load detaches the switch.
        if (!Joint.isOn & !load) {
            print ("not joint");
            CancelJointSwitch ();
        }
    }
    /// <summary>
    /// Rescans the selection as ValueChangeJoint does and detaches the switch from selected objects
    /// it points to. Each matching end is set to 0, the switch is removed from that object's
    /// SwSpine, and line points move onto the switch; once both ends are 0, all three points sit on
    /// the switch and the line has zero length.
    /// </summary>
    public void CancelJointSwitch ()
    {
        has_switch = false;
        int ob1 = -1, ob2 = -1;
        foreach (RageSpline obj in Draw_my.object_sel) {
            if (obj.name == "w") {
                has_switch = true;
                switchObj = obj;
            } else {
                if (ob1 == -1) {
                    ob1 = obj.id;
                    print ("id " + ob1);
                }
                if (ob2 == -1 && ob1 != obj.id) {
                    ob2 = obj.id;
                    print ("id " + ob1);
                }

            }
        }

        // Both ends are tested against ob1 in turn, so a switch with o1 and o2 both equal to ob1
        // is cleared at both ends.
        if (ob1 != -1) {
            if (switchObj.o1 == ob1) {
                switchObj.o1 = 0;
                LineRenderer[] lineRenderers = switchObj.GetComponentsInChildren<LineRenderer> ();
                lineRenderers[1].SetPosition (0, switchObj.transform.position);

                print ("ooooooo1 " + Draw_my.all_object[ob1].SwSpine.Count);
                Draw_my.all_object[ob1].SwSpine.Remove (switchObj);
                if (switchObj.o2 == 0) {
                    lineRenderers[1].SetPosition (0, switchObj.transform.position);
                    lineRenderers[1].SetPosition (1, switchObj.transform.position);
                    lineRenderers[1].SetPosition (2, switchObj.transform.position);

                }

            }
            if (switchObj.o2 == ob1) {
                switchObj.o2 = 0;
                LineRenderer[] lineRenderers = switchObj.GetComponentsInChildren<LineRenderer> ();
                lineRenderers[1].SetPosition (2, switchObj.transform.position);

                print ("ooooooo2 " + Draw_my.all_object[ob1].SwSpine.Count);
                Draw_my.all_object[ob1].SwSpine.Remove (switchObj);
                if (switchObj.o1 == 0) {
                    lineRenderers[1].SetPosition (0, switchObj.transform.position);
                    lineRenderers[1].SetPosition (1, switchObj.transform.position);
                    lineRenderers[1].SetPosition (2, switchObj.transform.position);
                }
            }
        }
        // For ob2 only one end is cleared, o1 first, and all three points move onto the switch
        // whatever the other end holds.
        if ((ob2 != -1) && (switchObj.o2 == ob2 | switchObj.o1 == ob2)) {
            if (switchObj.o1 == ob2) { switchObj.o1 = 0; } else { switchObj.o2 = 0; }
            Draw_my.all_object[ob2].SwSpine.Remove (switchObj);
            LineRenderer[] lineRenderers = switchObj.GetComponentsInChildren<LineRenderer> ();
            lineRenderers[1].SetPosition (0, switchObj.transform.position);
            lineRenderers[1].SetPosition (1, switchObj.transform.position);
            lineRenderers[1].SetPosition (2, switchObj.transform.position);

        }
        print ("HHHH " + switchObj.o1 + "ewe" + switchObj.o2);
    }

    /// <summary>
    /// Writes the camera activation and GAZ_hel values to each selected object, together with the
    /// current physics sliders for mass, rotation, movement and tr_del, then relabels. Activation 0
    /// to 3 shows as Player, Objects, All and Always; other values keep a number.
    /// </summary>
    public void ValueChangeCheckCamera ()
    {
        if (Draw_my.object_sel.Count > 0 && !load) {
            foreach (RageSpline obj in Draw_my.object_sel) {
                obj.tr_activate = (int) ACTIVATE_camera.value;

                obj.tr_mass = (int) MASS.value;
                obj.tr_rot = (int) ROTATE.value;
                obj.tr_movex = (int) MOVEX.value;
                obj.tr_movey = (int) MOVEY.value;
                obj.tr_del = (int) OBJECT.value;
                obj.tr_gaz = (int) GAZ_hel.value;
            }
        }
        text_ACTIVATE_camera = ACTIVATE_camera.transform.GetComponentsInChildren<Text> (true);
        text_ACTIVATE_camera[0].text = ACTIVATE.value.ToString ("#0");
        if ((int) ACTIVATE_camera.value == 0) {
            text_ACTIVATE_camera[0].text = "Player";
        } else if ((int) ACTIVATE_camera.value == 1) {
            text_ACTIVATE_camera[0].text = "Objects";
        } else if ((int) ACTIVATE_camera.value == 2) {
            text_ACTIVATE_camera[0].text = "All";
        } else if ((int) ACTIVATE_camera.value == 3) {
            text_ACTIVATE_camera[0].text = "Always";
        }

        text_Gaz_hel = GAZ_hel.transform.GetComponentsInChildren<Text> (true);
        // The label shows the value minus 1; 0 reads Nothing, 1 reads Brake, and 4 reads 3.
        text_Gaz_hel[0].text = (GAZ_hel.value - 1).ToString ("#0");
        if ((int) GAZ_hel.value == 0) {
            text_Gaz_hel[0].text = "Nothing";
        } else if ((int) GAZ_hel.value == 1) {
            text_Gaz_hel[0].text = "Brake";
        }

    }
    /// <summary>
    /// Writes weather sliders and toggles to every selected object, RAIN and LIGHTNING as 1 or 0,
    /// then relabels; the activation label uses the same 0 to 3 names as the other panels.
    /// </summary>
    public void ValueChangeCheckWeather ()
    {
        if (Draw_my.object_sel.Count > 0 && !load) {
            foreach (RageSpline obj in Draw_my.object_sel) {
                obj.tr_activate = (int) ACTIVATE_weather.value;
                obj.tr_speed_time = (int) SPEED_TIME.value;
                obj.tr_time = (int) TIME_OF_DAY.value;
                obj.tr_intensity = (int) INTENSITY.value;
                if (RAIN.isOn) {
                    obj.tr_rain = 1;
                } else {
                    obj.tr_rain = 0;
                }
                if (LIGHTNING.isOn) {
                    obj.tr_lightning = 1;
                } else {
                    obj.tr_lightning = 0;
                }
            }
        }
        text_weather_intensity = INTENSITY.transform.GetComponentsInChildren<Text> (true);
        text_weather_intensity[0].text = INTENSITY.value.ToString ("#0");
        text_SPEED_TIME = SPEED_TIME.transform.GetComponentsInChildren<Text> (true);
        text_SPEED_TIME[0].text = SPEED_TIME.value.ToString ("#0");
        text_ACTIVATE_weather = ACTIVATE_weather.transform.GetComponentsInChildren<Text> (true);
        text_ACTIVATE_weather[0].text = ACTIVATE_weather.value.ToString ("#0");
        if ((int) ACTIVATE_weather.value == 0) {
            text_ACTIVATE_weather[0].text = "Player";
        } else if ((int) ACTIVATE_weather.value == 1) {
            text_ACTIVATE_weather[0].text = "Objects";
        } else if ((int) ACTIVATE_weather.value == 2) {
            text_ACTIVATE_weather[0].text = "All";
        } else if ((int) ACTIVATE_weather.value == 3) {
            text_ACTIVATE_weather[0].text = "Always";
        }
        text_TIME_OF_DAY = TIME_OF_DAY.transform.GetComponentsInChildren<Text> (true);
        // A slider value v becomes v / 1000 * 86399 seconds of the day; 500 gives 43199.5 seconds,
        // shown as 11:59:59, and 1000 gives 23:59:59.
        float time = (TIME_OF_DAY.value) / 1000 * 86399f;
        System.TimeSpan t = System.TimeSpan.FromSeconds (time);
        text_TIME_OF_DAY[0].text = string.Format ("{0:00}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);

    }
    /// <summary>
    /// Shared handler for the physics sliders and the mission activation slider. tr_activate comes
    /// from ACTIVATE_mission when the mission panel is active, otherwise from ACTIVATE. BOUNCE,
    /// SMOOTH and COLLISION are only relabelled here, not copied to the objects.
    /// </summary>
    public void ValueChangeCheck ()
    {
        if (Draw_my.object_sel.Count > 0 && !load) {
            foreach (RageSpline obj in Draw_my.object_sel) {
                obj.tr_activate = (int) (SelectTriggerMission.activeSelf ? ACTIVATE_mission : ACTIVATE).value;

                obj.tr_mass = (int) MASS.value;
                obj.tr_rot = (int) ROTATE.value;
                obj.tr_movex = (int) MOVEX.value;
                obj.tr_movey = (int) MOVEY.value;
                obj.tr_del = (int) OBJECT.value;
            }
        }

        // Labels are looked up again before writing; names replace numbers for MASS 0 (Static),
        // activation 0 to 3 and OBJECT 0 to 2.
        text_MASS = MASS.transform.GetComponentsInChildren<Text> (true);
        text_MASS[0].text = MASS.value.ToString ("#0");
        if ((int) MASS.value == 0) {
            text_MASS[0].text = "Static";
        }
        text_ACTIVATE = ACTIVATE.transform.GetComponentsInChildren<Text> (true);
        text_ACTIVATE[0].text = ACTIVATE.value.ToString ("#0");
        if ((int) ACTIVATE.value == 0) {
            text_ACTIVATE[0].text = "Player";
        } else if ((int) ACTIVATE.value == 1) {
            text_ACTIVATE[0].text = "Objects";
        } else if ((int) ACTIVATE.value == 2) {
            text_ACTIVATE[0].text = "All";
        } else if ((int) ACTIVATE.value == 3) {
            text_ACTIVATE[0].text = "Always";
        }
        text_ACTIVATE_mission = ACTIVATE_mission.transform.GetComponentsInChildren<Text> (true);
        text_ACTIVATE_mission[0].text = ACTIVATE_mission.value.ToString ("#0");
        if ((int) ACTIVATE_mission.value == 0) {
            text_ACTIVATE_mission[0].text = "Player";
        } else if ((int) ACTIVATE_mission.value == 1) {
            text_ACTIVATE_mission[0].text = "Objects";
        } else if ((int) ACTIVATE_mission.value == 2) {
            text_ACTIVATE_mission[0].text = "All";
        } else if ((int) ACTIVATE_mission.value == 3) {
            text_ACTIVATE_mission[0].text = "Always";
        }

        text_OBJECT = OBJECT.transform.GetComponentsInChildren<Text> (true);
        text_OBJECT[0].text = OBJECT.value.ToString ("#0");
        if ((int) OBJECT.value == 0) {
            text_OBJECT[0].text = "Nothing";
        }
        else if ((int) OBJECT.value == 1) {
            text_OBJECT[0].text = "Add Object";
        } else if ((int) OBJECT.value == 2) {
            text_OBJECT[0].text = "Delete Object";
        }

        text_BOUNCE = BOUNCE.transform.GetComponentsInChildren<Text> (true);
        text_BOUNCE[0].text = BOUNCE.value.ToString ("#0");

        text_SMOOTH = SMOOTH.transform.GetComponentsInChildren<Text> (true);
        text_SMOOTH[0].text = SMOOTH.value.ToString ("#0");

        text_ROTATE = ROTATE.transform.GetComponentsInChildren<Text> (true);
        text_ROTATE[0].text = ROTATE.value.ToString ("#0");

        text_MOVEX = MOVEX.transform.GetComponentsInChildren<Text> (true);
        text_MOVEX[0].text = MOVEX.value.ToString ("#0");

        text_MOVEY = MOVEY.transform.GetComponentsInChildren<Text> (true);
        text_MOVEY[0].text = MOVEY.value.ToString ("#0");

        text_COLLISION = COLLISION.transform.GetComponentsInChildren<Text> (true);
        text_COLLISION[0].text = COLLISION.value.ToString ("#0");
    }

    // Update is called once per frame
    void Update ()
    {

    }
}
