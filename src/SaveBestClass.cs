/*
 * Serializable records: a float b, an int l and a list of lev_p pairs of m and n.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class lev_p 
{
	public int m;
	public int n;
}

[Serializable]
public class SaveBestClass
{
	public float b;
	public int l;
	public List<lev_p> lev_progress = new List<lev_p>();
}
