/*
 * Drives a camera test rig. Init reads a Hashtable of camera factors into an explore or main
 * factor object, adds drag, pinch and tap recognizers, spawns the player prefab if one is set, and
 * finds or creates the main camera. It then builds the matching controller and places the camera.
 * Once Init has set isRunning, Update, FixedUpdate and the gesture handlers forward to that
 * controller; before that they return at once. ReInitControllerFactors re-applies edited factors,
 * and the UpdateHashtableBy methods write the factor fields back into the same Hashtable that Init
 * received.
 */
using UnityEngine;
using System.Collections;

public class CameraTest : MonoBehaviour {
    /// <summary>
    /// Sheet name given to the explore entry that OnEnable builds; no other code here reads it.
    /// </summary>
    private const string exploreSheetName = "explore_camera_factor";
    /// <summary>
    /// Sheet name given to the main entry that OnEnable builds.
    /// </summary>
    private const string mainSheetName = "main_camera_factor";
    [HideInInspector]
    public bool isRunning;
    /// <summary>
    /// Holds a MainCamControl or an ExploreCamControl, chosen by the typeName passed to Init; the
    /// Init and ReInit methods cast it back to that concrete type.
    /// </summary>
    private CamCtrlBase controller;
    /// <summary>
    /// Replaced from the Hashtable by SetExploreDataByHashtable when Init runs in explore mode;
    /// otherwise it keeps its inspector value.
    /// </summary>
    public ExploreCamFactor exploreFactors;
    public MainCamFactor mainFactors;
    public GameObject playerPrefab;
    /// <summary>
    /// Instance of playerPrefab; it stays null when no prefab is set, so every use below checks it
    /// first.
    /// </summary>
    private GameObject _player;
    private Animator _animator;
    private Camera _mainCamera;
    /// <summary>
    /// Assigned only when no camera tagged MainCamera exists and Init creates one.
    /// </summary>
    private GameObject cameraGo;
    [HideInInspector]
    public string path;
    [HideInInspector]
    public CamTestOption[] options;
    [HideInInspector]
    public int index;

    private DragRecognizer dragRecognizer;
    private PinchRecognizer pinchRecognizer;
    private TapRecognizer tapRecognizer;

    /// <summary>
    /// The Hashtable passed to Init, held by reference, so the UpdateHashtableBy methods change the
    /// caller's table.
    /// </summary>
    public Hashtable hashtableData;

    /// <summary>
    /// typeName must be "explore" or "main" for any data to be read or a controller to be built.
    /// isFollowTarget only matters in explore mode when a player was spawned.
    /// </summary>
    public void Init(Hashtable data, string typeName, bool isFollowTarget) {
        hashtableData = data;
        // The factors are parsed first, because the Init*ControllerFactors calls at the end read
        // exploreFactors or mainFactors.
        if (typeName == "explore") {
            SetExploreDataByHashtable(hashtableData);
        } else if (typeName == "main") {
            SetMainDataByHashtable(hashtableData);
        }
        dragRecognizer = gameObject.AddComponent<DragRecognizer>();
        dragRecognizer.enabled = true;
        dragRecognizer.IsExclusive = true;
        // A zero move tolerance lets a drag begin without any minimum finger travel.
        dragRecognizer.MoveTolerance = 0.0f;
        dragRecognizer.OnGesture += new GestureRecognizerTS<DragGesture>.GestureEventHandler(FirstFingerDragEventHandler);
        pinchRecognizer = gameObject.AddComponent<PinchRecognizer>();
        pinchRecognizer.enabled = true;
        // Both pinch thresholds are zeroed, so recognition has no minimum distance or direction
        // requirement.
        pinchRecognizer.MinDistance = 0.0f;
        pinchRecognizer.MinDOT = 0.0f;
        pinchRecognizer.OnGesture += new GestureRecognizerTS<PinchGesture>.GestureEventHandler(PinchEventHandler);
        tapRecognizer = gameObject.AddComponent<TapRecognizer>();
        tapRecognizer.enabled = true;
        tapRecognizer.OnGesture += new GestureRecognizerTS<TapGesture>.GestureEventHandler(TapEventHandler);


        // Without a prefab only a log line is written, and the camera code below falls back to the
        // world origin.
        if (playerPrefab) {
            _player = (GameObject)Object.Instantiate(playerPrefab);
        } else {
            Debugger.Log("需要加载预制件");
        }
        // Reuses the scene's main camera, or creates one and tags it so that Camera.main finds it
        // afterwards.
        if (Camera.main==null)
        {
            cameraGo = new GameObject("MainCamera");
            _mainCamera = cameraGo.AddComponent<Camera>();
            _mainCamera.tag = "MainCamera";
        }
        else
        {
            _mainCamera = Camera.main;
        }
        if (typeName == "main") {
            controller = new MainCamControl(_mainCamera);
            // The controllers take no missing player.
            if (_player) {
                controller.SetPlayer(_player);
            }
            InitMainControllerFactors();
        } else if (typeName == "explore") {
            controller = new ExploreCamControl(_mainCamera);
            if (_player) {
                controller.SetPlayer(_player);
            }
            // Following needs both the flag and a spawned player; in every other case the
            // controller's automatic camera update is switched off.
            if (isFollowTarget && _player) {
                controller.SetTargetAndStartMove(_player.transform);
            } else {
                controller.EnableUpdataAutoCamera(false);
            }
            InitExploreControllerFactors();
        }
        // Set last; from here on, Update, FixedUpdate and the gesture handlers forward to
        // controller.
        isRunning = true;
    }

