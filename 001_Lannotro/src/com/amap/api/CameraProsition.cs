/*
 * Holds bearing, tilt and zoom as floats, and latitude and longitude as doubles.
 */
using UnityEngine;

namespace com.amap.api
{
    public class CameraProsition
    {
        public float bearing;

        public float tilt;

        public float zoom;

        public double latitude;
        public double longitude;
    }
}
