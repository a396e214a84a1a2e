/*
 * Declares PoolInflationType and SGResourceLoadType, each numbered from zero.
 */
namespace SG
{
    public enum PoolInflationType
    {
        INCREMENT = 0,
        DOUBLE = 1,
    }

    public enum SGResourceLoadType
    {
        ResourcesLoad = 0,
        EditorLoad = 1,
        GameLoad = 2,
    }
}
