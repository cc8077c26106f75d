/*
 * Bit flags choosing the camera's movement axes; values combine with bitwise OR.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Prime31
{
	// Flags for the axis that the camera operates on.
	[Flags]
	public enum CameraAxis
	{
		/// <summary>
		/// Distinct powers of two, so Horizontal | Vertical equals 3 and enables both axes.
		/// </summary>
		Horizontal = 1,    // set if you want the camera to move horizontally
		Vertical = 2,   // set if you want the camera to move vertically
	}
}
