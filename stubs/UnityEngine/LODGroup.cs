// Stand-in for UnityEngine.LODGroup (Unity engine): marks an object's levels of detail; holds nothing here.
namespace UnityEngine
{
    public class LODGroup : Component
    {
    }
}
