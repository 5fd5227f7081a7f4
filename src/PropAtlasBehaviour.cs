/*
 * Component holding an atlas id and an array of prefabs, returned by index.
 */
using UnityEngine;

public class PropAtlasBehaviour : MonoBehaviour
{
	#region Fields
	[SerializeField]
	[HeaderAttribute("Identification")]
	private int _id = -1;

	[HeaderAttribute("Prefabs")]
	[SerializeField]
	private GameObject[] prefabs = new GameObject[0];
	#endregion

	#region Properties
	public int Id { get { return _id; } }
	public int Count { get { return prefabs.Length; } }
	#endregion

	#region Methods
	public GameObject Get(int index)
	{
		// Indices at or past Count give null.
		return index < Count ? prefabs[index] : null;
	}
	#endregion
}
