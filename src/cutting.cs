/*
 * Watches the character's 2D hinge joints every frame. When one carries more force than its
 * threshold, the limb is severed there: its hinges are disabled and moved to layer 0, the fixed or
 * friction joints tied to that part are switched off, and the skinned meshes on both sides are
 * rebuilt with remapped bone indices. A bone may also be reparented to this object, and hidden
 * child objects are activated. AddObj fills the Skin, joint and Bone arrays by name, Start copies
 * them into name-keyed dictionaries, and Update and Cutter then reach every part through those
 * names.
 */
using UnityEngine;
using System.Collections.Generic;

public class cutting : MonoBehaviour {

	/// <summary>
	/// Thresholds in the units of HingeJoint2D.reactionForce. Update compares each one with the
	/// reaction force magnitude of the hinge with the matching name, e.g. ForceRLegB against
	/// p_r_leg_b.
	/// </summary>
	public float ForceHead, ForceTors, ForceRArmA, ForceLArmA, ForceRArmB, ForceLArmB,ForceRArmC, ForceLArmC,ForceRLegA , ForceLLegA, ForceRLegB, ForceLLegB, ForceRLegC, ForceLLegC;
	/// <summary>
	/// Cutter activates inactive descendants of this object by their position in its child
	/// Transform list, so reordering its hierarchy changes which objects appear.
	/// </summary>
	public GameObject obj_Tors_a;
	/// <summary>
	/// Skin, joint and Bone are filled by AddObj in the order of the name lists, then keyed by
	/// GameObject name in Start. Dictionary.Add throws on a duplicate key, so names must be unique
	/// within each array.
	/// </summary>
	public SkinnedMeshRenderer[] Skin;
	public HingeJoint2D[] joint;
	public GameObject[] Bone;
	private float mm;
	/// <summary>
	/// Objects holding the SkinnedMeshRenderers whose bone weights Cutter rewrites; Cutter also
	/// reads sk["hel_b"] directly.
	/// </summary>
	private string[] add_objects = new string[] {"hel_a","hel_b","hel_c", "l_arm_a","l_arm_b","l_arm_c",
		"r_arm_a","r_arm_b","r_arm_c","l_leg_t","l_leg_a","l_leg_b","l_leg_c","r_leg_a","r_leg_b","r_leg_c",
		"volos","rubaha"
	};
	/// <summary>
	/// Fourteen hinge objects, matching the fourteen Force thresholds and the fourteen checks in
	/// Update.
	/// </summary>
	private string[] add_physic = new string[] {"p_Head","p_Tors_b","p_l_arm_a","p_l_arm_b","p_l_arm_c","p_r_arm_a","p_r_arm_b",
		"p_r_arm_c","p_l_leg_a","p_l_leg_b","p_l_leg_c","p_r_leg_a","p_r_leg_b","p_r_leg_c"};
	/// <summary>
	/// Cutter builds the key as obj1 + "_par", so each piece it reparents needs an entry here; for
	/// example "r_leg_c" needs "r_leg_c_par".
	/// </summary>
	private string[] add_bone = new string[]{"l_arm_b_par","l_arm_c_par","r_arm_b_par","r_arm_c_par","l_leg_a_par","l_leg_b_par","l_leg_c_par",
		"r_leg_b_par","r_leg_c_par","Head_par","Tors_a_par"};
	/// <summary>
	/// Built in Start from the public arrays; Update and Cutter throw KeyNotFoundException if a
	/// name they use is missing.
	/// </summary>
	private Dictionary<string, SkinnedMeshRenderer> sk = new Dictionary<string, SkinnedMeshRenderer>();
	private Dictionary<string,HingeJoint2D> j = new Dictionary<string,HingeJoint2D>();
	private Dictionary<string,GameObject> b = new Dictionary<string, GameObject>();


	/// <summary>
	/// Cutter disables entry 0 on the hel_a cut and entry 1 on the hel_c cut, so at least two
	/// entries are needed.
	/// </summary>
	public FrictionJoint2D[] Frictionjoint;
	/// <summary>
	/// Indexed 0 to 3 by Fixed_off and by the hel_a and hel_c cuts, so at least four entries are
	/// needed.
	/// </summary>
	public FixedJoint2D[] FixedJoint;


