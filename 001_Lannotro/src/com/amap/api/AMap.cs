/// android
using System;
using UnityEngine;
using System.Runtime.InteropServices;
using Object = System.Object;
namespace com.amap.api
{
    /// <summary>
    /// Drives an Android map renderer through JNI and exposes it to Unity. The constructor builds
    /// the touch handler and marker layer, then Init wires up the Java map objects. Camera changes
    /// are sent to the map as camera-update objects. Update polls the camera on each call, raises
    /// the zoom and position callbacks and refreshes the layer's markers.
    /// </summary>
    public class AMap:ObjectTracker
    {
        /// <summary>
        /// Instance creates this on first read and returns the same object afterwards. Because the
        /// constructor runs Init, that first read does all the JNI setup.
        /// </summary>
        private static AMap _instance = null;
        private const string android_apiKey = "YOUR_ANDROID_AMAP_API_KEY"; 
        private const string ios_apiKey = "YOUR_IOS_AMAP_API_KEY";      
        private AMapLayer _layer;
        private Camera _camera = null;
        private TouchControl _touchControl = null;
        private CameraProsition _cameraProsition = null;
        /// <summary>
        /// Raised by Update with the new zoom level on the first poll, and later only when the zoom
        /// differs from the previous poll.
        /// </summary>
        public Action<float> OnScaleChanged = null;
        /// <summary>
        /// Raised by Update with longitude first and latitude second, both narrowed to float. It
        /// fires on the first poll or when either coordinate changed.
        /// </summary>
        public Action<float, float> OnPositionChanged = null;
        /// <summary>
        /// Camera state from the previous Update, compared against the next poll. It stays null
        /// until the first Update, which makes every change flag true.
        /// </summary>
        private CameraProsition lastProsition = null;
        public static AMap Instance {
            get {
                if (_instance == null) {
                    _instance = new AMap();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The touch control and layer are created before Init and receive this instance, so they
        /// exist even if the Java setup fails.
        /// </summary>
        public AMap()
        {
            _touchControl = new TouchControl(this);
            _layer = new AMapLayer(this);
            Init();
        }

        public bool interactable
        {
            get;set;
        }

        /////////////////////////////////// android

        [DllImport("GNaviMapex",EntryPoint="InitMapSize")]
        private static extern void InitMapSize(int w, int h);
        
        
        
        // data
        private AndroidJavaClass mapControlClass;
        /// <summary>
        /// Java objects filled in by Init. The camera wrappers check aMap for null and then do
        /// nothing, so a failed lookup turns zooming and scrolling into no-ops.
        /// </summary>
        private AndroidJavaObject mapControlObj;
        private AndroidJavaObject aMap;
        private AndroidJavaObject CameraUpdateFactory;
        private AndroidJavaObject projection;
        private AndroidJavaObject CoordinateConverter;
        /// <summary>
        /// Fetches the projection only when none is held yet and the map exists. The screen and
        /// OpenGL conversions below call this first and then use projection directly.
        /// </summary>
        private void UpdateProjection()
        {
            if (projection == null && aMap!=null){
                projection = aMap.Call<AndroidJavaObject>("getProjection");
            }
        }
        /// <summary>
        /// Applies a camera update at once. animateCamera below applies it with animation. Both
        /// skip a null map or a null update.
        /// </summary>
        private void moveCamera(AndroidJavaObject cameraPos)
        {
            if (aMap != null && cameraPos!=null){
                aMap.Call("moveCamera", cameraPos);
            }
        }
        private void animateCamera(AndroidJavaObject cameraPos)
        {
            if (aMap != null && cameraPos!=null){
                aMap.Call("animateCamera", cameraPos);
            }
        }

        private AndroidJavaObject NewLatLng(double latitude, double longitude)
        {
          return new AndroidJavaObject("com.amap.api.maps.model.LatLng",latitude,longitude);
        }
        private AndroidJavaObject NewPoint(int px, int py)
        {
          return new AndroidJavaObject("android.graphics.Point",px,py);
        }

        private void setAmapLanguageEn()
        {
            if (aMap != null){
            }           
        }

        private void Init()
        {  
            // The API key is handed to MapsInitializer before any map object is built.
            AndroidJavaClass loader = new AndroidJavaClass("com.amap.api.maps.MapsInitializer");
            loader.CallStatic("setApiKey", android_apiKey);
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
            // Passes the fixed 1280 by 1280 size from width and height to the native library.
            InitMapSize(width,height);
            mapControlClass = new AndroidJavaClass("com.amap.api.maps.UnityGLRenderer");
            CameraUpdateFactory = new AndroidJavaClass("com.amap.api.maps.CameraUpdateFactory");
            if (mapControlClass!=null){
                // The renderer singleton gets the current Unity activity as its context before the
                // map and its projection are read from it.
                mapControlObj = mapControlClass.CallStatic<AndroidJavaObject>("getInstance");
                if (mapControlObj != null){
                    mapControlObj.Call("setContext", jo);
                    aMap = mapControlObj.Call<AndroidJavaObject>("getMap"); 
                    projection = aMap.Call<AndroidJavaObject>("getProjection");
                }
            }else {
                Debugger.Log("android get Amap class fail");
            }
            // Built from the activity here and reused by CoordinateConvert for every conversion.
            CoordinateConverter = new AndroidJavaObject("com.amap.api.maps.CoordinateConverter",jo);
            setAmapLanguageEn();
        }

        public void SetDoubleTouch(bool isDoubleTouch)
        {
            touchControl.SetDoubleTouch(isDoubleTouch);
        }
        public void SetSize(int w ,int h)
        {
            if (mapControlObj != null){
                // The Java setSize call receives both ints, packed into an object array.
                mapControlObj.Call("setSize",new object[] {w, h});
            }
        }

        /// <summary>
        /// 取得当前坐标
        /// </summary>
        public CameraProsition GetCameraPosition()
        {

            // Copies bearing, tilt and zoom from the Java CameraPosition, and latitude and
            // longitude from its target LatLng, into a new CameraProsition. If the target is null,
            // the coordinates keep their default values. The method returns null when the map or
            // the camera position is missing.
            if (aMap != null){
                AndroidJavaObject cameraPosition = aMap.Call<AndroidJavaObject>("getCameraPosition");
                if (cameraPosition != null){
                    CameraProsition cameraProsition = new CameraProsition();
                    AndroidJavaObject target = cameraPosition.Get<AndroidJavaObject>("target");
                    cameraProsition.bearing = cameraPosition.Get<float>("bearing");
                    cameraProsition.tilt = cameraPosition.Get<float>("tilt");
                    cameraProsition.zoom = cameraPosition.Get<float>("zoom");
                    if (target != null){
                        cameraProsition.latitude = target.Get<double>("latitude");
                        cameraProsition.longitude = target.Get<double>("longitude");
                    }  
                    return cameraProsition;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares the new state with the last one field by field, using exact equality. For
        /// example, zoom 15.0 to 15.0 raises nothing, while latitude 39.9 to 39.9001 raises
        /// OnPositionChanged. The new state is then stored, and the markers are refreshed on every
        /// call whether or not anything changed.
        /// </summary>
        public void Update()
        {
            CameraProsition newProsition = GetCameraPosition();
            bool updateZoom = false;
            bool updateTilt = false;
            bool updateBearing = false;
            bool updatePosition = false;
            if (lastProsition == null){
                updateZoom=updateTilt=updateBearing=updatePosition = true;
            }else {
                if (newProsition.zoom != lastProsition.zoom){
                    updateZoom = true;
                }
                if (newProsition.tilt != lastProsition.tilt){
                    updateTilt = true;
                }
                if (newProsition.bearing != lastProsition.bearing){
                    updateBearing = true;
                }
                if (newProsition.latitude != lastProsition.latitude||
                    newProsition.longitude != lastProsition.longitude){
                    updatePosition = true;
                }
            }
            if (updateZoom && OnScaleChanged != null){
                OnScaleChanged(newProsition.zoom);
            }
            if (updatePosition && OnPositionChanged != null){
                OnPositionChanged((float)newProsition.longitude, (float)newProsition.latitude);
            }
            lastProsition = newProsition;

            layer.UpdateMarkers();
        }

        /// <summary>
        /// Returns 0 when there is no map.
        /// </summary>
        public float GetScalePerPixel()
        {
            if (aMap != null){
                return aMap.Call<float>("getScalePerPixel");
            }
            return 0;
        }

        public void SetPointToCenter(int px, int py)
        {
            if (aMap != null){
                aMap.Call("setPointToCenter",px,py);
            }
        }


        public float GetCurrentZoom()
        {
            return GetCameraPosition().zoom;
        }



        public void SetZoomRange(float minZoom,float maxZoom)
        {
            // Orders the arguments first, so SetZoomRange(18, 3) still sets the minimum to 3 and
            // the maximum to 18.
            float min = Mathf.Min(minZoom,maxZoom);
            float max = Mathf.Max(minZoom,maxZoom);
            if (aMap != null){
                aMap.Call("setMinZoomLevel",min);
                aMap.Call("setMaxZoomLevel", max);
            }
        }

        public void ZoomIn()
        {
            // ZoomIn and ZoomOut animate the camera. ZoomBy, ZoomTo, ScrollBy, MoveToLatLng,
            // ChangeTilt and ChangeBearing use moveCamera and jump at once.
            animateCamera(CameraUpdateFactory.CallStatic<AndroidJavaObject>("zoomIn"));
        }

        public void ZoomOut()
        {
            animateCamera(CameraUpdateFactory.CallStatic<AndroidJavaObject>("zoomOut"));
        }

        public void ZoomBy(float amount)
        {
            moveCamera(CameraUpdateFactory.CallStatic<AndroidJavaObject>("zoomBy",amount));
        }

        public void ZoomBy(float amount, int px, int py)
        {
            // Flips py against the fixed height before passing the point to setPointToCenter, so
            // py counts from the bottom. With height 1280, py 200 becomes 1080. The zoom then
            // follows through moveCamera.
            SetPointToCenter(px,(height - py));
            ZoomBy(amount);
        }

        public void ZoomTo(float level)
        {
            moveCamera(CameraUpdateFactory.CallStatic<AndroidJavaObject>("zoomTo",level));
        }
        
        public void ScrollBy(float px, float py)
        {
            moveCamera(CameraUpdateFactory.CallStatic<AndroidJavaObject>("scrollBy",px,py));
        }

        public void MoveToLatLng(double latitude, double longitude)
        {
            moveCamera(CameraUpdateFactory.CallStatic<AndroidJavaObject>("newLatLng",NewLatLng(latitude,longitude)));
        }

        public void ChangeTilt(float tilt)
        {
            moveCamera(CameraUpdateFactory.CallStatic<AndroidJavaObject>("changeTilt",tilt));
        }

        public void ChangeBearing(float bearing)
        {
            moveCamera(CameraUpdateFactory.CallStatic<AndroidJavaObject>("changeBearing",bearing));
        }

        public Camera camera
        {
            get {
                return _camera;
            }
            
            set {
                _camera = value;
            }
        }
        public CameraProsition cameraProsition
        {
            get {
                return _cameraProsition;
            }
        }

        public TouchControl touchControl {
            get {
                return _touchControl;
            }
        }

        public AMapLayer  layer
        {
            get {
                return _layer;
            }
        }

        /// <summary>
        /// Width and height are fixed at 1280 whatever the screen size. InitMapSize, the center
        /// (640, 640) and toScreenLocation's offsets all use these values.
        /// </summary>
        public int width
        {
            get {
                return 1280;
            }
        }

        public int height
        {
            get {
                return 1280;
            }
        }

        public Vector2 center
        {
            get {
                return new Vector2(width/2, height/2);
            }
        }

        public Vector2 toOpenGLLocation(double latitude, double longitude)
        {
            UpdateProjection();
            Vector2 point = new Vector2();
            // Returns (0, 0) when the projection gives back no point. The double x and y are
            // narrowed to float.
            AndroidJavaObject aPoint = projection.Call<AndroidJavaObject>("toOpenGLLocation",NewLatLng(latitude, longitude));
            if(aPoint != null){
                point.x = (float)aPoint.Get<double>("x");
                point.y = (float)aPoint.Get<double>("y");
            }
            return point;
        }

        public Vector2 fromScreenLocation(int px, int py)
        {
            UpdateProjection();
            Vector2 latlon = new Vector2();
            // The result holds latitude in x and longitude in y, both narrowed to float. It is (0,
            // 0) if the Java call returns null.
            AndroidJavaObject aPoint = projection.Call<AndroidJavaObject>("fromScreenLocation",NewPoint(px, py));
            if(aPoint != null){
                latlon.x = (float)aPoint.Get<double>("latitude");
                latlon.y = (float)aPoint.Get<double>("longitude");
            }
            return latlon;
        }

        public Vector2 toScreenLocation(double latitude, double longitude)
        {
            Vector2 point = new Vector2();
            UpdateProjection();
            // Turns map pixels, which run downward from the top-left, into offsets from the center
            // with y pointing up. Pixel (700, 600) becomes (60, 40). If no point comes back, it
            // logs and returns (-640, 640).
            AndroidJavaObject aPoint = projection.Call<AndroidJavaObject>("toScreenLocation", NewLatLng(latitude, longitude));
            if(aPoint != null){
                point.x = (float)aPoint.Get<int>("x");
                point.y = (float)aPoint.Get<int>("y");
            }else {
                Debugger.LogError("is null");
            }

            return new Vector2(point.x - center.x, center.y - point.y);
        }

        public Vector2 CoordinateConvert(double latitude, double longitude)
        {
          	Vector2 res = new Vector2();
            // Picks the GPS constant of the Java CoordType enum by name, then chains from, coord
            // and convert on the shared converter. The result holds latitude in x and longitude in
            // y, and is (0, 0) when convert returns null.
            AndroidJavaObject gpsType = (new AndroidJavaClass("com.amap.api.maps.CoordinateConverter$CoordType")).CallStatic<AndroidJavaObject>("valueOf","GPS");
            AndroidJavaObject aCoordinateConverter = CoordinateConverter.Call<AndroidJavaObject>("from", gpsType); 
            AndroidJavaObject aPoint = aCoordinateConverter.Call<AndroidJavaObject>("coord",NewLatLng(latitude, longitude)).Call<AndroidJavaObject>("convert");
            if (aPoint != null){
                res.x = (float)aPoint.Get<double>("latitude");
                res.y = (float)aPoint.Get<double>("longitude");
            }
           	return res;
        }

        public float CalculateLineDistance(double startLatitude, double startLongitude, double endLatitude, double endLongitude)
        {
            AndroidJavaObject startLatLng =   NewLatLng(startLatitude, startLongitude);
            AndroidJavaObject endLatLng   = NewLatLng(endLatitude, endLongitude);
            // Builds two Java LatLng objects and returns the float that
            // AMapUtils.calculateLineDistance computes for them.
            AndroidJavaObject aMapUtils = new AndroidJavaClass("com.amap.api.maps.AMapUtils");
            return aMapUtils.CallStatic<float>("calculateLineDistance", startLatLng , endLatLng);
        }


    }

}
