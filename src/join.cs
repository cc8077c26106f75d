/*
 * Breaks the rider's body apart once it falls. Update raises upal when both fixed joints of either
 * pair are gone, or on the z key outside Wunomol; GameUI.CancelConnect can also raise it. The
 * first time upal is seen, Connect_false runs exactly once, guarded by ok_upal. Awake resets the
 * static flags on each scene load.
 */
using UnityEngine;
using UnityEngine.UI;

public class join : MonoBehaviour
{
	public static bool tors = false;
    public GameObject tors_a;
    public GameObject tors_b;
    public GameObject centr;
    public GameObject leg_r_b;
    public GameObject leg_l_b;
    public GameObject dot;
    public GameObject dot2;

    private HingeJoint2D[] Hing;
    private HingeJoint2D[] Hing2;
    private SpringJoint2D[] Spr;
    private SpringJoint2D[] tors_a_springs;
    private SpringJoint2D[] Spr2;
    private HingeJoint2D[] leg_r_b_hinges;
    private HingeJoint2D[] leg_l_b_hinges;
    private DistanceJoint2D[] dj;
    public FrictionJoint2D SprHead;
    public Rigidbody2D rama;
    public FixedJoint2D[] fj = new FixedJoint2D[4];

	public static bool upal = false;
    private bool ok_upal = false;

    private void Awake()
    {
        upal = false;
        tors = false;

        tors_a_springs = tors_a.GetComponents<SpringJoint2D>();

        leg_r_b_hinges = leg_r_b.GetComponents<HingeJoint2D>();
        leg_l_b_hinges = leg_l_b.GetComponents<HingeJoint2D>();
    }

/// <summary>
/// Removes the fixed joints and dots, frees the torso and frame, widens both leg hinges to -5 to
/// 155 degrees, and reparents centr under the torso.
/// </summary>
private void Connect_false() {

        

        upal = true;

        Destroy(fj[0]); 
        Destroy(fj[1]);
        Destroy(fj[2]);
        Destroy(fj[3]);
        Destroy(fj[3]);
        Destroy(dot);
        Destroy(dot2);




        HingeJoint2D tors_b_hinge = tors_b.GetComponent < HingeJoint2D> ();
        if (tors_b_hinge)
        {
            tors_b_hinge.enabled = false;
        }

        HingeJoint2D[] tors_a_hinges = tors_a.GetComponents<HingeJoint2D>();
        // tors_a needs at least two hinges; only the second one is disabled.
        tors_a_hinges[1].enabled = false;

        JointAngleLimits2D leg_r_limits = leg_r_b_hinges[0].limits;
        leg_r_limits.min = -5;
        leg_r_limits.max = 155;
        leg_r_b_hinges[0].limits = leg_r_limits;


        JointAngleLimits2D leg_l_limits = leg_l_b_hinges[0].limits;
        leg_l_limits.min = -5;
        leg_l_limits.max = 155;
        leg_l_b_hinges[0].limits = leg_l_limits;


        rama.GetComponent<HingeJoint2D>().enabled = false;
        rama.angularDrag = 0.05f;
        Destroy(rama.GetComponent<HingeJoint2D>().connectedBody.gameObject);
        // Removes the first two springs on tors_a, so at least two must exist.
        for (int i = 0; i <= 1; i++) {
        
        Destroy(tors_a_springs[i]);
        }



        centr.transform.position = tors_a.transform.position;
        centr.transform.parent = tors_a.transform;
    }

    void Update()
    {


        // Under Unity's bool conversion a destroyed joint counts as false, so losing both joints
        // of a pair counts as a fall.
        if (!fj[0] & !fj[1])
        {
        upal = true;
        }

        if (!fj[2] & !fj[3])
        {
            upal = true;
        }
        if (Input.GetKey("z") & GB.LevelName != "Wunomol") {
            upal = true;
        }
		if(upal & !ok_upal)
        {
			Connect_false();
            ok_upal = true;
        }
    }
}
