// Stand-in for Unity's event system: EventSystem with a graphic raycaster built in. A test or the player
// scripts the pointer (PointerDown, PointerMove, PointerUp at screen points); each step raycasts the UI
// graphics (topmost first: canvas sorting order, then drawing order; ICanvasRaycastFilter may refuse a hit)
// and calls the pointer handlers of the object hit or its nearest parent that has one, as Unity does.
// Each frame it also turns the Input stand-in's touches (or else the left mouse button) into those steps,
// as Unity's input module does.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
        readonly Dictionary<int, PointerEventData> _pressed = new Dictionary<int, PointerEventData>();

        Vector2 _mouse;
        void Update()
        {
            if (Input.touchCount > 0)
            {
                foreach (Touch t in Input.touches)
                {
                    if (t.phase == TouchPhase.Began) PointerDown(t.position, t.fingerId);
                    else if (t.phase == TouchPhase.Moved) PointerMove(t.position, t.fingerId);
                    else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) PointerUp(t.position, t.fingerId);
                }
                return;
            }
            Vector2 m = Input.mousePosition;
            if (Input.GetMouseButtonDown(0)) PointerDown(m, -1);
            else if (Input.GetMouseButton(0) && m != _mouse) PointerMove(m, -1);
            if (Input.GetMouseButtonUp(0)) PointerUp(m, -1);
            _mouse = m;
        }

        public void PointerDown(Vector2 position, int pointerId = 0)
        {
            var data = new PointerEventData { pointerId = pointerId, position = position };
            Camera cam;
            GameObject hit = Raycast(position, out cam);
            data.pointerEnter = hit; data.pressEventCamera = cam;
            GameObject press = ExecuteHierarchy<IPointerDownHandler>(hit, data, (h, d) => h.OnPointerDown(d));
            data.pointerPress = press ?? GetEventHandler<IPointerClickHandler>(hit);
            data.pointerDrag = GetEventHandler<IDragHandler>(hit);
            _pressed[pointerId] = data;
        }

        public void PointerMove(Vector2 position, int pointerId = 0)
        {
            PointerEventData data;
            // Moves with no button held are dropped here, so no enter or exit events are sent,
            // unlike Unity's input module.
            if (!_pressed.TryGetValue(pointerId, out data)) return;
            data.delta = position - data.position;
            data.position = position;
            Camera cam;
            data.pointerEnter = Raycast(position, out cam);
            if (data.pointerDrag == null) return;
            // Dragging begins on the first move, without the drag threshold that Unity's input
            // module applies.
            if (!data.dragging)
            {
                data.dragging = true;
                Execute<IBeginDragHandler>(data.pointerDrag, data, (h, d) => h.OnBeginDrag(d));
            }
            Execute<IDragHandler>(data.pointerDrag, data, (h, d) => h.OnDrag(d));
        }

        public void PointerUp(Vector2 position, int pointerId = 0)
        {
            PointerEventData data;
            if (!_pressed.TryGetValue(pointerId, out data)) return;
            _pressed.Remove(pointerId);
            data.delta = position - data.position;
            data.position = position;
            Camera cam;
            GameObject hit = Raycast(position, out cam);
            data.pointerEnter = hit;
            Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp(d));
            if ((!data.dragging || data.pointerPress == data.pointerDrag) && data.pointerPress != null && GetEventHandler<IPointerClickHandler>(hit) == data.pointerPress)
                Execute<IPointerClickHandler>(data.pointerPress, data, (h, d) => h.OnPointerClick(d));
            // No drop event is sent before the drag ends, unlike Unity.
            if (data.dragging) Execute<IEndDragHandler>(data.pointerDrag, data, (h, d) => h.OnEndDrag(d));
        }

        static bool Usable(Component c) { return Object.IsAlive(c) && (!(c is Behaviour b) || b.isActiveAndEnabled); }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                foreach (var c in t.gameObject.GetComponents<Component>())
                    if (c is T && Usable(c)) return t.gameObject;
            return null;
        }

        static GameObject ExecuteHierarchy<T>(GameObject root, PointerEventData data, Action<T, PointerEventData> call) where T : IEventSystemHandler
        {
            GameObject go = GetEventHandler<T>(root);
            Execute(go, data, call);
            return go;
        }

        static void Execute<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call) where T : IEventSystemHandler
        {
            if (go == null) return;
            foreach (var c in go.GetComponents<Component>())
                if (c is T h && Usable(c))
                {
                    try { call(h, data); }
                    catch (Exception e) { Debug.LogException(e); }
                }
        }

        // The topmost raycast target under the point, or null.
        static GameObject Raycast(Vector2 position, out Camera eventCamera)
        {
            var order = new Dictionary<GameObject, int>();
            foreach (var go in Player.SceneObjects())
                if (go.transform.parent == null) Number(go.transform, order);
            Graphic best = null; int bestSort = 0, bestOrder = -1;
            eventCamera = null;
            // Any graphic on an enabled canvas can be hit here, whereas Unity only raycasts
            // canvases that carry a GraphicRaycaster.
            foreach (var g in Object.FindObjectsOfType<Graphic>())
            {
                if (!g.raycastTarget || !g.isActiveAndEnabled || g.rectTransform == null) continue;
                Canvas canvas = g.canvas;
                if (canvas == null || !canvas.isActiveAndEnabled) continue;
                Canvas root = canvas.rootCanvas;
                Camera cam = root.renderMode == RenderMode.ScreenSpaceOverlay ? null : root.worldCamera;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, position, cam)) continue;
                if (!PassesFilters(g.transform, position, cam)) continue;
                int o = order[g.gameObject];
                if (best == null || canvas.sortingOrder > bestSort || canvas.sortingOrder == bestSort && o > bestOrder)
                {
                    best = g; bestSort = canvas.sortingOrder; bestOrder = o; eventCamera = cam;
                }
            }
            return best != null ? best.gameObject : null;
        }

        static void Number(Transform t, Dictionary<GameObject, int> order)
        {
            order[t.gameObject] = order.Count;
            for (int i = 0; i < t.childCount; i++) Number(t.GetChild(i), order);
        }

        static bool PassesFilters(Transform t, Vector2 position, Camera cam)
        {
            for (; t != null; t = t.parent)
                foreach (var c in t.gameObject.GetComponents<Component>())
                    if (c is ICanvasRaycastFilter f && Usable(c) && !f.IsRaycastLocationValid(position, cam)) return false;
            return true;
        }
    }
}
