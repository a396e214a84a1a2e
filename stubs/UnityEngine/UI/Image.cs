// Stand-in for Unity's UI: Image; it holds its sprite and fill and draws nothing.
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