    /// <summary>
    /// Places the camera on a circle of radius distance at pitch defaultRotX: y =
    /// distance·sin(rotX) and z = -distance·cos(rotX), which puts it above and behind the target.
    /// For example, distance 10 and rotX 30 give y = 5 and z ≈ -8.66, with x taken from defaultX.
    /// The cast assumes Init built an ExploreCamControl.
    /// </summary>
    public void InitExploreControllerFactors() {
        ExploreCamControl control = (ExploreCamControl)controller;
        control.SetExploreData(exploreFactors);
        // The offset is computed from the factors returned by the controller after SetExploreData,
        // not from the exploreFactors field.
        ExploreCamFactor f = control.GetFactors();
        float y = (float)(f.distance * System.Math.Sin(f.defaultRotX * Mathf.Deg2Rad));
        float z = -1 * (float)(f.distance * System.Math.Cos(f.defaultRotX * Mathf.Deg2Rad));
        // Without a player the camera is placed around the origin.
        control.InitCamera(new Vector3(f.defaultX, y, z), new Vector3(f.defaultRotX, f.defaultRotY, 0), _player ? _player.transform.position : Vector3.zero);
    }
    /// <summary>
    /// The cast assumes Init built a MainCamControl; mainPos together with rotateX and rotateY give
    /// the fixed starting pose.
    /// </summary>
    public void InitMainControllerFactors() {
        MainCamControl control = (MainCamControl)controller;
        control.SetMainData(mainFactors);
        control.InitCamera(mainFactors.mainPos, new Vector3(mainFactors.rotateX, mainFactors.rotateY, 0));
    }
    /// <summary>
    /// Applies edited factors again. Unlike InitExploreControllerFactors, the explore branch adds
    /// the player position to the offset and uses the player's x in place of defaultX. For example,
    /// a player at (2,0,4) with distance 10 and rotX 30 gives a camera at (2, 5, -4.66).
    /// </summary>
    public void ReInitControllerFactors() {

        if (index == 2) {
            ExploreCamControl control = (ExploreCamControl)controller;
            control.SetExploreData(exploreFactors);
            ExploreCamFactor f = ((ExploreCamControl)controller).GetFactors();
            float y = (float)(f.distance * System.Math.Sin(f.defaultRotX * Mathf.Deg2Rad));
            float z = -1 * (float)(f.distance * System.Math.Cos(f.defaultRotX * Mathf.Deg2Rad));
            Vector3 p = _player ? _player.transform.position : Vector3.zero;
            Vector3 actorPos = new Vector3(p.x, y + p.y, z+p.z);
            control.InitCamera(actorPos, new Vector3(f.defaultRotX, f.defaultRotY, 0), p);
        } else if (index == 1) {
            MainCamControl control = (MainCamControl)controller;
            control.SetMainData(mainFactors);
            control.InitCamera(mainFactors.mainPos, new Vector3(mainFactors.rotateX, mainFactors.rotateY, 0));
        }
    }
    /// <summary>
    /// Rebuilds the option list each time the component is enabled; the none entry carries an empty
    /// sheet name.
    /// </summary>
    void OnEnable() {
        CamTestOption none = new CamTestOption() {
            name = "none",
            sheetName = string.Empty
        };
        CamTestOption main = new CamTestOption() {
            name = "main",
            sheetName = mainSheetName

        }; CamTestOption explore = new CamTestOption() {
            name = "explore",
            sheetName = exploreSheetName
        };
        options = new CamTestOption[] {
            none,
            main,
            explore
        };


    }

