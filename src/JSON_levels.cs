/*
 * The community server's answer for one page of levels: n is the total count as text, par the levels
 * of this page.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class JSON_levels
{
    public string n;
    public List<LevPar> par = new List<LevPar>();
}
