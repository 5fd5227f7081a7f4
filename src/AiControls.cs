using System;
using UnityEngine;

/// <summary>
/// An enemy: it walks in its data's direction at its speed stat until its health is gone, then
/// lies dead for its death time and goes back to its pool. A unit that reaches the player kills
/// the player.
/// </summary>
public class AiControls : Controls
{
	public enum EState : byte
	{
		Moving = 0,
		Dead = 1
	}

	public Action<AiControls, EState> onStateChanged;

	private EState state;
	private float health;
	private float deathTimeLeft;

	public EState State { get { return state; } }

	private Data.ControlBehaviourAi Behaviour { get { return (Data.ControlBehaviourAi)Controller.Unit.Behaviour; } }

	public override void ResetState()
	{
		state = EState.Moving;
		health = DataStorage.Configuration.GetBaseStatValue(EUnitStat.Health);
	}

	private void Update()
	{
		float deltaTime = DeltaTime;
		if (deltaTime <= 0F)
		{
			return;
		}

		if (state == EState.Dead)
		{
			deathTimeLeft -= deltaTime;
			if (deathTimeLeft <= 0F)
			{
				Controller.Return();
			}
			return;
		}

		float speed = DataStorage.Configuration.GetBaseStatValue(EUnitStat.Speed);
		transform.position += (Vector3)(Behaviour.MoveDirection * speed * deltaTime);

		Game game = MonoSingleton<Game>.Instance;
		if (game != null && game.Player != null && transform.position.x <= game.Player.transform.position.x)
		{
			game.KillPlayer();
		}
	}

	/// <summary>
	/// Takes the damage; true when it kills the unit.
	/// </summary>
	public bool Hit(int damage)
	{
		if (state == EState.Dead)
		{
			return false;
		}

		health -= damage;
		if (health > 0F)
		{
			return false;
		}

		state = EState.Dead;
		deathTimeLeft = Behaviour.DeathTime;
		if (onStateChanged != null)
		{
			onStateChanged(this, state);
		}
		return true;
	}
}
