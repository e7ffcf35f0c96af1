/*
 * Raises a TextMesh's font size to at least 12, then scales characterSize inversely, so the
 * visible size follows fontScale; this also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FontScalable : MonoBehaviour {
    [Range(1.0f, 6.0f)]
    public float fontScale = 1.0f;

    private TextMesh tetxMesh;
    void Start() {
        tetxMesh = GetComponent<TextMesh>();
    }

    void Update() {
        var fontSize = Mathf.Max(12, tetxMesh.fontSize);
        tetxMesh.fontSize = fontSize;

        // Example: fontSize 64 gives 0.2, so fontScale 2 sets characterSize 0.4.
        var size = 12.8f / fontSize;
        tetxMesh.characterSize = size * fontScale;
    }
}
