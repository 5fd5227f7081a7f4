/*
 * Component with an empty Start and no state.
 */
using UnityEngine;

public class LocalNotificationEventListener : MonoBehaviour
{
	private void Start()
	{
	}
}
