using UnityEngine;

/// <summary>
/// The player: while the pointer is held it moves to the pointer's height, between its data's
/// lowest and highest position, and on release it throws its weapon along its line. The weapon
/// flies its throw distance at its speed, hits the first enemy in its way (within its size) for its
/// damage, and then comes back when it returns to its sender, or is gone.
/// </summary>
public class PlayerControls : Controls
{
	private Transform weapon;
	private float flown;
	private bool isReturning;

	public bool IsThrowing { get { return weapon != null; } }

	private Data.EquipmentThrowableWeapon Weapon
	{
		get { return (Data.EquipmentThrowableWeapon)DataStorage.Equipment.Get(Controller.Unit.Equipment[0]); }
	}

	private void Update()
	{
		float deltaTime = DeltaTime;
		if (deltaTime <= 0F)
		{
			return;
		}

		if (Input.GetMouseButton(0))
		{
			MoveTo(Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			Throw();
		}

		if (weapon != null)
		{
			Fly(deltaTime);
		}
	}

	/// <summary>
	/// Moves to the height, kept between the lowest and the highest position.
	/// </summary>
	public void MoveTo(float y)
	{
		Data.ControlBehaviourPlayer behaviour = (Data.ControlBehaviourPlayer)Controller.Unit.Behaviour;
		Vector3 position = transform.position;
		transform.position = new Vector3(position.x, Mathf.Clamp(y, behaviour.MinYPosition, behaviour.MaxYPosition), position.z);
	}

	/// <summary>
	/// Throws the weapon; false while it is still in the air, or when a target level's throws are
	/// used up.
	/// </summary>
	public bool Throw()
	{
		GMCTargets targets = FindObjectOfType<GMCTargets>();
		if (weapon != null || Controller.WeaponPrefab == null || (targets != null && targets.ThrowsRemaining == 0))
		{
			return false;
		}

		weapon = Instantiate(Controller.WeaponPrefab).transform;
		weapon.position = transform.position;
		flown = 0F;
		isReturning = false;
		return true;
	}

	private void Fly(float deltaTime)
	{
		Data.EquipmentThrowableWeapon data = Weapon;
		float step = data.Speed * deltaTime;
		if (isReturning)
		{
			weapon.position = Vector3.MoveTowards(weapon.position, transform.position, step);
			if (Vector3.Distance(weapon.position, transform.position) <= data.SnapDistanceToSender)
			{
				Drop();
			}
			return;
		}

		float fromX = weapon.position.x;
		weapon.position += Vector3.right * step;
		flown += step;

		float half = data.Size * 0.5F;
		AiControls hit = FindInWay(fromX - half, weapon.position.x + half, weapon.position.y);
		if (hit != null)
		{
			if (hit.Hit(data.Damage) && MonoSingleton<Game>.Instance != null)
			{
				MonoSingleton<Game>.Instance.AddKill(DataStorage.Configuration.PointIncreasePerExtraKill);
			}
			isReturning = true;
		}
		else if (flown >= data.ThrowDistance)
		{
			isReturning = true;
		}

		if (isReturning && !data.ReturnToSender)
		{
			Drop();
		}
	}

	/// <summary>
	/// The nearest living enemy on the weapon's line between the two x positions.
	/// </summary>
	private AiControls FindInWay(float fromX, float toX, float y)
	{
		float laneHalf = DataStorage.Configuration.LaneYDistance * 0.5F;
		AiControls found = null;
		foreach (AiControls unit in FindObjectsOfType<AiControls>())
		{
			Vector3 p = unit.transform.position;
			if (unit.State != AiControls.EState.Dead && Mathf.Abs(p.y - y) < laneHalf && p.x >= fromX && p.x <= toX &&
				(found == null || p.x < found.transform.position.x))
			{
				found = unit;
			}
		}
		return found;
	}

	private void Drop()
	{
		Destroy(weapon.gameObject);
		weapon = null;
	}
}
