/*
 * The root copy deactivates and destroys every copy in its hierarchy, including itself because
 * GetComponentsInChildren includes its own object. It then adds a non-root copy to each Renderer's
 * object, and each of those destroys its renderer's materials on destroy.
 */
using UnityEngine;

public class AutoDestroyMaterials : MonoBehaviour {
	[System.NonSerialized]
	public bool IsRoot = true;
	[System.NonSerialized]
	public bool IsActive = true;

	private void Start()
    {
        if(IsRoot)
        {
			AutoDestroyMaterials[] childCopies = GetComponentsInChildren<AutoDestroyMaterials>();
			foreach(AutoDestroyMaterials childCopy in childCopies)
            {
				childCopy.IsActive = false;
				Destroy(childCopy);
			}

			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			foreach(Renderer renderer in renderers)
            {
				AutoDestroyMaterials addedCopy = renderer.gameObject.AddComponent<AutoDestroyMaterials>();
				addedCopy.IsRoot = false;
			}
		}
	}

	private void OnDestroy()
    {
		if(IsActive)
        {
			// Only copies left active run this, so destroyed copies skip material cleanup.
			Renderer renderer = GetComponent<Renderer>();
			if(renderer != null && renderer.materials != null)
            {
				foreach (Material material in renderer.materials) {
					DestroyImmediate(material);
				}
			}
		}
	}
}
