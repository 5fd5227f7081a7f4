using System;
using UnityEngine;

/// <summary>
/// The target game mode's counter: the player has the mode's throws, and each throw uses one.
/// </summary>
public class GMCTargets : MonoBehaviour
{
	/// <summary>
	/// The throws left, after each throw.
	/// </summary>
	public Action<int> throwUsed;

	private bool wasThrowing;

	public int ThrowsRemaining { get; private set; }

	public void Setup(Data.GMTarget mode)
	{
		ThrowsRemaining = mode.ThrowsAvailable;
	}

	private void Update()
	{
		Game game = MonoSingleton<Game>.Instance;
		PlayerControls player = game != null && game.Player != null ? game.Player.Controls as PlayerControls : null;
		bool isThrowing = player != null && player.IsThrowing;
		if (isThrowing && !wasThrowing && ThrowsRemaining > 0)
		{
			ThrowsRemaining--;
			if (throwUsed != null)
			{
				throwUsed(ThrowsRemaining);
			}
		}
		wasThrowing = isThrowing;
	}
}
