/*
 * Base MonoBehaviour for scene objects that register under an integer id with the ObjectManager
 * singleton in Init and unregister in Destroy. Movement, animation, attachment and hit callbacks
 * are empty virtual hooks here. The base class itself only handles identity, transform access,
 * visibility and a proximity query over the manager's registry. Init must run before GetId,
 * Destroy or LeaveScene are useful, since the id is only set there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Lannotro.Q5.Battle;

namespace Lannotro.Q5.Base
{
    public class ObjectBase : MonoBehaviour
    {
        protected static Vector3 INIT_POS = new Vector3(0f, -10f, 0f);
        protected static Quaternion INIT_ROT = Quaternion.identity;
        private int _id;

        public ObjectBase()
        {
        }

        public int GetId()
        {
            return _id;
        }

        /// <summary>
        /// The id must be unique in the manager; registering a second object with the same id makes
        /// the dictionary Add in AddObject throw.
        /// </summary>
        public virtual void Init(int id)
        {
            _id = id;
            ObjectManager.Instance.AddObject(this);
        }

        public void SetPosition(Vector3 pos)
        {
            transform.position = pos;
        }

        public Vector3 GetPosition()
        {
            return transform.position;
        }

        public virtual bool IsCharacter()
        {
            return false;
        }

        public virtual void PlayAnimation(AnimationID ani, bool immediate, int animationCallbackId)
        {
            
        }

        public virtual void Goto(Vector3 dest, float range)
        {
        }

        public virtual void Rotateto(Quaternion rot)
        {
           
        }



        /// <summary>
        /// A true isHide deactivates the GameObject, and false activates it again.
        /// </summary>
        public virtual void Hide(bool isHide)
        {
            gameObject.SetActive(!isHide);
        }

        public virtual void LeaveScene()
        {
            Destroy();
        }

        /// <summary>
        /// Unregisters before destroying; for an object never passed through Init, or destroyed
        /// twice, RemoveObject's indexer throws because the id is absent.
        /// </summary>
        public virtual void Destroy()
        {
            ObjectManager.Instance.RemoveObject(GetId());
			GameObject.DestroyObject(gameObject);
        }

        protected virtual void OnHitAction(System.Object o)
        { 
        }

        protected virtual void OnEndAction(System.Object o)
        {
            
        }

        protected virtual void OnGotoEnd(System.Object o)
        {
        }
        
        public virtual void AddAttachObject(GameObject go)
        {

        }

		public virtual void SyncTransformInfo( out Vector3 position , out Quaternion rot , out Quaternion actRot )
        {
			position = transform.position;
            rot = transform.rotation;
            actRot = transform.rotation;
        }

        /// <summary>
        /// Collects registered objects lying strictly inside an axis-aligned cube of half-width 5
        /// around this position, this object included if it is registered; e.g. from (0,0,0) an
        /// object at (4.9,-3,2) is kept, but one at (5,0,0) is not.
        /// </summary>
        public virtual ObjectBase[] GetSelectObjectList()
        {
            List<ObjectBase> objList = new List<ObjectBase>();
            Dictionary<int, ObjectBase> dicList = ObjectManager.Instance.GetObjectList();
            Transform t = null;
            ObjectBase ob = null;
            Vector3 dPos;
            Vector3 nowPos = transform.position;
            foreach (int key in dicList.Keys)
            {
                ob = dicList[key];
                t = ob.transform;
                dPos = t.position;
                if (Math.Abs(dPos.x - nowPos.x) < 5.0f
                    && Math.Abs(dPos.y - nowPos.y) < 5.0f
                    && Math.Abs(dPos.z - nowPos.z) < 5.0f)
                {
                    objList.Add(ob);
                }
            }
            return objList.ToArray();
        }

        protected virtual void Update()
        {
        }
    }
}
