/*
 * Plain serializable record of four public fields, holding data with no logic.
 */
using System;
[Serializable]
public class mission
{
    public int m;
    public float v;
    public int n;
    public string t;
}
