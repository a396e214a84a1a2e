// Stand-in for the Java side of the AMap Android map SDK, as AMap.cs calls it through AndroidJavaObject: a Web
// Mercator map of a given pixel size whose camera (target, zoom, tilt, bearing) moves by camera updates, with the
// projection between screen pixels and coordinates, GPS to GCJ-02 conversion and line distance. Animated camera
// moves land at once; nothing is drawn.
using System;
using UnityEngine;

namespace AMapJava
{
    [JavaClass("com.amap.api.maps.model.LatLng")]
    public class LatLng
    {
        public double latitude, longitude;
        public LatLng(double latitude, double longitude) { this.latitude = latitude; this.longitude = longitude; }
    }

    [JavaClass("android.graphics.Point")]
    public class Point
    {
        public int x, y;
        public Point(int x, int y) { this.x = x; this.y = y; }
    }

    [JavaClass("android.graphics.PointF")]
    public class PointF
    {
        public float x, y;
        public PointF(float x, float y) { this.x = x; this.y = y; }
    }

    [JavaClass("com.amap.api.maps.model.CameraPosition")]
    public class CameraPosition
    {
        public LatLng target;
        public float zoom, tilt, bearing;
    }

    [JavaClass("com.amap.api.maps.MapsInitializer")]
    public class MapsInitializer
    {
        public static string apiKey;
        public static void setApiKey(string key) { apiKey = key; }
    }

    [JavaClass("com.amap.api.maps.UnityGLRenderer")]
    public class UnityGLRenderer
    {
        static UnityGLRenderer s_instance;
        public object context;
        readonly AMap _map = new AMap();
        public static UnityGLRenderer getInstance() { return s_instance ?? (s_instance = new UnityGLRenderer()); }
        public void setContext(object activity) { context = activity; }
        public AMap getMap() { return _map; }
        public void setSize(int w, int h) { _map.width = w; _map.height = h; }
    }

    /// <summary>A change of the camera, applied by moveCamera or animateCamera.</summary>
    public class CameraUpdate
    {
        public readonly Action<AMap> apply;
        public CameraUpdate(Action<AMap> apply) { this.apply = apply; }
    }

    [JavaClass("com.amap.api.maps.CameraUpdateFactory")]
    public class CameraUpdateFactory
    {
        public static CameraUpdate zoomIn() { return new CameraUpdate(m => m.SetZoom(m.zoom + 1)); }
        public static CameraUpdate zoomOut() { return new CameraUpdate(m => m.SetZoom(m.zoom - 1)); }
        public static CameraUpdate zoomBy(float amount) { return new CameraUpdate(m => m.SetZoom(m.zoom + amount)); }
        public static CameraUpdate zoomTo(float zoom) { return new CameraUpdate(m => m.SetZoom(zoom)); }
        public static CameraUpdate scrollBy(float xPixel, float yPixel) { return new CameraUpdate(m => m.ScrollBy(xPixel, yPixel)); }
        public static CameraUpdate newLatLng(LatLng latLng) { return new CameraUpdate(m => m.target = latLng); }
        public static CameraUpdate changeTilt(float tilt) { return new CameraUpdate(m => m.tilt = Mathf.Clamp(tilt, 0f, 45f)); }
        public static CameraUpdate changeBearing(float bearing) { return new CameraUpdate(m => m.bearing = (bearing % 360f + 360f) % 360f); }
    }

    public class AMap
    {
        public int width = 1280, height = 1280;
        public LatLng target = new LatLng(39.90923, 116.397428);
        public float zoom = 10f, tilt, bearing, minZoom = 3f, maxZoom = 19f;
        /// <summary>The screen pixel the target is shown at; the centre unless setPointToCenter moved it.</summary>
        public double anchorX = double.NaN, anchorY = double.NaN;
        readonly Projection _projection;

        public AMap() { _projection = new Projection(this); }
        public double AnchorX { get { return double.IsNaN(anchorX) ? width / 2.0 : anchorX; } }
        public double AnchorY { get { return double.IsNaN(anchorY) ? height / 2.0 : anchorY; } }

        public Projection getProjection() { return _projection; }
        public void moveCamera(CameraUpdate update) { update.apply(this); }
        public void animateCamera(CameraUpdate update) { update.apply(this); }
        public CameraPosition getCameraPosition()
        {
            return new CameraPosition { target = new LatLng(target.latitude, target.longitude), zoom = zoom, tilt = tilt, bearing = bearing };
        }
        public void setMinZoomLevel(float z) { minZoom = z; SetZoom(zoom); }
        public void setMaxZoomLevel(float z) { maxZoom = z; SetZoom(zoom); }

        /// <summary>Metres a screen pixel covers at the target.</summary>
        public float getScalePerPixel()
        {
            return (float)(156543.03392 * Math.Cos(target.latitude * Math.PI / 180) / Math.Pow(2, zoom));
        }

        /// <summary>The place under this screen pixel becomes the target, shown where it is: zooms then pivot on it.</summary>
        public void setPointToCenter(int x, int y)
        {
            target = _projection.fromScreenLocation(new Point(x, y));
            anchorX = x;
            anchorY = y;
        }

        public void SetZoom(float z) { zoom = Mathf.Clamp(z, minZoom, maxZoom); }

        /// <summary>Moves the view by pixels: the map slides the other way.</summary>
        public void ScrollBy(float dx, float dy)
        {
            double scale = 256 * Math.Pow(2, zoom);
            var w = Mercator.ToWorld(target, scale);
            target = Mercator.FromWorld(w.x + dx, w.y + dy, scale);
        }
    }

