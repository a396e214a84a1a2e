// Stand-in for Unity's UI: CanvasScaler, the design resolution and width/height match of a canvas.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }

        // Unity's Scale With Screen Size: the width and height ratios blended by matchWidthOrHeight in log space.
        internal float scale
        {
            get
            {
                double w = System.Math.Log(Screen.width / referenceResolution.x, 2), h = System.Math.Log(Screen.height / referenceResolution.y, 2);
                return (float)System.Math.Pow(2, w + (h - w) * Mathf.Clamp01(matchWidthOrHeight));
            }
        }
    }
}
