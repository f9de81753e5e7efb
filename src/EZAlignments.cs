/*
 * Option sets for left, center or right alignment and X, Y, XY or None axis size fit.
 */
using UnityEngine;

public enum AlignType
{
	LEFT,
	CENTER,
	RIGHT,
}

public enum AxisSizeFit
{
	X,
	Y,
	XY,
	None,
}