	/// <summary>
	/// Runs from the component's context menu. GameObject.Find returns null for inactive or missing
	/// objects, and the GetComponent call on that null then throws, so every listed object must be
	/// active.
	/// </summary>
	[ContextMenu("Добавить объекты :)")]
	void AddObj ()
	{
		Skin = new  SkinnedMeshRenderer[add_objects.Length];
		for (int i = 0; i < add_objects.Length; i++) {
			GameObject go = GameObject.Find (add_objects [i]);
			Skin [i] = go.GetComponent<SkinnedMeshRenderer> ();
		}
		joint = new  HingeJoint2D[add_physic.Length];
		for (int i = 0; i < add_physic.Length; i++) {
			GameObject go = GameObject.Find (add_physic [i]);
			joint [i] = go.GetComponent<HingeJoint2D> ();
		}
		Bone = new  GameObject[add_bone.Length];
		for (int i = 0; i < add_bone.Length; i++) {
			GameObject go = GameObject.Find (add_bone [i]);
			Bone [i] = go;
		}
		obj_Tors_a = GameObject.Find ("p_Tors_a");
	}


	// Use this for initialization
		void Start ()
		{ 


		// Needs the arrays already filled, since a null entry throws on go.name. Setting _Reff on
		// sharedMaterial changes the material shared by every renderer that uses it.
		foreach (SkinnedMeshRenderer go in Skin) {
				sk.Add (go.name, go);
				go.sharedMaterial.SetInt ("_Reff", 0);
				
			}
		foreach (HingeJoint2D go in joint) {
			j.Add (go.name, go);
		}
		foreach (GameObject go in  Bone) {
			b.Add (go.name, go);
		}
			
		}
		// Обрезка
		void Cutter0 ()
		{
			//перестраиваем риги
			Mesh m = sk ["r_arm_b"].sharedMesh;
			// Mesh.boneWeights returns a copy, so edits reach a mesh only when assigned to a new
			// one below. Every r_arm_b vertex with index 0 in slot 0 or 1 moves to 1, while
			// r_arm_a gets both slots forced to 0.
			BoneWeight[] wetghts = m.boneWeights;
			for (int i = 0; i < wetghts.Length; i++) {
				if (wetghts [i].boneIndex0 == 0) {
					wetghts [i].boneIndex0 = 1;
				}
				if (wetghts [i].boneIndex1 == 0) {
					wetghts [i].boneIndex1 = 1;
				}
			}
			// Применяем изменения
			Mesh newMesh = new Mesh ();
			// The new mesh carries only vertices, bind poses, bone weights, UVs and triangles,
			// with normals recomputed; assigning it to sharedMesh leaves the source mesh
			// untouched.
			newMesh.vertices = m.vertices;
			newMesh.bindposes = m.bindposes;
			newMesh.boneWeights = wetghts;
			newMesh.uv = m.uv;
			newMesh.triangles = m.triangles;
			newMesh.RecalculateNormals ();
			sk ["r_arm_b"].sharedMesh = newMesh;
		//перестраиваем риги
			Mesh m1 = sk ["r_arm_a"].sharedMesh;
			BoneWeight[] wetghts1 = m1.boneWeights;
			for (int i = 0; i < wetghts1.Length; i++) {
				wetghts1 [i].boneIndex0 = 0;
				wetghts1 [i].boneIndex1 = 0;
			}
			//Применяем изменения
			Mesh newMesh1 = new Mesh ();
			newMesh1.vertices = m1.vertices;
			newMesh1.bindposes = m1.bindposes;
			newMesh1.boneWeights = wetghts1;
			newMesh1.uv = m1.uv;
			newMesh1.triangles = m1.triangles;
			newMesh1.RecalculateNormals ();
			sk ["r_arm_a"].sharedMesh = newMesh1;
		//Отключение
		HingeJoint2D[] hinges = j ["p_r_arm_b"].gameObject.GetComponents<HingeJoint2D> ();
			// Needs at least two HingeJoint2D components on p_r_arm_b, or the index throws.
			hinges [0].enabled = false;
			hinges [1].enabled = false;
			print (hinges.Length);
		//включение
			Transform[] tr = j ["p_r_arm_a"].GetComponentsInChildren<Transform> (true);
			// Index 0 of GetComponentsInChildren is the object's own Transform, so index 1 is its
			// first descendant; passing true includes inactive ones, which lets SetActive(true)
			// reveal a hidden child.
			tr [1].gameObject.SetActive (true);
			tr = j ["p_r_arm_b"].GetComponentsInChildren<Transform> (true);
			tr [1].gameObject.SetActive (true);

		}

