/*
 * Snaps its object to a grid laid over the building area. Start measures that area from two scene
 * objects and stores its lower-left corner in _offset. Update snaps the object only after its
 * position has stayed the same for one frame, so it moves freely while being dragged. Its height
 * is pinned to the click area's y on every frame.
 */
using UnityEngine;

public class GridTester : MonoBehaviour
{
    private const string kBuildingAreaObjectPath = "HelpRoot/BuildingArea";
    private const string kClickAreaPath = "HelpRoot/ClickArea";

    private const float kGridSize = 1;
    private Vector3 _offset;
    public int sizeX = 3;
    public int sizeY = 3;
    public int sceneSizeX;
    public int sceneSizeY;
    public int gridX;
    public int gridY;
    private Vector3 _lastPosition = Vector3.zero;

    


    // Use this for initialization
    void Start()
    {
        var hitArea = GameObject.Find(kClickAreaPath);
        var forbidArea = GameObject.Find(kBuildingAreaObjectPath);
        sceneSizeX = (int)forbidArea.transform.localScale.x;
        sceneSizeY = (int)forbidArea.transform.localScale.z;
        // The halved scene sizes use integer division, so odd sizes round down: 9 gives 4.
        _offset = new Vector3(forbidArea.transform.position.x - sceneSizeX / 2, hitArea.transform.position.y, forbidArea.transform.position.z - sceneSizeY / 2);
    }

    // Update is called once per frame
    void Update()
    {

        if (_lastPosition != transform.position)
        {
            _lastPosition = transform.position;
        }
        else
        {
            // Subtracting half the footprint finds the cell under the object's lower-left corner.
            // With offset x 0, sizeX 3 and x 5.2, gridX = floor(3.7) = 3, and fx = 0 + 3 + 1.5 =
            // 4.5 recentres it.
            gridX = (int)(Mathf.Floor((transform.position.x - _offset.x - sizeX * kGridSize / 2) / kGridSize));
            gridY = (int)(Mathf.Floor((transform.position.z - _offset.z - sizeY * kGridSize / 2) / kGridSize));

            float fx = _offset.x + gridX * kGridSize + sizeX * kGridSize / 2;
            float fy = _offset.z + gridY * kGridSize + sizeY * kGridSize / 2;


            transform.position = new Vector3(fx, (float)_offset.y, fy);
        }
        transform.position = new Vector3(transform.position.x, (float)_offset.y, transform.position.z);
    }
}
