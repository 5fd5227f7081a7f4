using UnityEngine;

/// <summary>
/// A coin that flies to its target, the coins of the currency bar, and is gone when it arrives.
/// </summary>
public class UICoin : MonoBehaviour
{
	[SerializeField, Header("Flight")]
	private float _speed = 1000F;

	private Transform target;
	private bool isFlying;

	public void SetTarget(Transform target)
	{
		this.target = target;
	}

	public void Go()
	{
		isFlying = true;
	}

	private void Update()
	{
		if (!isFlying)
		{
			return;
		}

		transform.position = Vector3.MoveTowards(transform.position, target.position, _speed * Time.deltaTime);
		if (transform.position == target.position)
		{
			Destroy(gameObject);
		}
	}
}
