// Stand-in for UnityEngine.MeshRenderer: a renderer of a mesh; holds its materials and draws nothing.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
