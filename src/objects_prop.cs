/*
 * Plain data record with no behaviour; marking it Serializable lets Unity save and load its public
 * fields.
 */
using UnityEngine;
using System;

[Serializable]
public class objects_prop
{
	public RageSplinePoint[] v;
	public Vector3 p;
	public float r;
	public Vector2 s;
	public Vector4 c;
	public string t;
	public int m;
	public int f;
	public int b;
	public int o;
	public int l;
	public int i;
	public int g;
	public int z;
	public float w;
	public int h;
	public int li;
	public int n;
	public int gr;
}
