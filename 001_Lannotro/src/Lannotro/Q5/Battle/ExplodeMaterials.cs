/*
 * Adds a damage material to selected child renderers and swaps it as a hit-point percentage falls
 * through configured thresholds. SetConfig must run before Check, because Check reads the config.
 * When a Check sees the percentage below the current threshold, it does one of two things. On the
 * first crossing it appends the first pathList material; after that it replaces the appended
 * material with the one for the crossed threshold. It then moves to the next threshold or stops
 * for good.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lannotro.Q5.Battle
{
    public class ExplodeConfig
    {
        public List<int> hpList = new List<int>();
        public List<string> pathList = new List<string>();

    }
    public class ExplodeMaterials : MonoBehaviour
    {

        private bool _isInit = false;
        private bool _isFinish = false;

        private List<Material> _materialList = new List<Material>();
        private List<Renderer> _rendererList = new List<Renderer>();

        /// <summary>
        /// Position in hpList of the threshold being waited for; the same index picks the pathList
        /// material used when that threshold is crossed.
        /// </summary>
        private int _curIndex = 0;
        private int _curPercentage = 100;
        private ExplodeConfig _config;
        public void Check(int hpPercentage)
        {
            if (_isFinish)
            {
                return;
            }
            // Only one threshold is handled per call. Example with hpList {80, 50}: Check(30)
            // appends pathList[0] and sets the threshold to 50; a second Check(30) swaps in
            // pathList[1] and, with no entry after index 1, finishes.
            if (hpPercentage < _curPercentage)
            {
                if (_config.hpList.Count <= 0 || _config.pathList.Count <= 0)
                {
                    _isFinish = true;
                    return;
                }
                if (_isInit)
                {
                    ChangeMaterialTexture();
                }
                else
                {
                    InitAddMaterial();
                }
                
                if (_curIndex + 1 >= _config.hpList.Count)
                {
                    _isFinish = true;
                }
                else
                {
                    _curPercentage = _config.hpList[++_curIndex];
                }
            }
        }
        public void InitAddMaterial()
        {
            _isInit = true;
            Renderer[] render = this.gameObject.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < render.Length; i++)
            {
                // Only renderers whose object name and shared material name both begin with 'b'
                // get the extra material. If it can't be loaded the method returns, so later
                // renderers stay unchanged while _isInit stays set.
                if (render[i].transform.name[0].Equals('b') && render[i].sharedMaterial.name[0].Equals('b'))
                {
                    Material[] mats = render[i].materials;
                    int oriSize = mats.Length;
                    Material mat = ioo.resourceManager.SpawnRawResources(_config.pathList[0], typeof(Material)) as Material;
                    if (mat == null)
                    {
                        Debugger.Log("can't find material " + _config.pathList[0]);
                        return;
                    }
                    Material[] nMats = new Material[oriSize + 1];
                    for (int k = 0; k != oriSize; k++)
                    {
                        nMats[k] = mats[k];
                    }
                    nMats[oriSize] = mat;
                    _materialList.Add(nMats[oriSize]);
                    _rendererList.Add(render[i]);
                    render[i].materials = nMats;
                }
            }
        }

        public void ChangeMaterialTexture()
        {
            for (int i = 0; i < _materialList.Count; i++)
            {
                Material mat = ioo.resourceManager.SpawnRawResources(_config.pathList[_curIndex], typeof(Material)) as Material;
                _materialList[i] = mat;
                Material[] mats = _rendererList[i].materials;
                // InitAddMaterial put the added material in the last slot, so this overwrites it
                // in place.
                mats[mats.Length - 1] = mat;
                _rendererList[i].materials = mats;
            }
        }

        public void SetConfig(string configId)
        {
        }
        public void SetConfig(ExplodeConfig config)
        {
            _config = config;

            if (_config.hpList.Count > 0)
            {
                _curIndex = 0;
                _curPercentage = _config.hpList[_curIndex];
            }
            else
            {
                _isFinish = true;
            }
        }
    }
}
