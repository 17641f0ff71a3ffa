using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction representation.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The values are signs, so a direction can multiply a step, or flip it by negating.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What the animation events will do.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Zero means no action, in keeping with the other enums.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// What the animation events will do.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The signs match Direction: -1 pairs with Reverse and 1 with Forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Trigger.
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
