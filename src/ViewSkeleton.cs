/*
 * Rig setup helper for a character skeleton. It draws the rig's _par nodes as gizmos. On Reset, it
 * sets the root's scale, rotation and position, gives each skinned mesh its material and sorting
 * order, and pins each _par node to a matching physics part with a FixedJoint2D. Parts are matched
 * by name, so a p_ name built from each node must exist as an active scene object.
 */
using UnityEngine;

public class ViewSkeleton : MonoBehaviour
{
    public Transform rootNode;
    public Transform[] childNodes;

    bool show = false;

    /// <summary>
    /// Draws a line from each _par node to its parent plus a small cube, green when the name
    /// contains cl and blue otherwise. Null entries and r_leg_a_par are skipped, and every drawn
    /// node needs a parent.
    /// </summary>
    void OnDrawGizmos()
    {

        foreach (Transform node in childNodes)
        if (node && node.name.Contains("_par") && !node.name.Contains("r_leg_a_par"))
        {
            Gizmos.color = Color.blue;
                if (node.name.Contains("cl"))
                    Gizmos.color = Color.green;
                Gizmos.DrawLine(node.position, node.parent.position);
                Gizmos.DrawCube(node.position, new Vector3(0.05f, 0.05f, 0.05f));

        
        }
            else
        {

        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            show = true;
        }
    }

   

    /// <summary>
    /// Refills childNodes with every Transform under rootNode, the root itself included, before
    /// setting the root's fixed transform.
    /// </summary>
    public void Reset()
    {

        childNodes = rootNode.GetComponentsInChildren<Transform>();
        print("-----------------------" + rootNode.name);
        rootNode.transform.localScale = new Vector3(5.26315784f, 5.26315784f, 1.0f);

        Quaternion fromTo = Quaternion.Euler(0, 180, 0);

        rootNode.transform.localRotation = fromTo;

        rootNode.transform.localPosition = new Vector3(-1.41f, 7.21f, 0);

        foreach (Transform node in childNodes)
        {

            if (node.GetComponent<SkinnedMeshRenderer>())
            {

                string nam = node.name;
                // Loads the material from Resources/Materials using the node's own name.
                node.GetComponent<Renderer>().material = Resources.Load("Materials/" + nam, typeof(Material)) as Material;


                // The partner is p_ plus the node name, with a few fixed exceptions, and its
                // sorting order is copied onto the node on the player layer. l_leg_t is skipped.
                // GameObject.Find returns null when no active object has that name, so a missing
                // partner throws here.
                string partnerName = "p_" + nam;
                if (nam == "hel_a")
                {
                    partnerName = "p_Head";
                }
                if (nam == "hel_b")
                {
                    partnerName = "p_Tors_a";
                }
                if (nam == "hel_c")
                {
                    partnerName = "p_Tors_b";
                }
                if (nam == "rubaha")
                {
                    partnerName = "p_cl_d";
                }
                if (nam == "volos")
                {
                    partnerName = "p_hair_b";
                }
                print("NAME1  " + node.name + "NAME1  new " + partnerName);
                if (nam != "l_leg_t")
                {

                    Renderer ren = GameObject.Find(partnerName).GetComponent<Renderer>();
                    node.GetComponent<Renderer>().sortingLayerName = "player";
                    node.GetComponent<Renderer>().sortingOrder = ren.sortingOrder;

                    print("NAME  " + nam + "cccc  " + ren);
                }
            }

            // For a node named l_arm_par, the body looked up is p_l_arm, while l_Tors_b_par and
            // hair_par map to fixed names. An existing FixedJoint2D is removed first so that the
            // joint is replaced rather than doubled. Adding the joint also adds a Rigidbody2D if
            // the node has none.
            if (node.name.Contains("_par"))
            {

                DestroyImmediate(node.gameObject.GetComponent("FixedJoint2D"));



                string partnerName = "p_" + node.name.Replace("_par", string.Empty);
                if (node.name == "l_Tors_b_par")
                {
                    partnerName = "p_Tors_b";
                }
                if(node.name == "hair_par")
                {
                  partnerName = "p_Head";
                }
                print(partnerName);
                Rigidbody2D partnerBody = GameObject.Find(partnerName).GetComponent<Rigidbody2D>();


                FixedJoint2D joint = node.gameObject.AddComponent<FixedJoint2D>();
                joint.connectedBody = partnerBody;
                Rigidbody2D body = node.gameObject.GetComponent<Rigidbody2D>();
                
                body.interpolation = RigidbodyInterpolation2D.Interpolate;
                // A near-zero mass lets the node follow its joint while barely pulling on the body
                // it is pinned to.
                body.mass = 0.0001f;
                body.angularDrag = 0;

            }


        }

    }

}
