/*
 * Fades every child renderer from opaque to invisible over time. Awake builds, per renderer, a
 * parallel list of materials on a transparent unlit shader that reuse the original main textures.
 * Play swaps those in, unless NotchangeMat is set, and starts a timer. Each Update turns the
 * elapsed time into an alpha through the curve and writes it to the _Color of the materials being
 * faded. When the alpha reaches zero the fade stops and the callback given to Play runs once.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransparentObject : MonoBehaviour
{
    /// <summary>
    /// When set, the first Update calls Play with no callback, which clears the flag, so the fade
    /// starts once without an outside call.
    /// </summary>
    [SerializeField]
    private bool _isTesting = false;

    public AnimationCurve m_AniCurve = AnimationCurve.EaseInOut(0.2f, 0f, 0.5f, 1f);
    [SerializeField]
    private float _runningNeed = 1f;

    private bool _isPlaying = false;
    private float _runningTime;

    private Renderer[] _renderers;
    /// <summary>
    /// Indexed like _renderers: entry i holds one material per slot of renderer i, and
    /// _transMaterials mirrors it slot for slot.
    /// </summary>
    private List<List<Material>> _orgMaterials = new List<List<Material>>();
    private List<List<Material>> _transMaterials = new List<List<Material>>();

    private Util.VoidDelegateXArgs _finishcb;

    public Transform targetTransform; // 目标物体，将根据该物体的透明度动画来执行动作
    public bool NotchangeMat;
    private void Awake()
    {
        Shader shader = Shader.Find("Q5/Unity/Unlit/Transparent");

        _renderers = gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < _renderers.Length; ++i)
        {
            Renderer renderer = _renderers[i];
            int length = renderer.materials.Length;
            _orgMaterials.Add(new List<Material>());
            _transMaterials.Add(new List<Material>());
            for (int j = 0; j < length; ++j)
            {
                Material material = new Material(shader);

                _orgMaterials[i].Add(renderer.materials[j]);
                _transMaterials[i].Add(material);

                _transMaterials[i][j].mainTexture = renderer.materials[j].mainTexture;
            }
        }
    }

    private void Start()
    {
        if (targetTransform != null)
        {
            TransparentObject t = targetTransform.GetComponent<TransparentObject>();
            // Takes the target's curve object itself, so both objects play the same curve.
            m_AniCurve = t.m_AniCurve;
        }
    }
    private void Update()
    {
        if (_isTesting)
        {
            Play(null);

            return;
        }

        if(!IsPlaying()) return;

        _runningTime += Time.deltaTime;

        // Alpha is one minus the curve. With the default curve and _runningNeed of 1, alpha stays
        // 1 for the first 0.2 s; at 0.5 s the curve reaches 1, alpha is 0 and Finish runs in that
        // frame.
        float parcentage = 1f - m_AniCurve.Evaluate(_runningTime / _runningNeed);
        if (parcentage <= 0f)
        {
            // Clamped so a curve that goes above 1 can't write a negative alpha; the zero is still
            // applied below, after Finish.
            parcentage = 0f;
            Finish();
        }

        SetMaterialParam(parcentage);
    }

    private void Finish()
    {
        _isPlaying = false;
        if (_finishcb != null)
        {
            Util.VoidDelegateXArgs cb = _finishcb;

            // Cleared before the call so it fires only once per Play, and a Play from inside it
            // keeps its new callback.
            _finishcb = null;
            cb();
        }
    }

  private void Change2TransparentMaterial()
    {
        if (_renderers == null) return;
        if (NotchangeMat) return;
        for (int i = 0; i < _renderers.Length; ++i)
        {
            Renderer renderer = _renderers[i];
            int length = renderer.materials.Length;
            for (int j = 0; j < length; ++j)
            {
                // Renderers whose own object is tagged BottomQuad keep their original materials.
                if (renderer.gameObject.tag.Equals("BottomQuad")) continue;

                renderer.materials = _transMaterials[i].ToArray();
            }
        }
    }
    private void Change2OriMaterial()
    {
        if (_renderers == null) return;
        for (int i = 0; i < _renderers.Length; ++i)
        {
            Renderer renderer = _renderers[i];
            int length = renderer.materials.Length;
            for (int j = 0; j < length; ++j)
            {
                if (renderer.gameObject.tag.Equals("BottomQuad")) continue;

                renderer.materials = _orgMaterials[i].ToArray();
            }
        }
    }

    private bool IsNodeBottomQuad(Transform tran)
    {
        if (tran.CompareTag("BottomQuad")) return true;
        if (tran.parent == null) return false;
        return IsNodeBottomQuad(tran.parent);
    }
    private void SetMaterialParam(float parcentage)
    {
        // With NotchangeMat the transparent copies are never swapped in, so the alpha goes onto
        // the renderers' current materials instead. Materials without a _Color property are
        // skipped in both branches.
        if (NotchangeMat)
        {
            for (int i = 0; i < _renderers.Length; ++i)
            {
                Renderer renderer = _renderers[i];
                int length = renderer.materials.Length;
                for (int j = 0; j < length; ++j)
                {
                    Material mat = renderer.materials[j];
                    if (!mat.HasProperty("_Color"))
                        continue;
                    Color color = mat.GetColor("_Color");
                    color.a = parcentage;

                    mat.SetColor("_Color", color);
                }
            }
        }
        else
        {
            for (int i = 0; i < _transMaterials.Count; ++i)
            {
                for (int j = 0; j < _transMaterials[i].Count; ++j)
                {
                    Material mat = _transMaterials[i][j];
                    if (!mat.HasProperty("_Color"))
                        continue;
                    Color color = mat.GetColor("_Color");
                    color.a = parcentage;

                    mat.SetColor("_Color", color);
                }
            }
        }
    }
    public void Play(Util.VoidDelegateXArgs cb)
    {
        _isTesting = false;
        _isPlaying = true;
        _runningTime = 0;

        _finishcb = cb;

        // Materials swap at once, while the first alpha is written by the next Update.
        Change2TransparentMaterial();

    }

    public bool IsPlaying()
    {
        return _isPlaying;
    }
}
