/*
 * One page of the level-select grid: the level indexes of its cells, in order.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class lev_prop
{
    public List<int> n = new List<int>();
}