    /// <summary>
    /// Forwards the physics step to the controller; this only happens after Init.
    /// </summary>
    void FixedUpdate() { 
        if (!isRunning)
            return;
        controller.FixedUpdate();
    }

    void Update()
    {
        if (!isRunning)
            return;
        controller.Update();
    }
    /// <summary>
    /// The three handlers are registered only in Init, and each one is a no-op until isRunning is
    /// set.
    /// </summary>
    private void FirstFingerDragEventHandler(DragGesture gesture) {
        if (!isRunning)
            return;
        controller.FirstFingerDragEventHandler(gesture);
    }
    private void PinchEventHandler(PinchGesture gesture) {
        if (!isRunning)
            return;
        controller.PinchEventHandler(gesture);
    }
    private void TapEventHandler(TapGesture gesture) {
        if (!isRunning)
            return;
        controller.TapEventHandler(gesture);
    }

    /// <summary>
    /// Every key must be present and boxed as a float. Unboxing throws on a missing key (null) or
    /// on a value boxed as another type, such as a double.
    /// </summary>
    public void SetExploreDataByHashtable(Hashtable hashtable) {
        ExploreCamFactor f = new ExploreCamFactor();
        f.defaultRotX = (float)hashtable["defaultRotX"];
        f.defaultRotY = (float)hashtable["defaultRotY"];
        f.defaultRotZ = (float)hashtable["defaultRotZ"];
        f.defaultX = (float)hashtable["defaultX"];
        f.distance = (float)hashtable["distance"];
        f.dragSensitivity = (float)hashtable["dragSensitivity"];
        f.moveFactor = (float)hashtable["moveFactor"];
        f.autoMoveFactor1 = (float)hashtable["autoMoveFactor1"];
        f.autoMoveFactor2 = (float)hashtable["autoMoveFactor2"];
        f.smoothTime = (float)hashtable["smoothTime"];
        f.minX = (float)hashtable["minX"];
        f.maxX = (float)hashtable["maxX"];
        f.minZ = (float)hashtable["minZ"];
        f.maxZ = (float)hashtable["maxZ"];
        f.fieldOfView = (float)hashtable["fieldOfView"];
        exploreFactors = f;

    }
    /// <summary>
    /// Ids are stored as floats in the table and truncated to int, so 12.0 becomes 12. mainPos and
    /// battlePos must be boxed Vector3 values.
    /// </summary>
    public void SetMainDataByHashtable(Hashtable hashtable) {
        MainCamFactor f = new MainCamFactor();
        f.mainPos = (Vector3)hashtable["mainPos"];
        f.mainAnimId = (int)(float)hashtable["mainAnimId"];
        f.mainAgainAnimId = (int)(float)hashtable["mainAgainAnimId"];
        f.battlePos = (Vector3)hashtable["battlePos"];
        f.battleAnimId = (int)(float)hashtable["battleAnimId"];
        f.minY = (float)hashtable["minY"];
        f.maxY = (float)hashtable["maxY"];
        f.rotateY = (float)hashtable["rotateY"];
        f.bounceZoomYForMinY = (float)hashtable["bounceZoomYForMinY"];
        f.bounceZoomYForMaxY = (float)hashtable["bounceZoomYForMaxY"];
        f.dragMinSensitivity = (float)hashtable["dragMinSensitivity"];
        f.dragMaxSensitivity = (float)hashtable["dragMaxSensitivity"];
        f.minXForMinY = (float)hashtable["minXForMinY"];
        f.maxXForMinY = (float)hashtable["maxXForMinY"];
        f.minZForMinY = (float)hashtable["minZForMinY"];
        f.maxZForMinY = (float)hashtable["maxZForMinY"];
        f.minXForMaxY = (float)hashtable["minXForMaxY"];
        f.maxXForMaxY = (float)hashtable["maxXForMaxY"];
        f.minZForMaxY = (float)hashtable["minZForMaxY"];
        f.maxZForMaxY = (float)hashtable["maxZForMaxY"];
        f.autoZoomFactor1 = (float)hashtable["autoZoomFactor1"];
        f.autoZoomFactor2 = (float)hashtable["autoZoomFactor2"];
        f.autoMoveFactor1 = (float)hashtable["autoMoveFactor1"];
        f.autoMoveFactor2 = (float)hashtable["autoMoveFactor2"];
        f.bounceZoomFactor = (float)hashtable["bounceZoomFactor"];
        f.moveFactor = (float)hashtable["moveFactor"];
        f.zoomFactor = (float)hashtable["zoomFactor"];
        f.fieldOfViewForMinY = (float)hashtable["fieldOfViewForMinY"];
        f.fieldOfViewForMaxY = (float)hashtable["fieldOfViewForMaxY"];
        mainFactors = f;
    }
    /// <summary>
    /// Writes under the same keys that SetExploreDataByHashtable reads, so the table can be read
    /// again. hashtableData must already have been set by Init.
    /// </summary>
    public void UpdateHashtableByExploreData() {
        hashtableData["defaultRotX"] = exploreFactors.defaultRotX;
        hashtableData["defaultRotY"] = exploreFactors.defaultRotY;
        hashtableData["defaultRotZ"] = exploreFactors.defaultRotZ;
        hashtableData["defaultX"] = exploreFactors.defaultX;
        hashtableData["distance"] = exploreFactors.distance;
        hashtableData["dragSensitivity"] = exploreFactors.dragSensitivity;
        hashtableData["moveFactor"] = exploreFactors.moveFactor;
        hashtableData["autoMoveFactor1"] = exploreFactors.autoMoveFactor1;
        hashtableData["autoMoveFactor2"] = exploreFactors.autoMoveFactor2;
        hashtableData["smoothTime"] = exploreFactors.smoothTime;
        hashtableData["minX"] = exploreFactors.minX;
        hashtableData["maxX"] = exploreFactors.maxX;
        hashtableData["minZ"] = exploreFactors.minZ;
        hashtableData["maxZ"] = exploreFactors.maxZ;
        hashtableData["fieldOfView"] = exploreFactors.fieldOfView;
    }
    /// <summary>
    /// Ids go back boxed as floats, so the float unboxing in SetMainDataByHashtable still works on
    /// the next read.
    /// </summary>
    public void UpdateHashtableByMainData() {
        hashtableData["mainPos"] = mainFactors.mainPos;
        hashtableData["mainAnimId"] = (float)mainFactors.mainAnimId;
        hashtableData["mainAgainAnimId"] = (float)mainFactors.mainAgainAnimId;
        hashtableData["battlePos"] = mainFactors.battlePos;
        hashtableData["battleAnimId"] = (float)mainFactors.battleAnimId;
        hashtableData["minY"] = mainFactors.minY;
        hashtableData["maxY"] = mainFactors.maxY;
        hashtableData["rotateY"] = mainFactors.rotateY;
        hashtableData["bounceZoomYForMinY"] = mainFactors.bounceZoomYForMinY;
        hashtableData["bounceZoomYForMaxY"] = mainFactors.bounceZoomYForMaxY;
        hashtableData["dragMinSensitivity"] = mainFactors.dragMinSensitivity;
        hashtableData["dragMaxSensitivity"] = mainFactors.dragMaxSensitivity;
        hashtableData["minXForMinY"] = mainFactors.minXForMinY;
        hashtableData["maxXForMinY"] = mainFactors.maxXForMinY;
        hashtableData["minZForMinY"] = mainFactors.minZForMinY;
        hashtableData["maxZForMinY"] = mainFactors.maxZForMinY;
        hashtableData["minXForMaxY"] = mainFactors.minXForMaxY;
        hashtableData["maxXForMaxY"] = mainFactors.maxXForMaxY;
        hashtableData["minZForMaxY"] = mainFactors.minZForMaxY;
        hashtableData["maxZForMaxY"] = mainFactors.maxZForMaxY;
        hashtableData["autoZoomFactor1"] = mainFactors.autoZoomFactor1;
        hashtableData["autoZoomFactor2"] = mainFactors.autoZoomFactor2;
        hashtableData["autoMoveFactor1"] = mainFactors.autoMoveFactor1;
        hashtableData["autoMoveFactor2"] = mainFactors.autoMoveFactor2;
        hashtableData["bounceZoomFactor"] = mainFactors.bounceZoomFactor;
        hashtableData["moveFactor"] = mainFactors.moveFactor;
        hashtableData["zoomFactor"] = mainFactors.zoomFactor;
        hashtableData["fieldOfViewForMinY"] = mainFactors.fieldOfViewForMinY;
        hashtableData["fieldOfViewForMaxY"] = mainFactors.fieldOfViewForMaxY;
    }
}
