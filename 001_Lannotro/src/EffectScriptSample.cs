using UnityEngine;

/// <summary>
/// A subclass of NcEffectBehaviour in which every Unity message handler is empty.
/// </summary>
public class EffectScriptSample : NcEffectBehaviour
{
    void Awake()
    {
    }

	// Use this for initialization
	void Start ()
    {
	}

    // Update is called once per frame
    void Update()
    {
	}

	void FixedUpdate()
    {
    }

    public void LateUpdate()
    {
    }

    void OnDrawGizmos()
    {
    }
}
