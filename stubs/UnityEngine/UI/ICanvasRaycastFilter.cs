// Stand-in for Unity's UI: ICanvasRaycastFilter, asked by the event system's raycast whether a hit counts.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
