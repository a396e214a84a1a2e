/*
 * Lazily created singleton holding the id-to-ObjectBase registry, a list of leftover ruin
 * GameObjects with a shared parent object, and string-keyed tables of explosion, burning, damage
 * and animation effect data. ObjectBase.Init and Destroy add and remove registry entries, while
 * other code fills the effect tables and reads them back by key. Clear is the reset point: it
 * despawns ruins, destroys the shared parent and every live registered object, and empties most
 * tables, which then need refilling before their getters are used.
 */
using System.Collections.Generic;
using Lannotro.Q5.Base;
using Lannotro.Q5.Battle;
using UnityEngine;

namespace Lannotro.Q5.Base
{
    public class ObjectManager
    {
        private Dictionary<int, ObjectBase> _objects = new Dictionary<int, ObjectBase>();
        private List<GameObject> _ruinObject = new List<GameObject>();

        private Dictionary<string,ExplodeConfig> _explodeConfigs = new Dictionary<string, ExplodeConfig>();
        private Dictionary<string, BurningConfig> _burningEffects = new Dictionary<string, BurningConfig>();
        private Dictionary<string, string> _damageEffects = new Dictionary<string, string>();
        private Dictionary<string, string> _explodeEffects = new Dictionary<string, string>();
        private Dictionary<string, string> _animationEffects = new Dictionary<string, string>();
        
        private static ObjectManager _instance;

        public ObjectManager()
        {
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static ObjectManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ObjectManager();
                }
                return _instance;
            }
        }

        private GameObject _ruinGameObject;
        /// <summary>
        /// Lazily creates an empty GameObject named RuinObject; after Clear destroys it, the next
        /// call makes a new one.
        /// </summary>
        public GameObject GetRuinGameObject()
        {
            if (_ruinGameObject == null)
                CreateRuinGameObject();
            return _ruinGameObject;
        }

        private void CreateRuinGameObject()
        {
            if (_ruinGameObject == null)
                _ruinGameObject = new GameObject("RuinObject");
        }
        
        public ObjectBase GetObject(int id)
        {
            if (_objects.ContainsKey(id))
            {
                return _objects[id];
            }
            return null;
        }

        /// <summary>
        /// Returns the manager's own dictionary, so callers see and change the live registry and
        /// must not add or remove objects while enumerating it.
        /// </summary>
        public Dictionary<int, ObjectBase> GetObjectList()
        {
            return _objects;
        }

        public ObjectBase RemoveObject(int id)
        {
            // Debug.Assert only reports; a missing id still makes the indexer below throw
            // KeyNotFoundException.
            Debug.Assert(_objects.ContainsKey(id));
            ObjectBase objectBase = _objects[id];
            _objects.Remove(id);
            return objectBase;
        }

        public void AddObject(ObjectBase obj)
        {
            // A duplicate id makes Dictionary.Add throw ArgumentException after the assertion
            // reports.
            Debug.Assert(!_objects.ContainsKey(obj.GetId()));
            _objects.Add(obj.GetId(), obj);
        }

        public void AddRuinObject(GameObject o)
        {
            _ruinObject.Add(o);
        }

        public void RemoveRuinObject(GameObject o)
        {
            // Removes only the first entry equal to o; any further duplicates stay in the list.
            for (int i = 0; i < _ruinObject.Count; i++)
            {
                if (o == _ruinObject[i])
                {
                    _ruinObject.RemoveAt(i);
                    break;
                }
            }     
        }

        public void Clear()
        {
            // Each surviving ruin is detached from its parent before being handed to
            // ioo.resourceManager.DeSpawnGameObject, so destroying _ruinGameObject below does not
            // take it down with it.
            foreach (var o in _ruinObject)
            {
                if (o != null)
                {
                    o.transform.SetParent(null);
                    ioo.resourceManager.DeSpawnGameObject(o);
                }
            }
            _ruinObject.Clear();
            _explodeConfigs.Clear();
            _burningEffects.Clear();
            _damageEffects.Clear();

            if (_ruinGameObject != null)
            {
                GameObject.Destroy(_ruinGameObject);
                _ruinGameObject = null;
            }

            // Keys are copied first because ObjectBase.Destroy calls RemoveObject, which would
            // change _objects during enumeration and throw. The ContainsKey check skips ids
            // already removed by an earlier Destroy, and if (o) skips entries whose Unity object
            // is already destroyed.
            List<int> ids = new List<int>(_objects.Keys);
            foreach (var id in ids)
            {
                if (_objects.ContainsKey(id))
                {
                    var o = _objects[id];
                    if (o)
                    {
                        o.Destroy();
                    }
                }
            }

            // Drops whatever entries remain, such as those skipped above as already destroyed.
            _objects.Clear();
            Debug.Assert(_objects.Count == 0);
        }

        public void AddExplodeConfigOneItem(string key, string path, int hpPercent) //健康百分比
        {
            // hpList and pathList grow together, so index i pairs a percent with a path; e.g.
            // adding ("a","p1",70) then ("a","p2",30) gives hpList [70,30] and pathList [p1,p2].
            if (_explodeConfigs.ContainsKey(key))
            {
                ExplodeConfig explodeConfig = _explodeConfigs[key];
                explodeConfig.hpList.Add(hpPercent);
                explodeConfig.pathList.Add(path);
            }
            else
            {
                ExplodeConfig explodeConfig = new ExplodeConfig();
                _explodeConfigs[key] = explodeConfig;
                explodeConfig.hpList.Add(hpPercent);
                explodeConfig.pathList.Add(path);
            }
        }

        public ExplodeConfig GetExplodeConfig(string key)
        {
			Debug.Assert(_explodeConfigs.ContainsKey(key), key);
			return _explodeConfigs[key];
        }

        public void AddBurningEffect(string key, int hpPercent, string path)
        {
            // A later call with the same key replaces the earlier config instead of adding to it.
            BurningConfig config = new BurningConfig();
            config.percent = hpPercent;
            config.path = path;
            _burningEffects[key] = config;
        }

        public BurningConfig GetBurningConfig(string key)
        {
            Debug.Assert(_burningEffects.ContainsKey(key), key);
            return _burningEffects[key];
        }

        public void AddDamageEffect(string key, string path)
        {
            _damageEffects[key] = path;
        }

        public string GetDamageEffect(string key)
        {
            Debug.Assert(_damageEffects.ContainsKey(key), key);
            return _damageEffects[key];
        }

        public void AddExplodeEffect(string key, string path)
        {
            _explodeEffects[key] = path;
        }

        public string GetExplodeEffect(string key)
        {
            Debug.Assert(_explodeEffects.ContainsKey(key), key);
            return _explodeEffects[key];
        }

        public void AddAnimationEffect(string key, string path)
        {
            _animationEffects[key] = path;
        }

        public string GetAnimationEffect(string key)
        {
            // Unlike the other getters there is no assertion here; an unknown key throws
            // KeyNotFoundException.
            return _animationEffects[key];
        }
    }
}
