/*
 * Turns contacts with the player, vehicles or objects tagged drag or dynamic into one-shot actions
 * on a list of RageSpline targets. The physics callbacks filter each contact by tr_act and call
 * Activate. Activate walks target_obj once and, for each index, reads the matching entry of the
 * parallel tr_ lists to hide, show, weight, spin or push that target. It also sends mission,
 * checkpoint, weather and camera messages to the main camera. tr_on latches after a pass, so
 * repeated contacts do nothing until every contact has left, and ActivateStart sets up the hidden
 * starting state that a later show action reverses.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerAct : MonoBehaviour
{
    /// <summary>
    /// Latch: 0 lets Activate run a pass, Activate sets it to 1, and the exit callbacks clear it
    /// once no contact remains.
    /// </summary>
    public int tr_on;
    /// <summary>
    /// Set to 1 after the first mission message and never cleared here, so a mission message is
    /// sent at most once per component.
    /// </summary>
    public int mission_on;
    /// <summary>
    /// The same one-shot latch for the checkpoint message.
    /// </summary>
    public int checkpoint_on;
    /// <summary>
    /// Selects what can fire the trigger: 0 means player or vehicle layer, 1 means drag or dynamic
    /// tag, and 2 means either. Any other value, such as 3, matches none of the callbacks.
    /// </summary>
    public int tr_act;
    /// <summary>
    /// Counts filtered trigger overlaps: it goes up on enter and down on exit under the same
    /// filter.
    /// </summary>
    public int Ncontacts;

    /// <summary>
    /// Motor settings reused for every hinge. JointMotor2D is a struct, so after editing it must be
    /// assigned back to the joint's motor.
    /// </summary>
    private JointMotor2D jm;
    /// <summary>
    /// Shared index into the parallel lists, reset to 0 at the start of each pass.
    /// </summary>
    private int index;

    /// <summary>
    /// Target of RotDelay, which applies the index-0 rotation settings to it.
    /// </summary>
    private RageSpline trRot;

    /// <summary>
    /// Per-target settings indexed alongside target_obj, so every list read with [index] needs at
    /// least as many entries as target_obj or the pass throws. A non-zero tr_mass makes a target
    /// dynamic, tr_rot spins it, tr_movx/tr_movy move it, and tr_del 1 shows it while 2 hides it.
    /// </summary>
    public List<int> tr_mass = new List<int>();
    public List<int> tr_rot = new List<int>();
    public List<int> tr_movx = new List<int>();
    public List<int> tr_movy = new List<int>();
    public List<int> tr_del = new List<int>();
    public List<int> tr_hide = new List<int>();
    public List<int> tr_relative = new List<int>();
    public List<bool> tr_one = new List<bool>();
    /// <summary>
    /// Camera entries apply only at the list's last index. The value (0, 0, -1) means leave the
    /// camera where it is.
    /// </summary>
    public List<Vector3> tr_cam_pos = new List<Vector3>();
    public List<int> tr_follow = new List<int>();
    public List<int> tr_gaz = new List<int>();
    public List<RageSpline> target_obj = new List<RageSpline>();
    public List<int> tr_mission = new List<int>();
    public List<int> tr_checkpoint = new List<int>();
    /// <summary>
    /// Weather, rain, lightning and intensity entries fire only when the loop reaches the list's
    /// last index, so only that final entry is ever sent.
    /// </summary>
    public List<float> tr_weather = new List<float>();
    public List<int> tr_speed_time = new List<int>();
    public List<int> tr_rain = new List<int>();
    public List<int> tr_lightning = new List<int>();
    public List<int> tr_intensity = new List<int>();
    List<RageSpline> target_sav = new List<RageSpline>();

    void Start()
    {
        if (tr_act == 3)
        {
          
        }
    }
   
    /// <summary>
    /// Enter and stay both call Activate, which returns at once while tr_on is 1, so stay only
    /// matters after the latch has been cleared.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        if ((col.gameObject.layer == LayerMask.NameToLayer("player") | col.gameObject.layer == LayerMask.NameToLayer("vehicle")) & (tr_act == 0 | tr_act == 2))
        {
            Activate(false);
        }
        if ((col.gameObject.tag == "drag" | col.gameObject.tag == "dynamic") & (tr_act == 1 | tr_act == 2))
        {
            Activate(false);
        }
    }
    void OnCollisionStay2D(Collision2D col)
    {
        if ((col.gameObject.layer == LayerMask.NameToLayer("player") | col.gameObject.layer == LayerMask.NameToLayer("vehicle")) & (tr_act == 0 | tr_act == 2))
        {
            Activate(false);
        }
        if ((col.gameObject.tag == "drag" | col.gameObject.tag == "dynamic") & (tr_act == 1 | tr_act == 2))
        {
            Activate(false);
        }
    }
    void OnCollisionExit2D(Collision2D col)
    {
        // Because | binds tighter than &&, this reads as (player, vehicle, drag or dynamic) && no
        // contacts left, so the latch clears only once the collision has no contact points. Unlike
        // the other callbacks, it ignores tr_act.
        if (col.gameObject.layer == LayerMask.NameToLayer("player") | col.gameObject.layer == LayerMask.NameToLayer("vehicle") |
            col.gameObject.tag == "drag" | col.gameObject.tag == "dynamic" && col.contacts.Length == 0 )
        {
            tr_on = 0;
        }
    }
    void OnTriggerStay2D(Collider2D col)
    {
        if ((col.gameObject.layer == LayerMask.NameToLayer("player") | col.gameObject.layer == LayerMask.NameToLayer("vehicle")) & (tr_act == 0 | tr_act == 2))
        {
            Activate(false); 
        }
        if ((col.gameObject.tag == "drag" | col.gameObject.tag == "dynamic") & (tr_act == 1 | tr_act == 2))
        {
            Activate(false);
        }
    }
    /// <summary>
    /// Each counted enter pairs with a decrement in OnTriggerExit2D under the same filter, so
    /// Ncontacts tracks how many filtered colliders overlap.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if ((col.gameObject.layer == LayerMask.NameToLayer("player") | col.gameObject.layer == LayerMask.NameToLayer("vehicle")) & (tr_act == 0 | tr_act == 2))
        {
            Ncontacts++;
            Activate(false);
        }
        if ((col.gameObject.tag == "drag" | col.gameObject.tag == "dynamic") & (tr_act == 1 | tr_act == 2))
        {
            Ncontacts++;
            Activate(false);
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        if ((col.gameObject.layer == LayerMask.NameToLayer("player") | col.gameObject.layer == LayerMask.NameToLayer("vehicle")) & (tr_act == 0 | tr_act == 2))
        {
            Ncontacts--;          
        }
        if ((col.gameObject.tag == "drag" | col.gameObject.tag == "dynamic") & (tr_act == 1 | tr_act == 2))
        {
            Ncontacts--;
        }
        // Clears the latch when the last overlap leaves. Using <= also covers a count that has
        // gone below zero.
        if (Ncontacts <= 0)
        {
            tr_on = 0;
        }
    }
    /// <summary>
    /// Applies the rotation setup from Activate to trRot, using the index-0 entries of tr_rot and
    /// tr_mass. If the object's only Transform is its own (it has no children), it gets a new
    /// motorised hinge pinned to an EmptyRot instance. Otherwise only the motor of its existing
    /// HingeJoint2D is updated.
    /// </summary>
    public void RotDelay()
    {
        index = 0;
        if(trRot.gameObject.GetComponentsInChildren<Transform>().Length == 1) {
        trRot.gameObject.transform.localEulerAngles = new Vector3(0,0,0);
        trRot.gameObject.SetActive(false);
        Rigidbody2D body = trRot.GetComponent<Rigidbody2D>();
        
        if (!trRot.GetComponent<Rigidbody2D>())
        {
            body = trRot.gameObject.AddComponent<Rigidbody2D>();
            body.mass = 8000;
            body.interpolation = RigidbodyInterpolation2D.Interpolate;
        }

        GameObject prefab = (GameObject)Resources.Load("Sprites/EmptyRot", typeof(GameObject));
        GameObject emRot = Instantiate(prefab, new Vector3(0, 0, 0), prefab.transform.localRotation);
        if (tr_mass[index] == 0)
            emRot.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;

        emRot.transform.parent = body.transform;
        emRot.transform.position = body.transform.position;
        HingeJoint2D hinge = trRot.gameObject.AddComponent<HingeJoint2D>();
        hinge.useMotor = true;
        hinge.connectedBody = emRot.GetComponent<Rigidbody2D>();
        // Motor speed is 100 times the tr_rot entry, in degrees per second, so tr_rot = -2 gives
        // -200, and the sign sets the direction.
        jm.maxMotorTorque = 100000;
        jm.motorSpeed = 100 * tr_rot[index];
        hinge.motor = jm;
            body.gameObject.SetActive(true);
            body.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            HingeJoint2D joint = trRot.gameObject.GetComponent<HingeJoint2D>();
            jm.maxMotorTorque = 10000;
            jm.motorSpeed = 100 * tr_rot[index];
            joint.motor = jm;
        }      

        trRot.reload = true;
    }
    /// <summary>
    /// Puts targets into their starting state before any trigger fires. A tr_hide entry of 1 makes
    /// this trigger's own shape invisible (fill alpha 0) and turns its collider into a trigger. A
    /// tr_del entry of 1 hides that target and disables its collider, so that Activate's tr_del ==
    /// 1 branch can reveal it later.
    /// </summary>
    public void ActivateStart()
    {
        index = 0;
        foreach (RageSpline target in target_obj)
        {
            if (tr_hide[index] == 1)
            {
                this.gameObject.GetComponent<RageSpline>().SetFillColor1(new Color(0, 0, 0, 0));
                this.gameObject.GetComponent<RageSpline>().RefreshMeshInEditor(true, true, false);
                this.gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
                this.gameObject.GetComponent<RageSpline>().reload = true;
            }
            if (tr_del[index] == 1)
            {
                if (target.gameObject.name == "t")
                    target.gameObject.SetActive(false);
                target.Visible = false;
                target.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                Rigidbody2D body = target.GetComponent<Rigidbody2D>();
                
                if (body)
                {
                    // A kinematic body is not moved by gravity or contacts while the target is
                    // hidden.
                    body.isKinematic = true;
                }
                target.reload = true;
            }
            index++;
        }
    }
    /// <summary>
    /// Runs one pass over target_obj unless tr_on is already set. With selfobj true, only entries
    /// whose tr_one is true and whose target is this object's own RageSpline are applied. With
    /// selfobj false, those self entries plus every entry whose tr_one is false are applied.
    /// </summary>
    public void Activate(bool selfobj)
    {
        bool use = true;
        if (tr_on == 0)
        {
            index = 0;
            foreach (RageSpline target in target_obj)
            {
                int use_obj = 0;
                if (this.gameObject.GetComponent<RageSpline>() == target && tr_one[index] == true)
                    use_obj = 1;
                if (tr_one[index] == false)
                    use_obj = 1;
                if (selfobj && tr_one[index] == false)
                    use_obj = 0;

                // The mission id is read at the current index, so the first applied target decides
                // which id is sent.
                if (tr_mission.Count > 0 & mission_on == 0 & use_obj == 1)
                {
                    Camera.main.SendMessage("MissionComplete", tr_mission[index]);
                    mission_on = 1;
                }
                if (tr_checkpoint.Count > 0 & checkpoint_on == 0 & use_obj == 1)
                {
                    Camera.main.SendMessage("CheckpointComplete", gameObject.transform.position);
                    checkpoint_on = 1;
                }
                // GB.speed_time is read from tr_speed_time at the same index, so that list must be
                // at least as long as tr_weather. The weather value is scaled by 0.001 before
                // SetTime, so 1200 becomes 1.2.
                if (tr_weather.Count > 0 & use_obj == 1 && tr_weather.Count - 1 == index)
                {
                    Camera.main.SendMessage("SetTime", tr_weather[index] * 0.001f);
                    GB.speed_time = tr_speed_time[index];
                }
                if (tr_rain.Count > 0 & use_obj == 1 && tr_rain.Count - 1 == index)
                {
                    Camera.main.SendMessage("Rain", tr_rain[index]);
                }
                if (tr_lightning.Count > 0 & use_obj == 1 && tr_lightning.Count - 1 == index)
                {
                    Camera.main.SendMessage("Lightning", tr_lightning[index]);
                }
                if (tr_intensity.Count > 0 & use_obj == 1 && tr_intensity.Count - 1 == index)
                {
                    Camera.main.SendMessage("Intensity", tr_intensity[index]);
                }
                if (tr_cam_pos.Count > 0 & use_obj == 1 && tr_cam_pos.Count - 1 == index)
                {                   
                    // An entry of (5, 2, -10) switches camera follow off and moves the camera
                    // there. An entry of (0, 0, -1) skips the move but still applies follow, gaz
                    // and time scale.
                    if (tr_cam_pos[index] != new Vector3(0, 0, -1))
                    {
                        target.reload = true;
                        GB.CameraFollowOff = true;
                        Camera.main.gameObject.transform.position = tr_cam_pos[index];
                    }
                    
                    if (tr_follow[index] == 1)
                    {
                        GB.CameraFollowOff = false;
                    }
                    if (tr_gaz[index] > 0 )
                    {
                        Camera.main.SendMessage("camera_menu_hide");                      
                    }
                    GB.Gaz = tr_gaz[index];
                    // Restores normal time scale whenever a camera entry is applied.
                    Time.timeScale = 1;
                }      
                // Hide: the target stays in place but becomes invisible and non-colliding, and
                // objects named t are deactivated entirely.
                if (tr_del[index] == 2 & use_obj == 1 )
                {
                    target.Visible = false;
                    target.reload = true;
                    target.gameObject.GetComponent<PolygonCollider2D>().enabled = false;

                    if (target.gameObject.name == "t")
                        target.gameObject.SetActive(false);
                }                
                // Show, the inverse of the hide in ActivateStart: objects named t are reactivated,
                // and others get their visibility, their collider and a moving body back.
                if (tr_del[index] == 1 & use_obj == 1)
                {
                    target.reload = true;
                    if (target.gameObject.name == "t")
                        target.gameObject.SetActive(true);
                    else
                    {
                        target.gameObject.GetComponent<PolygonCollider2D>().enabled = true;
                        target.Visible = true;
                        if (target.GetComponent<Rigidbody2D>()) target.GetComponent<Rigidbody2D>().isKinematic = false;
                    }
                }
                // Gives the target a Rigidbody2D whose mass is the entry, and tags it dynamic so
                // that triggers with tr_act 1 or 2 react to it. A body created here also sets the
                // material's _Reff int to 0.
                if (tr_mass[index] > 0 & use_obj == 1)
                {

                    if (target.gameObject.GetComponent<Rigidbody2D>() == null)
                    {
                        Renderer rend = target.gameObject.GetComponent<Renderer>();
                        rend.material.SetInt("_Reff", 0);
                        Rigidbody2D body = target.gameObject.AddComponent<Rigidbody2D>();
                        body.mass = tr_mass[index];
                        body.interpolation = RigidbodyInterpolation2D.Interpolate;
                        target.tag = "dynamic";
                        target.reload = true;
                    }
                    else
                    {
                        Rigidbody2D body = target.gameObject.GetComponent<Rigidbody2D>();
                        body.mass = tr_mass[index];
                        body.interpolation = RigidbodyInterpolation2D.Interpolate;
                        target.tag = "dynamic";
                        target.reload = true;
                    }
                    // GetComponentsInChildren lists the object's own body first, so index 1 is the
                    // first body found below it, and that body is switched to Dynamic as well.
                    if (target.gameObject.GetComponentsInChildren<Rigidbody2D>().Length > 1 && target.gameObject.GetComponentsInChildren<Rigidbody2D>()[1] != null)
                    {
                        Rigidbody2D childBody = target.gameObject.GetComponentsInChildren<Rigidbody2D>()[1];
                        childBody.bodyType = RigidbodyType2D.Dynamic;
                    }
                }
                // Spins the target. Without a hinge, the target is reset to zero rotation and
                // deactivated. It then gets a body (mass 8000 if new), an EmptyRot anchor placed
                // at its position as a child, and a motorised HingeJoint2D, and is reactivated. If
                // a hinge already exists, only the motor is replaced, with torque 10000 instead of
                // 100000.
                if (tr_rot[index] != 0 & use_obj == 1)
                {
                    if (target.gameObject.GetComponent<HingeJoint2D>() == null)
                    {
                        target.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                        target.gameObject.SetActive(false);
                        Rigidbody2D body = target.GetComponent<Rigidbody2D>();

                        if (!target.GetComponent<Rigidbody2D>())
                        {
                            body = target.gameObject.AddComponent<Rigidbody2D>();
                            body.mass = 8000;
                            body.interpolation = RigidbodyInterpolation2D.Interpolate;
                        }

                        GameObject prefab = (GameObject)Resources.Load("Sprites/EmptyRot", typeof(GameObject));
                        GameObject emRot = Instantiate(prefab, new Vector3(0, 0, 0), prefab.transform.localRotation);
                        // With a tr_mass entry of 0, the anchor body is made static.
                        if (tr_mass[index] == 0)
                            emRot.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;

                        emRot.transform.parent = body.transform;
                        emRot.transform.position = body.transform.position;
                        HingeJoint2D hinge = target.gameObject.AddComponent<HingeJoint2D>();
                        hinge.useMotor = true;
                        hinge.connectedBody = emRot.GetComponent<Rigidbody2D>();
                        jm.maxMotorTorque = 100000;
                        jm.motorSpeed = 100 * tr_rot[index];
                        hinge.motor = jm;
                        body.gameObject.SetActive(true);
                        body.transform.eulerAngles = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        HingeJoint2D joint = target.gameObject.GetComponent<HingeJoint2D>();             
                        jm.maxMotorTorque = 10000;
                        jm.motorSpeed = 100 * tr_rot[index];
                        joint.motor = jm;
                    }
                    target.reload = true;

                }

                // Moves the target when either axis entry is non-zero. Without a ConstantForce2D,
                // the entry is used as a velocity. A body created here is kinematic, gravity-free,
                // rotation-frozen and has mass 10000, so it slides at that speed and contacts do
                // not push it.
                if ((tr_movx[index] != 0 || tr_movy[index] != 0) & use_obj == 1)
                {
                    if (target.gameObject.GetComponent<ConstantForce2D>() == null)
                    {
                        if (target.gameObject.GetComponent<Rigidbody2D>() == null)
                        {
                            Rigidbody2D body = target.gameObject.AddComponent<Rigidbody2D>();
                            body.mass = 10000;
                            body.interpolation = RigidbodyInterpolation2D.Interpolate;
                            target.tag = "dynamic";
                            body.freezeRotation = true;
                            target.reload = true;
                            body.gravityScale = (float)(0);
                            body.velocity = Vector3.zero;
                            body.angularVelocity = 0;
                            body.isKinematic = true;
                            body.useFullKinematicContacts = true;
                            body.velocity = new Vector2(tr_movx[index], tr_movy[index]);
                            // Angular drag 0.06 marks the body as moved here, and the stop branch
                            // below checks for exactly this value.
                            body.angularDrag = 0.06f;
                        }
                        else
                        {
                            Rigidbody2D body = target.gameObject.GetComponent<Rigidbody2D>();
                            body.velocity = new Vector2(tr_movx[index], tr_movy[index]);
                            body.angularDrag = 0.06f;
                        }
                    }
                    else
                    {
                        // With a ConstantForce2D, the entry becomes a force scaled by the body's
                        // mass cast to int, so movx 3 on a 50-mass body gives 150, and any mass
                        // below 1 gives zero. Both forces are cleared first. tr_relative 0 then
                        // sets the world-space force, and any other value sets the local-space
                        // relativeForce.
                        Rigidbody2D body = target.gameObject.GetComponent<Rigidbody2D>();
                        body.gravityScale = (float)(0);
                        int mscale = (int)body.mass;
                        body.angularDrag = 0.06f;
                        ConstantForce2D force = target.gameObject.GetComponent<ConstantForce2D>();
                        force.force = new Vector2(0, 0);
                        force.relativeForce = new Vector2(0, 0);

                        if (tr_relative[index] == 0)
                        {
                            force.force = new Vector2(tr_movx[index] * mscale, tr_movy[index] * mscale);
                        }
                        else
                        {
                            force.relativeForce = new Vector2(tr_movx[index] * mscale, tr_movy[index] * mscale);
                        }

                    }
                }

                  // Stop: an all-zero move entry halts a body that a move branch marked with
                  // angular drag 0.06, and clears a constant force that pushes it. It then lowers the
                  // drag to 0.05, so the same body is not stopped twice.
                  if (tr_movx[index] == 0 & tr_movy[index] == 0 & use_obj == 1 && target.gameObject.GetComponent<Rigidbody2D>()!=null)
                {
                    Rigidbody2D body = target.gameObject.GetComponent<Rigidbody2D>();
                    if (body.angularDrag == 0.06f)
                    {
                        body.velocity = new Vector2(tr_movx[index], tr_movy[index]);
                        if (target.GetComponent<ConstantForce2D>()) target.GetComponent<ConstantForce2D>().force = target.GetComponent<ConstantForce2D>().relativeForce = Vector2.zero;
                        body.angularDrag = 0.05f;
                        // use is always true, so this tests useFullKinematicContacts, which the
                        // move branch sets on bodies it creates. With a mass entry, such a body
                        // becomes dynamic and falls under gravity.
                        if (body.useFullKinematicContacts == use && tr_mass[index] > 0)
                        {
                            body.isKinematic = false;
                            body.freezeRotation = false;
                            body.gravityScale = (float)(1);
                        }
                    }
                }
                index++;
            }
            // Set after the loop, so the whole pass runs once per activation. It stays set until
            // an exit callback clears it.
            tr_on = 1;
        }
    }
    void Update()
    {       
    }
}
