// Stand-in for Unity's UnityEngine.Rendering, UnityEngine.Profiling and UnityEngine.Assertions:
// src only names these namespaces in using lines, so each holds one of its types, empty.
namespace UnityEngine.Rendering
{
    public static class GraphicsSettings { }
}

namespace UnityEngine.Profiling
{
    public static class Profiler { }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
