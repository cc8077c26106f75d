/*
 * Applies the inspector's sorting layer name and order to this object's SkinnedMeshRenderer once,
 * in Awake.
 */
using UnityEngine;

public class SortingLayerExposer : MonoBehaviour
{
	
    public int SortingOrder;
    public string SortingLayerName = "Default";

    void Awake()
    {
		GetComponent<SkinnedMeshRenderer>().sortingLayerName = SortingLayerName;
		GetComponent<SkinnedMeshRenderer>().sortingOrder = SortingOrder;
    }
}
