/*
 * Logs the primary bone weight of each vertex in this object's shared skinned mesh when it starts.
 */
using UnityEngine;

public class SkinnedMesh : MonoBehaviour {

	int blendShapeCount=0;
	// Use this for initialization
	void Start () {
		var skinnedMesh = GetComponent<SkinnedMeshRenderer>();
		 print(skinnedMesh.sharedMesh.boneWeights);
		foreach(var bw in skinnedMesh.sharedMesh.boneWeights) {print("nn "+bw.weight0);}
	}
}
