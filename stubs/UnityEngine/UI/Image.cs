// Stand-in for Unity's UI: Image, a graphic showing a sprite (held, not drawn).
namespace UnityEngine.UI
{
    public partial class Image : MaskableGraphic
    {
        Sprite _sprite;
        float _fillAmount = 1f;
        public Sprite sprite { get { return _sprite; } set { _sprite = value; SetAllDirty(); } }
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
    }
}
