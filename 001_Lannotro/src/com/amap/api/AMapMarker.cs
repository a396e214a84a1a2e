/*
 * Holds a Transform together with a latitude and longitude that are fixed at construction and
 * read-only afterwards; root reads and sets the Transform's parent.
 */
using UnityEngine;

namespace com.amap.api
{
    public class AMapMarker
    {
        private Transform _obj;
        private int Id;
        private double _latitude;
        private double _longitude;

        public AMapMarker( Transform obj,double latitude,double longitude)
        {
            this._obj = obj;
            this._latitude = latitude;
            this._longitude = longitude;
        }

        /// <summary>
        /// Only clears the Transform reference; afterwards obj returns null, and reading or setting
        /// root throws a NullReferenceException.
        /// </summary>
        public void Destroy()
        {
            this._obj = null;
        }  

        public Transform root
        {
            get 
            {
                return _obj.parent;
            }
            set
            {
                _obj.parent = value;
            }
        }

        public Transform obj
        {
            get
            {
                return _obj;
            }
        }

        public double latitude
        {
            get
            {
                return _latitude;
            }
        }

        public double longitude
        {
            get
            {
                return _longitude;
            }
        }
    }
}
