using UnityEngine;

/// <summary>
/// The root copy spreads itself to every renderer, so each one frees its own material instances
/// when destroyed.
/// </summary>
public class AutoDestroyMaterials : MonoBehaviour {
	[System.NonSerialized]
	public bool IsRoot = true;
	[System.NonSerialized]
	public bool IsActive = true;

	private void Start()
    {
        if(IsRoot)
        {
			AutoDestroyMaterials[] childAutoDestroyParticles = GetComponentsInChildren<AutoDestroyMaterials>();
			foreach(AutoDestroyMaterials childAutoDestroyParticle in childAutoDestroyParticles)
            {
				// Cleared first so the OnDestroy of the copy being removed frees nothing.
				childAutoDestroyParticle.IsActive = false;
				Destroy(childAutoDestroyParticle);
			}

			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			foreach(Renderer renderer in renderers)
            {
				AutoDestroyMaterials photonEventHandler = renderer.gameObject.AddComponent<AutoDestroyMaterials>();
				// Added copies are not roots, so their Start does not spread again.
				photonEventHandler.IsRoot = false;
			}
		}
	}

	private void OnDestroy()
    {
		if(IsActive)
        {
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
