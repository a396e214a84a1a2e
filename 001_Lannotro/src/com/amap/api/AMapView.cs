/*
 * Binds the AMap singleton to a camera and marker layer, and shows the map through a render
 * texture set on both this object's material and a RawImage. Awake hands over the camera and layer
 * root before Start reads the touch controller and sizes the texture. One coroutine draws the map
 * at the end of each frame through a native plugin callback; another polls the map size every
 * second and resizes on change. Update forwards touches only when they land on this object or the
 * image.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace com.amap.api
{
	public class AMapView:MonoBehaviour
	{
        public Camera targetCamera;
        public Transform targetLayer;
        public RawImage targetImage;
		/// <summary>
		/// The native plugin returns a render callback pointer, which GL.IssuePluginEvent runs on
		/// Unity's render thread.
		/// </summary>
		[DllImport("GNaviMapex", EntryPoint = "GetRenderEventFunc")]
        private static extern System.IntPtr GetRenderEventFunc();
        
        /// <summary>
        /// rTexure is the current target; otherTexture is the spare kept from the previous resize.
        /// </summary>
        RenderTexture rTexure;
        RenderTexture otherTexture;
        TouchControl touch;

		void Awake()
		{
            AMap.Instance.camera = targetCamera;
            AMap.Instance.layer.root = targetLayer;
        }

		void Start()
        {
            
            touch = AMap.Instance.touchControl;     
            resize(AMap.Instance.width, AMap.Instance.height);

            StartCoroutine(RenderAMap());     
            
            StartCoroutine(CheckSize());
        }

        IEnumerator RenderAMap()
        {

            while (true)
            {
                // Waiting for the end of the frame draws the map after the frame's cameras have
                // rendered.
                yield return new WaitForEndOfFrame();

                //绘制矢量地图引擎
                Graphics.SetRenderTarget(rTexure);
                // The texture is cleared to white, depth included, then event id 1 is passed to
                // the native callback, then the map updates.
                GL.Clear(true, true, Color.white);
                GL.IssuePluginEvent(GetRenderEventFunc(), 1);
                AMap.Instance.Update();
              
            }
        }
        //地图大小检测
        IEnumerator CheckSize()
        {
            // Both start at 0, so the first check, one second in, sees a change and resizes again,
            // leaving Start's texture as the spare.
            int tempWidth = 0;
            int tempHeigh = 0;
            while (true)
            {
                yield return new WaitForSeconds(1.0f);
                if (AMap.Instance.width != tempWidth || AMap.Instance.height != tempHeigh)
                {
                    resize(AMap.Instance.width, AMap.Instance.height);
                    tempWidth = AMap.Instance.width;
                    tempHeigh = AMap.Instance.height;
                }
             }
        }

		void OnDestroy()
        {
            StopCoroutine("RenderAMap");
            if (this.rTexure == RenderTexture.active) RenderTexture.active = null;
            if (this.otherTexture != null)
            {
                this.otherTexture.Release();
                this.otherTexture = null;
            }
            if (this.rTexure != null)
            {
                this.rTexure.Release();
                this.rTexure = null;
            }
        }

        private void resize(int w, int h)
        {
            // Two textures swap roles: the previous spare is reused and the current one becomes
            // the spare. A spare of another size is released and a new texture made instead.
            RenderTexture texture = this.otherTexture;
            // For sizes 800x600, then 1024x768, then 800x600: the second call keeps the 800x600
            // texture as the spare and makes a new one; the third reuses that spare and keeps the
            // 1024x768 one.
            if (texture != null && (texture.width != w || texture.height != h))
            {
                texture.Release();
                texture = null;
            }
            if (this.rTexure != null)
            {
                if (this.rTexure == RenderTexture.active) RenderTexture.active = null;
                this.otherTexture = this.rTexure;
            }
            this.rTexure = texture;
            // A new texture is made only when there is no spare of this size.
            if (this.rTexure == null)
            {
                // 24-bit depth buffer, 16-bit RGB565 colour.
                this.rTexure = new RenderTexture(w, h, 24, RenderTextureFormat.RGB565);
                if (!this.rTexure.IsCreated())
                    this.rTexure.Create();
            }
            // 手动设置投影模式为正射投影,防止unity自动设置
            this.targetCamera.orthographic = true;
            this.transform.localScale = new Vector3((float)this.targetCamera.pixelWidth, (float)this.targetCamera.pixelHeight, 1.0f);

            GetComponent<Renderer>().material.mainTexture = this.rTexure;
            this.targetImage.texture = this.rTexure;
            AMap.Instance.SetSize(w, h);
        }

		void Update()
        {
            if(AMap.Instance.interactable == false)
            {
                return;
            }
            // Only one or two touches are handled; three or more are ignored, and both points of a
            // pair must land on the map.
            if (Input.touchCount == 1)
            {
                if (IsTouchOn(Input.GetTouch(0).position))
                {
                    touch.TouchOne(Input.GetTouch(0).phase, Input.GetTouch(0).position);
                }
            }
            else if (Input.touchCount == 2)
            {
                if (IsTouchOn(Input.GetTouch(0).position))
                    if (IsTouchOn(Input.GetTouch(1).position))
                    {
                        touch.TouchTwo(Input.GetTouch(0).phase, Input.GetTouch(0).position, Input.GetTouch(1).phase, Input.GetTouch(1).position);
                    }
            }
        }

        bool IsTouchOn(Vector2 pos)
        {
           
            Ray ray = this.targetCamera.ScreenPointToRay(pos);
            RaycastHit hit;
            // Casts up to 100000 units against the Movie layer only; the nearest hit must be this
            // object or the RawImage's object.
            if (Physics.Raycast(ray, out hit, 100000, Util.BitLshift(1, LayerMask.NameToLayer("Movie"))))
            {
                if (hit.collider.gameObject == this.gameObject)
                {
                    return true;
                }
                else if (hit.collider.gameObject == this.targetImage.gameObject)
                {
                    return true;
                }
            }
            return false;
        }
	}
}
