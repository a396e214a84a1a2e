/*
 * Keeps a list of markers, each a Transform tied to a latitude and longitude, and places each one
 * by asking the map for the screen location of its coordinates. Adding a marker positions it at
 * once. UpdateMarkers repositions them all, and setting root reparents every marker before
 * repositioning. Removing a marker drops it from the list and clears its Transform reference, but
 * the scene object itself is left alone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.amap.api;

namespace com.amap.api
{
    public class AMapLayer
    {
        private List<AMapMarker> markers;
        private Transform _root;
        private AMap _map;
        private CameraProsition pos;
        private float scale = 1;

        public AMapLayer(AMap map)
        {
            scale = 1;
            this._map = map;
            this.markers = new List<AMapMarker>();
        }

        public int Count
        {
            get { return this.markers.Count; }
        }

        //添加Marker
        public AMapMarker Add(Transform obj,double latitude,double longitude)
        {
            AMapMarker marker = new AMapMarker(obj,latitude,longitude);
            this.markers.Add(marker);
            UpdateMarker(marker);
            return marker;
        }

        public void Remove(AMapMarker  node)
        {
            this.markers.Remove(node);
            node.Destroy();
        }

        //删除指定Marker 
        public void RemoveAt(int index)
        {
            // An out-of-range index is ignored rather than thrown on.
            if (index < 0 || index >= this.markers.Count)
            {
                return;
            }
            AMapMarker marker = this.markers[index];
            marker.Destroy();
            this.markers.RemoveAt(index);
        }

        //删除指全部Marker 
        public void RemoveAll()
        {
            foreach (AMapMarker marker in this.markers)
            {
                marker.Destroy();
            }
            this.markers.Clear();
        }

        public void UpdateMarkers()
        {
            foreach (AMapMarker marker in this.markers)
            {
                UpdateMarker(marker);
            }
        }

        public void UpdateMarker(AMapMarker marker)
        {
            // The screen location is written as a local position, so it is measured in the space
            // of the marker's parent, the layer root.
            Vector2 pos = _map.toScreenLocation(marker.latitude, marker.longitude);
            marker.obj.localPosition = pos;
        }          

        public Transform root
        {
            get
            {
                return this._root;
            }
            set
            {
                this._root = value;

                // Local positions depend on the parent, so positions are recomputed after
                // reparenting.
                for (int i = 0; i < this.markers.Count; i++)
                {
                    AMapMarker v = this.markers[i];
                    v.root = this._root;
                    UpdateMarkers();
                }
            }
        }
        
    }

}
