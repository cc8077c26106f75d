/*
 * Static game-wide flags and counters shared across scripts; index_add starts at 1 and the others
 * at 0, false or empty.
 */
using System.Collections.Generic;
using UnityEngine;

static class GBgame
{

	public static bool load_level;
	public static bool StartGame;
	public static bool StartAds;
	public static List<GameObject> add_blood = new List<GameObject>();
	public static int index_add=1;
	public static int index_blood = 0;
	public static int ads_timer=1;
	public static int ads_add = 0;

}
