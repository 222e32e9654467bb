/*
 * Four screen corners, top pair first, left before right.
 */
using UnityEngine;

public enum Position
{
	LeftTop,
	RightTop,
	LeftBottom,
	RightBottom,
}
