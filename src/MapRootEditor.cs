/*
 * Memberless behaviour flagged to run in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MapRootEditor : MonoBehaviour
{
}
