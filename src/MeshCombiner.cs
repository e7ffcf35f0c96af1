/*
 * A component marked to run in edit mode that defines no members or behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MeshCombiner : MonoBehaviour {
}
