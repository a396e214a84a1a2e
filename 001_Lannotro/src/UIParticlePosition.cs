/*
 * Moves the particle systems under this object further apart on screens larger than a design
 * resolution. Awake records the local position of every ParticleSystem transform in the subtree,
 * including inactive ones. Start then multiplies each recorded x and y once by per-axis factors
 * derived from the screen size.
 */
using System.Collections.Generic;
using UnityEngine;

class UIParticlePosition : MonoBehaviour
{
    private class PositionData
    {
        public Transform transform;
        public UnityEngine.Vector3 beginPosition = UnityEngine.Vector3.one;
    }

    private List<PositionData> positionDatas = new List<PositionData>();

    public float designWidth = 1280;
    public float designHeight = 720;

    public float widthRadio = 1.0f;
    public float heightRadio = 1.0f;

    private void Awake()
    {
        ParticleSystem[] particleSystems = transform.GetComponentsInChildren<ParticleSystem>(true);

        foreach (var particleSystem in particleSystems)
        {
            var positionData = new PositionData();
            positionData.transform = particleSystem.transform;
            positionData.beginPosition = particleSystem.transform.localPosition;
            positionDatas.Add(positionData);
        }

    }

    void Start()
    {
        float desginW = designWidth;
        float desginH = designHeight;

        float currentW = Screen.width;
        float currentH = Screen.height;

        // The factors grow with the square root of the size ratio; for example, a 1920-wide screen
        // against a 1280 design gives sqrt(1.5), about 1.22, before widthRadio.
        float x = Mathf.Sqrt(currentW / desginW) * widthRadio;
        float y = Mathf.Sqrt(currentH / desginH) * heightRadio;

        bool isDemain = (designWidth / designHeight) > (currentW / currentH);
        bool isLowerTargetT = currentH <= designHeight;
        bool isLowerTargetW = currentW <= designWidth;

        // Scaling applies only when the screen's aspect ratio is narrower than the design's and
        // the screen exceeds the design in both width and height. Otherwise the factors are 1 and
        // the recorded positions are written back unchanged.
        if ((!isDemain) || isLowerTargetT || isLowerTargetW)
        {
            x = 1.0f;
            y = 1.0f;
        }

        for (int i = 0; i < positionDatas.Count; i++)
        {
            var data = positionDatas[i];
            // A destroyed particle transform compares equal to null in Unity, so it is skipped; z
            // is kept as recorded.
            if (data.transform != null)
            {
                var pv = data.beginPosition;
                data.transform.localPosition = new UnityEngine.Vector3(pv.x * x, pv.y * y, pv.z);
            }
        }
    }
}
