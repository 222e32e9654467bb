using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Whether a tween will be disabled when finished playing in a certain direction.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The values match the sign of the tween's playing direction.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
