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
    private SpringJoint2D[] Spr1;
    private SpringJoint2D[] Spr2;
    private HingeJoint2D[] noglim;
    private HingeJoint2D[] nogflim;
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

        Spr1 = tors_a.GetComponents<SpringJoint2D>();

        noglim = leg_r_b.GetComponents<HingeJoint2D>();
        nogflim = leg_l_b.GetComponents<HingeJoint2D>();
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




        HingeJoint2D TB = tors_b.GetComponent < HingeJoint2D> ();
        if (TB)
        {
            TB.enabled = false;
        }

        HingeJoint2D[] Hrama = tors_a.GetComponents<HingeJoint2D>();
        // tors_a needs at least two hinges; only the second one is disabled.
        Hrama[1].enabled = false;

        JointAngleLimits2D OL = noglim[0].limits;
        OL.min = -5;
        OL.max = 155;
        noglim[0].limits = OL;


        JointAngleLimits2D RL = nogflim[0].limits;
        RL.min = -5;
        RL.max = 155;
        nogflim[0].limits = RL;


        rama.GetComponent<HingeJoint2D>().enabled = false;
        rama.angularDrag = 0.05f;
        Destroy(rama.GetComponent<HingeJoint2D>().connectedBody.gameObject);
        // Removes the first two springs on tors_a, so at least two must exist.
        for (int i = 0; i <= 1; i++) {
        
        Destroy(Spr1[i]);
        }



        centr.transform.position = tors_a.transform.position;
        centr.transform.parent = tors_a.transform;
    }

    void Update()
    {
        bool Trask = true;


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
		if(upal == Trask & !ok_upal)
        {
			Connect_false();
            ok_upal = true;
        }
    }
}