	void Fixed_off(string obj1)
	{
		// Maps the name to a slot by substring: r_arm to 0, l_arm to 1, r_leg to 2, l_leg to 3.
		// For example, "l_leg_c" disables FixedJoint[3], and "hel_a" changes nothing.
		if (obj1.Contains ("r_arm")) {
			FixedJoint [0].enabled = false;
		}
		if (obj1.Contains ("l_arm")) {
			FixedJoint [1].enabled = false;
		}
		if (obj1.Contains ("r_leg")) {
			FixedJoint [2].enabled = false;
		}
		if (obj1.Contains ("l_leg")) {
			FixedJoint [3].enabled = false;
		}

	}
	/// <summary>
	/// obj1 and obj2 are sk keys of the two meshes at the joint, and physic_obj is the j key of its
	/// hinge. Hinge names containing "arm_a" only switch off joints and reveal a torso child; all
	/// others rebuild both meshes and then disable the hinges.
	/// </summary>
	void Cutter(string obj1,string obj2, string physic_obj)
	{
		if (physic_obj.Contains ("arm_a")) {
			HingeJoint2D[] hinges = j [physic_obj].gameObject.GetComponents<HingeJoint2D> ();
			hinges [0].enabled = false;
			hinges [0].gameObject.layer = 0;
			// For example, "p_l_arm_a" becomes "p_l_arm_c", whose second hinge, if present, is
			// disabled too.
			string physic_objc = physic_obj.Replace ("arm_a","arm_c");

			hinges = j [physic_objc].gameObject.GetComponents<HingeJoint2D> ();
			if (hinges.Length > 1) {
				hinges [1].enabled = false;
				hinges [1].gameObject.layer = 0;
			}
			Fixed_off (obj1);
			Transform[] tr = obj_Tors_a.GetComponentsInChildren<Transform> (true);
			// Index 5 is the fifth descendant of obj_Tors_a in hierarchy order, so that object
			// needs at least six Transforms.
			tr [5].gameObject.SetActive (true);
	

		} else {
//устанавливаем кости объекта на место в зависимости от направления обрезки
			if (!obj1.Contains ("leg_a") && !obj1.Contains ("hel")) {
			// Skipped for leg_a and hel names. For "r_arm_c", the bone "r_arm_c_par" is moved
			// under this object; setting Transform.parent keeps its world pose.
			b [obj1 + "_par"].transform.parent = this.transform;
			}

			//перестраиваем риги
		Mesh m = sk [obj1].sharedMesh;
			// The blocks below are chosen by substring of obj1 and only change bone index slots;
			// the weight values stay as they were.
			BoneWeight[] wetghts = m.boneWeights;
			if (obj1.Contains ("hel_a")) {
				for (int i = 0; i < wetghts.Length; i++) {
					// For example, a vertex with boneIndex0 4 or 5 ends on 3, boneIndex1 0 or 2
					// ends on 3, and boneIndex2 6 ends on 3.
					if (wetghts [i].boneIndex0 == 4) {
						wetghts [i].boneIndex0 = 3;
					}
					if (wetghts [i].boneIndex0 == 5) {
						wetghts [i].boneIndex0 = 3;
					}
					if (wetghts [i].boneIndex0 == 3) {
						wetghts [i].boneIndex0 = 3;
					}
					if (wetghts [i].boneIndex1 == 0) {
						wetghts [i].boneIndex1 = 3;
					}
					if (wetghts [i].boneIndex1 == 2) {
						wetghts [i].boneIndex1 = 3;
					}
					if (wetghts [i].boneIndex2 == 6) {
						wetghts [i].boneIndex2 = 3;
					}

				}
				Frictionjoint[0].enabled =false;
				FixedJoint [0].enabled = false;
				FixedJoint [1].enabled = false;
				FixedJoint [2].enabled = false;
				FixedJoint [3].enabled = false;
				// Calls Connect_false on components of this GameObject; with the default options
				// Unity logs an error if none defines it.
				SendMessage("Connect_false");
				Transform[] tr = obj_Tors_a.GetComponentsInChildren<Transform> (true);
				tr [1].gameObject.SetActive (true);
				tr = j ["p_Head"].GetComponentsInChildren<Transform> (true);
				tr [1].gameObject.SetActive (true);
			}



			if (obj1.Contains ("hel_c")) {
				for (int i = 0; i < wetghts.Length; i++) {
					if (wetghts [i].boneIndex0 == 1) {
						wetghts [i].boneIndex0 = 0;
					}
					if (wetghts [i].boneIndex1 == 1) {
						wetghts [i].boneIndex1 = 0;
					}
					if (wetghts [i].boneIndex2 == 1) {
						wetghts [i].boneIndex2 = 0;
					}
					if (wetghts [i].boneIndex2 == 7) {
						wetghts [i].boneIndex2 = 7;
					}
					// After the remaps, slots 2 and 3 are set to 0 for every vertex.
					wetghts [i].boneIndex2 =0;
					wetghts [i].boneIndex3 =0;

				}
				Frictionjoint[1].enabled =false;
				FixedJoint [0].enabled = false;
				FixedJoint [1].enabled = false;
				FixedJoint [2].enabled = false;
				FixedJoint [3].enabled = false;
				SendMessage("Connect_false");
				Transform[] tr = obj_Tors_a.GetComponentsInChildren<Transform> (true);
				tr [3].gameObject.SetActive (true);
				tr = j ["p_Tors_b"].GetComponentsInChildren<Transform> (true);
				tr [1].gameObject.SetActive (true);
			}

			if (obj1.Contains ("arm_c")) {
				for (int i = 0; i < wetghts.Length; i++) {
					if (wetghts [i].boneIndex0 == 0) {
						wetghts [i].boneIndex0 = 1;
					}
					if (wetghts [i].boneIndex1 == 1) {
						wetghts [i].boneIndex1 = 2;
					}
				}
				Fixed_off (obj1);
				// Reveals a child on the same side's upper hinge: "r_arm_c" uses p_r_arm_b and
				// "l_arm_c" uses p_l_arm_b.
				string joint_name = "p_r_arm_b";
				if (obj1.Contains ("l_arm_c")) {
					joint_name = "p_l_arm_b";
				}
				Transform[] tr = j [joint_name].GetComponentsInChildren<Transform> (true);
				tr [1].gameObject.SetActive (true);
			}
			// Arm_b pieces and l_leg_b share the same 0-to-1 remap in slots 0 and 1; only arm
			// pieces also reveal a child of the same side's arm_a hinge.
			if (obj1.Contains ("arm_b") || obj1.Contains("l_leg_b")) {
				for (int i = 0; i < wetghts.Length; i++) {
					if (wetghts [i].boneIndex0 == 0) {
						wetghts [i].boneIndex0 = 1;
					}
					if (wetghts [i].boneIndex1 == 0) {
						wetghts [i].boneIndex1 = 1;
					}
				}
				Fixed_off (obj1);
				if (obj1.Contains ("_arm_b")) {
					string joint_name = "p_r_arm_a";
					if (obj1.Contains ("l_arm_b")) {
						joint_name = "p_l_arm_a";
					}
					Transform[] tr = j [joint_name].GetComponentsInChildren<Transform> (true);
					tr [1].gameObject.SetActive (true);
				}
			}
			// правый и левый
			if (obj1.Contains ("l_leg_a")) {
				// No Fixed_off call follows for either leg_a, so those cuts leave the fixed joints
				// enabled.
				for (int i = 0; i < wetghts.Length; i++) {
					if (wetghts [i].boneIndex0 == 3) {
						wetghts [i].boneIndex0 = 0;
					}
					if (wetghts [i].boneIndex1 == 3) {
						wetghts [i].boneIndex1 = 0;
					}
				}

			}

			if (obj1.Contains ("l_leg_c")) {
				for (int i = 0; i < wetghts.Length; i++) {
					if (wetghts [i].boneIndex0 == 1) {
						wetghts [i].boneIndex0 = 2;
					}
					if (wetghts [i].boneIndex1 == 1) {
						wetghts [i].boneIndex1 = 2;
					}
				}
				Fixed_off (obj1);
			}


			// The right-leg chain steps 0 to 7 for leg_a, 7 to 8 for leg_b and 8 to 9 for leg_c,
			// in slots 0 and 1.
			if(obj1.Contains("r_leg_a")) {
				for (int i = 0; i < wetghts.Length; i++) {
					if (wetghts [i].boneIndex0 == 0) {
						wetghts [i].boneIndex0 = 7;
					}
					if (wetghts [i].boneIndex1 == 0) {
						wetghts [i].boneIndex1 = 7;
					}
				}
			}




			if (obj1.Contains ("r_leg_b")) {
				for (int i = 0; i < wetghts.Length; i++) {
					if (wetghts [i].boneIndex0 == 7) {
						wetghts [i].boneIndex0 = 8;
					}
					if (wetghts [i].boneIndex1 == 7) {
						wetghts [i].boneIndex1 = 8;
					}
				}
				Fixed_off (obj1);
			}


			if (obj1.Contains ("r_leg_c")) {
				for (int i = 0; i < wetghts.Length; i++) {
					if (wetghts [i].boneIndex0 == 8) {
						wetghts [i].boneIndex0 = 9;
					}
					if (wetghts [i].boneIndex1 == 8) {
						wetghts [i].boneIndex1 = 9;
					}
				}
				Fixed_off (obj1);
			}

			// Применяем изменения
			Mesh newMesh = new Mesh ();
			// The obj1 remaps take effect only through this assignment.
			newMesh.vertices = m.vertices;
			newMesh.bindposes = m.bindposes;
			newMesh.boneWeights = wetghts;
			newMesh.uv = m.uv;
			newMesh.triangles = m.triangles;
			newMesh.RecalculateNormals ();
			sk [obj1].sharedMesh = newMesh;

			// obj2 has its own rules; for the hel_a cut, index 3 in any slot becomes 2.
			Mesh m1 = sk [obj2].sharedMesh;
			BoneWeight[] wetghts1 = m1.boneWeights;

			if (obj1 == "hel_a") {
				for (int i = 0; i < wetghts1.Length; i++) {
					if (wetghts1 [i].boneIndex0 == 3) {
						wetghts1 [i].boneIndex0 = 2;
					}
					if (wetghts1 [i].boneIndex1 == 3) {
						wetghts1 [i].boneIndex1 = 2;
					}
					if (wetghts1 [i].boneIndex2 == 3) {
						wetghts1 [i].boneIndex2 = 2;
					}
					if (wetghts1 [i].boneIndex3 == 3) {
						wetghts1 [i].boneIndex3 = 2;
					}

				}
			}
			if (obj1 == "hel_c") {
				for (int i = 0; i < wetghts1.Length; i++) {
					if (wetghts1 [i].boneIndex0 == 1) {
						wetghts1 [i].boneIndex0 = 2;
					}
					if (wetghts1 [i].boneIndex0 == 6) {
						wetghts1 [i].boneIndex0 = 2;
					}
					if (wetghts1 [i].boneIndex0 == 3) {
						wetghts1 [i].boneIndex0 = 2;
					}
					if (wetghts1 [i].boneIndex1 == 1) {
						wetghts1 [i].boneIndex1 = 2;
					}
					if (wetghts1 [i].boneIndex1 == 6) {
						wetghts1 [i].boneIndex1 = 2;
					}
					if (wetghts1 [i].boneIndex1 == 6) {
						wetghts1 [i].boneIndex1 = 2;
					}
					if (wetghts1 [i].boneIndex2 == 1) {
						wetghts1 [i].boneIndex2 = 2;
					}
					if (wetghts1 [i].boneIndex2 == 6) {
						wetghts1 [i].boneIndex2 = 2;
					}
					if (wetghts1 [i].boneIndex2 == 3) {
						wetghts1 [i].boneIndex2 = 2;
					}
					if (wetghts1 [i].boneIndex3 == 7) {
						wetghts1 [i].boneIndex3 = 2;
					}
					// The hel_c cut ends with every obj2 vertex on index 2 in all four slots.
					wetghts1 [i].boneIndex0 =2 ;
					wetghts1 [i].boneIndex1 = 2;
					wetghts1 [i].boneIndex2 = 2;
					wetghts1 [i].boneIndex3 = 2;
				}
			}


			if (obj1.Contains ("arm_c")) {
				for (int i = 0; i < wetghts1.Length; i++) {
						wetghts1 [i].boneIndex0 = 1;
						wetghts1 [i].boneIndex1 = 1;
				}
			}
			if (obj1.Contains ("arm_b")  || obj1.Contains("l_leg_b")) {
				for (int i = 0; i < wetghts1.Length; i++) {
					wetghts1 [i].boneIndex0 = 0;
					wetghts1 [i].boneIndex1 = 0;
				}
			}
			// Only the l_leg_a call passes "l_leg_t", and every vertex of that mesh gets index 3
			// in slots 0 and 1.
			if (obj2.Contains ("leg_t")) {
				for (int i = 0; i < wetghts1.Length; i++) {
					wetghts1 [i].boneIndex0 = 3;
					wetghts1 [i].boneIndex1 = 3;
				}
			}

			if (obj1.Contains ("l_leg_c")) {
				for (int i = 0; i < wetghts1.Length; i++) {
					wetghts1 [i].boneIndex1 = 1;
				}
			}

			// Only the r_leg_a call passes obj2 "hel_c"; that cut also rebuilds hel_b, moving slot
			// 3 from 7 to 0.
			if (obj2.Contains ("hel_c")) {
				for (int i = 0; i < wetghts1.Length; i++) {
					if (wetghts1 [i].boneIndex0 == 7) {
						wetghts1[i].boneIndex0 = 0;
					}
					if (wetghts1 [i].boneIndex1 == 7) {
						wetghts1[i].boneIndex1 = 0;
					}
					if (wetghts1 [i].boneIndex2 == 7) {
						wetghts1[i].boneIndex2 = 0;
					}
					if (wetghts1 [i].boneIndex3 == 7) {
						wetghts1[i].boneIndex3 = 0;
						
					}
				}
				Mesh m2 = sk ["hel_b"].sharedMesh;
				BoneWeight[] wetghts2 = m2.boneWeights;
				for (int i = 0; i < wetghts2.Length; i++) {

					if (wetghts2 [i].boneIndex3 == 7) {
						wetghts2[i].boneIndex3 = 0;

					}
				}
				Mesh newMesh2 = new Mesh ();
				newMesh2.vertices = m2.vertices;
				newMesh2.bindposes = m2.bindposes;
				newMesh2.boneWeights = wetghts2;
				newMesh2.uv = m2.uv;
				newMesh2.triangles = m2.triangles;
				newMesh2.RecalculateNormals ();
				sk ["hel_b"].sharedMesh = newMesh2;
			}
			if (obj1.Contains ("r_leg_b")) {
				for (int i = 0; i < wetghts1.Length; i++) {
					wetghts1 [i].boneIndex0 = 7;
					wetghts1 [i].boneIndex1 = 7;
				}
			}
			if (obj1.Contains ("r_leg_c")) {
				for (int i = 0; i < wetghts1.Length; i++) {

					wetghts1 [i].boneIndex1 = 8;
				}
			}
			Mesh newMesh1 = new Mesh ();
			newMesh1.vertices = m1.vertices;
			newMesh1.bindposes = m1.bindposes;
			newMesh1.boneWeights = wetghts1;
			newMesh1.uv = m1.uv;
			newMesh1.triangles = m1.triangles;
			newMesh1.RecalculateNormals ();
			sk [obj2].sharedMesh = newMesh1;

			// The first hinge is always disabled; a second, if present, is disabled as well. Both
			// objects are moved to layer 0, Unity's Default layer.
			HingeJoint2D[] hinges = j [physic_obj].gameObject.GetComponents<HingeJoint2D> ();
			hinges [0].enabled = false;
			if (hinges.Length > 1) {
				hinges [1].enabled = false;
				hinges [1].gameObject.layer = 0;
			}
			hinges [0].gameObject.layer = 0;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// голова
			
		if ((j ["p_Head"].reactionForce.magnitude > ForceHead) && j ["p_Head"].enabled) {
					// The checks are independent, so several joints can be cut in one frame. For
					// example, with ForceHead at 500 and a p_Head reaction of 620, hel_a and hel_b
					// are rebuilt.
					Cutter ("hel_a","hel_b","p_Head");
			}
		// торс
		if ((j ["p_Tors_b"].reactionForce.magnitude > ForceTors) && j ["p_Tors_b"].enabled) {
			Cutter ("hel_c","hel_b","p_Tors_b");
		}
		// руки
		//правая

		if ((j ["p_r_arm_a"].reactionForce.magnitude > ForceRArmA) && j ["p_r_arm_a"].enabled) {
			// p_r_arm_a and p_r_arm_b pass the same meshes, but only the arm_a name routes to the
			// hinge-only branch.
			Cutter ("r_arm_b","r_arm_a","p_r_arm_a");
		}
//левая
		if ((j ["p_l_arm_a"].reactionForce.magnitude > ForceLArmA) && j["p_l_arm_a"].enabled) {
			Cutter ("l_arm_b","l_arm_a","p_l_arm_a");
		}
		//правая	
		if ((j ["p_r_arm_b"].reactionForce.magnitude > ForceRArmB) && j ["p_r_arm_b"].enabled) {
			Cutter ("r_arm_b","r_arm_a","p_r_arm_b");
		}
//левая
		if ((j ["p_l_arm_b"].reactionForce.magnitude > ForceLArmB) && j["p_l_arm_b"].enabled) {
			Cutter ("l_arm_b","l_arm_a","p_l_arm_b");
		}
		//правая	+
			if ((j ["p_r_arm_c"].reactionForce.magnitude > ForceRArmC) && j ["p_r_arm_c"].enabled) {
			Cutter ("r_arm_c","r_arm_b","p_r_arm_c");
			}
//левая
			if ((j ["p_l_arm_c"].reactionForce.magnitude > ForceLArmC) && j ["p_l_arm_c"].enabled) {
			Cutter ("l_arm_c","l_arm_b","p_l_arm_c");
			}

		//ноги
		//правая
			if ((j ["p_r_leg_a"].reactionForce.magnitude > ForceRLegA) && j ["p_r_leg_a"].enabled) {
				
			// The right hip pairs with hel_c and the left with l_leg_t, which selects different
			// obj2 rules in Cutter.
			Cutter ("r_leg_a","hel_c","p_r_leg_a");
			}
		//левая
			if ((j ["p_l_leg_a"].reactionForce.magnitude > ForceLLegA) && j ["p_l_leg_a"].enabled) {
				
			Cutter ("l_leg_a","l_leg_t","p_l_leg_a");
			}
		//правая
			if ((j ["p_r_leg_b"].reactionForce.magnitude > ForceRLegB) && j ["p_r_leg_b"].enabled) {
			Cutter ("r_leg_b","r_leg_a","p_r_leg_b");
			}
		//левая
			if ((j ["p_l_leg_b"].reactionForce.magnitude > ForceLLegB) && j ["p_l_leg_b"].enabled) {
			Cutter ("l_leg_b","l_leg_a","p_l_leg_b");
			}
			//правая +
			if ((j ["p_r_leg_c"].reactionForce.magnitude > ForceRLegC) && j ["p_r_leg_c"].enabled) {
			Cutter ("r_leg_c","r_leg_b","p_r_leg_c");
			}
			//левая
			if ((j ["p_l_leg_c"].reactionForce.magnitude > ForceLLegC) && j ["p_l_leg_c"].enabled) {
			// l_leg_c gets its own 1-to-2 remap, and on l_leg_b only slot 1 is changed.
			Cutter ("l_leg_c","l_leg_b","p_l_leg_c");
			}
	}
}
