/*
 * The level-select grid: one lev_prop per screen page, each holding the level indexes of its cells.
 * SelectLevel fills it as it creates the cells and reads a cell's level index when it is tapped.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class data_levels
{
    public List<lev_prop> lev = new List<lev_prop>();
}
