// Stand-in for UnityEngine.SkinnedMeshRenderer: a renderer of a skinned mesh; holds its materials and draws nothing.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
