// Stand-in for Unity's UnityEngine.Rendering, UnityEngine.Profiling and UnityEngine.Assertions:
// src only names these namespaces in using lines, so each holds one empty placeholder.
namespace UnityEngine.Rendering
{
    public static class RenderingPlaceholder { }
}

namespace UnityEngine.Profiling
{
    public static class ProfilingPlaceholder { }
}

namespace UnityEngine.Assertions
{
    public static class AssertionsPlaceholder { }
}