    static class Mercator
    {
        public static (double x, double y) ToWorld(LatLng p, double scale)
        {
            double s = Math.Sin(Math.Max(-85.05112878, Math.Min(85.05112878, p.latitude)) * Math.PI / 180);
            return ((p.longitude + 180) / 360 * scale, (0.5 - Math.Log((1 + s) / (1 - s)) / (4 * Math.PI)) * scale);
        }

        public static LatLng FromWorld(double x, double y, double scale)
        {
            double lng = x / scale * 360 - 180;
            double lat = 90 - 360 * Math.Atan(Math.Exp((y / scale - 0.5) * 2 * Math.PI)) / Math.PI;
            return new LatLng(lat, lng);
        }
    }

    public class Projection
    {
        readonly AMap _map;
        public Projection(AMap map) { _map = map; }
        double Scale { get { return 256 * Math.Pow(2, _map.zoom); } }

        public Point toScreenLocation(LatLng p)
        {
            var w = Mercator.ToWorld(p, Scale);
            var t = Mercator.ToWorld(_map.target, Scale);
            return new Point((int)Math.Round(w.x - t.x + _map.AnchorX), (int)Math.Round(w.y - t.y + _map.AnchorY));
        }

        public LatLng fromScreenLocation(Point p)
        {
            var t = Mercator.ToWorld(_map.target, Scale);
            return Mercator.FromWorld(t.x + p.x - _map.AnchorX, t.y + p.y - _map.AnchorY, Scale);
        }

        /// <summary>The place in the map's GL coordinates: world pixels at zoom 20.</summary>
        public PointF toOpenGLLocation(LatLng p)
        {
            var w = Mercator.ToWorld(p, 256 * Math.Pow(2, 20));
            return new PointF((float)w.x, (float)w.y);
        }
    }

    [JavaClass("com.amap.api.maps.CoordinateConverter$CoordType")]
    public class CoordType
    {
        public readonly string name;
        CoordType(string name) { this.name = name; }
        public static CoordType valueOf(string name) { return new CoordType(name); }
    }

    /// <summary>Converts GPS (WGS-84) coordinates to the map's GCJ-02; places outside China are unchanged.</summary>
    [JavaClass("com.amap.api.maps.CoordinateConverter")]
    public class CoordinateConverter
    {
        CoordType _from;
        LatLng _coord;
        /// <summary>
        /// The context argument is ignored in this stub; the AMap converter keeps the Android
        /// context it is given.
        /// </summary>
        public CoordinateConverter(object context) { }
        public CoordinateConverter from(CoordType type) { _from = type; return this; }
        public CoordinateConverter coord(LatLng p) { _coord = p; return this; }

        public LatLng convert()
        {
            if (_coord == null) return null;
            // Only GPS input is converted in this stub, and every other type comes back as an
            // unchanged copy, whereas the AMap converter also converts from its other supported
            // source types.
            if (_from == null || _from.name != "GPS" || OutOfChina(_coord)) return new LatLng(_coord.latitude, _coord.longitude);
            const double a = 6378245.0, ee = 0.00669342162296594323;
            double x = _coord.longitude - 105.0, y = _coord.latitude - 35.0;
            double dLat = -100.0 + 2.0 * x + 3.0 * y + 0.2 * y * y + 0.1 * x * y + 0.2 * Math.Sqrt(Math.Abs(x))
                + (20.0 * Math.Sin(6.0 * x * Math.PI) + 20.0 * Math.Sin(2.0 * x * Math.PI)) * 2.0 / 3.0
                + (20.0 * Math.Sin(y * Math.PI) + 40.0 * Math.Sin(y / 3.0 * Math.PI)) * 2.0 / 3.0
                + (160.0 * Math.Sin(y / 12.0 * Math.PI) + 320 * Math.Sin(y * Math.PI / 30.0)) * 2.0 / 3.0;
            double dLng = 300.0 + x + 2.0 * y + 0.1 * x * x + 0.1 * x * y + 0.1 * Math.Sqrt(Math.Abs(x))
                + (20.0 * Math.Sin(6.0 * x * Math.PI) + 20.0 * Math.Sin(2.0 * x * Math.PI)) * 2.0 / 3.0
                + (20.0 * Math.Sin(x * Math.PI) + 40.0 * Math.Sin(x / 3.0 * Math.PI)) * 2.0 / 3.0
                + (150.0 * Math.Sin(x / 12.0 * Math.PI) + 300.0 * Math.Sin(x / 30.0 * Math.PI)) * 2.0 / 3.0;
            double radLat = _coord.latitude / 180.0 * Math.PI;
            double magic = 1 - ee * Math.Sin(radLat) * Math.Sin(radLat);
            double sqrtMagic = Math.Sqrt(magic);
            dLat = dLat * 180.0 / (a * (1 - ee) / (magic * sqrtMagic) * Math.PI);
            dLng = dLng * 180.0 / (a / sqrtMagic * Math.Cos(radLat) * Math.PI);
            return new LatLng(_coord.latitude + dLat, _coord.longitude + dLng);
        }

        static bool OutOfChina(LatLng p)
        {
            return p.longitude < 72.004 || p.longitude > 137.8347 || p.latitude < 0.8293 || p.latitude > 55.8271;
        }
    }

    [JavaClass("com.amap.api.maps.AMapUtils")]
    public class AMapUtils
    {
        /// <summary>Great-circle distance in metres.</summary>
        public static float calculateLineDistance(LatLng a, LatLng b)
        {
            const double r = 6371000.0;
            double dLat = (b.latitude - a.latitude) * Math.PI / 180, dLng = (b.longitude - a.longitude) * Math.PI / 180;
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(a.latitude * Math.PI / 180) * Math.Cos(b.latitude * Math.PI / 180) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return (float)(2 * r * Math.Asin(Math.Sqrt(h)));
        }
    }
}
