/*
 * Tiles the first child renderer's main texture once per _laserStep of the length set by
 * SetLaserLength, and scrolls it along every frame.
 */
using UnityEngine;

public class LaserBodyAnimation : MonoBehaviour
{
    private float _laserLength = 1f;
    public float _laserStep = 4;
    public float _laserSpeed = 1;
    // Use this for initialization
    void Start()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
        Renderer render = GetComponentInChildren<Renderer>();

        if (render != null)
        {
            render.material.SetTextureScale("_MainTex", new Vector2(_laserLength / _laserStep, 1));

            // The offset runs from 0 to 1 every _laserStep / _laserSpeed seconds, e.g. every 4 s
            // for step 4 and speed 1.
            float moveTatle = _laserStep / _laserSpeed;

            Vector2 uvoffset = new Vector2(Time.time % moveTatle / moveTatle, 0);

            render.material.SetTextureOffset("_MainTex", uvoffset);
        }

    }

    public void SetLaserLength(float len)
    {
        _laserLength = len;
    }
}
