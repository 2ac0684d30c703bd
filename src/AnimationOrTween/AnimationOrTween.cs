using UnityEngine;

namespace AnimationOrTween
{
	// Trigger flag that's saved in the inspector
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

	// Determines whether an animation should be enabled when the object becomes active
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}

	// Determines whether an animation should disable the game object after it finishes
	public enum DisableCondition
	{
		/// <summary>
		/// DisableCondition and Direction share -1, 0 and 1 for reverse, neither, and forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
