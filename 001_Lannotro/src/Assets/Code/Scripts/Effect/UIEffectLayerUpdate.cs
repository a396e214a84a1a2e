/*
 * Makes this object's Canvas sort relative to an ancestor Canvas: in Start, when isUpdate is set,
 * it turns on overrideSorting and sets the order to the first ancestor's order plus the order this
 * Canvas had in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Scripts.Effect
{
    public class UIEffectLayerUpdate : MonoBehaviour
    {
        public bool isUpdate;
        private Canvas[] canvasList;
        private Canvas myCanvas;
        private int mySort;
        void Awake()
        {
            myCanvas = gameObject.GetComponent<Canvas>();
            // Kept as an offset; Awake expects a Canvas on this same object.
            mySort = myCanvas.sortingOrder;
        }

        void Start()
        {
            if (isUpdate)
            {
                canvasList = gameObject.GetComponentsInParent<Canvas>();
                if (myCanvas)
                {
                    myCanvas.overrideSorting = true;

                    foreach (var v in canvasList)
                    {
                        // GetComponentsInParent includes this object's own Canvas, so entries with
                        // the same name are skipped; a parent at 5 with mySort 2 gives 7.
                        if (v.transform.name != transform.name)
                        {
                            myCanvas.sortingOrder = v.sortingOrder + mySort;
                            break;
                        }
                    }
                }
            }
        }


    }


}
