// Stand-in for Unity's UnityEngine.AnimationCurve, plain: src only gets curves from the inspector,
// whose keys are not here, so Evaluate is the straight 0..1 ramp.
namespace UnityEngine
{
    [System.Serializable]
    public class AnimationCurve
    {
        /// <summary>time clamped to 0..1.</summary>
        public float Evaluate(float time) { return Mathf.Clamp01(time); }
    }
}
