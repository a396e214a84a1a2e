/*
 * Finds the object tagged as the game manager on first need and caches it. Each property then
 * reads one manager component from it, calling GetComponent again on every access. All of them
 * return null while no such object exists.
 */
using UnityEngine;

/// <summary>
/// Static access to the managers on the GameManager object.
/// </summary>
public static partial class ioo
{
    static GameObject _manager;

    static GameObject manager
    {
        get
        {
            if (_manager == null)
            {
                // Unity's null check is also true for a destroyed object, so a lost or destroyed
                // manager is searched for again on the next access.
                _manager = GameObject.FindWithTag(Tag.kGameManager);
            }
            return _manager;
        }
    }

    public static GameManager gameManager
    {
        get { return manager == null ? null : manager.GetComponent<GameManager>(); }
    }

    public static MeshBatchManager batchManager
    {
        get { return manager == null ? null : manager.GetComponent<MeshBatchManager>(); }
    }

    public static AudioManager audioManager
    {
        get { return manager == null ? null : manager.GetComponent<AudioManager>(); }
    }
}
