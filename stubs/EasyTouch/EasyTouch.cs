// Stands in for EasyTouch (HedgehogTeam.EasyTouch): its static gesture events, raised by the host
// through the Raise... methods (there is no touch screen); touch gestures also show on Input.touches.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int touchCount = 1;
        public Vector2 startPosition;
        public Vector2 position;
        public Vector2 deltaPosition;
        public EasyTouch.SwipeDirection swipe = EasyTouch.SwipeDirection.None;
        public float swipeLength;
        public Vector2 swipeVector;
        public GameObject pickedObject;
        public bool isOverGui;

        /// True when the touch is on a UI element (the host says so with isOverGui).
        public bool IsOverUIElement() { return isOverGui; }

        /// The touch position in world space at depth z from the main camera.
        public Vector3 GetTouchToWorldPoint(float z)
        {
            Camera c = Camera.main;
            return c != null ? c.ScreenToWorldPoint(new Vector3(position.x, position.y, z)) : new Vector3(position.x, position.y, z);
        }
    }

    public class EasyTouch : MonoBehaviour
    {
        public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight }

        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void SimpleTapHandler(Gesture gesture);
        public delegate void DragStartHandler(Gesture gesture);
        public delegate void DragEndHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchDownHandler On_TouchDown;
        public static event SimpleTapHandler On_SimpleTap;
        public static event DragStartHandler On_DragStart;
        public static event DragEndHandler On_DragEnd;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;

        public static bool enable = true;

        internal static void ResetState()
        {
            On_TouchStart = null; On_TouchDown = null; On_SimpleTap = null;
            On_DragStart = null; On_DragEnd = null; On_Swipe = null; On_SwipeEnd = null;
            enable = true;
        }

        /// <summary>
        /// Each handler is invoked on its own, and an exception from one is logged while the rest
        /// still run. A plain event call, as EasyTouch raises its events, stops at the first
        /// exception.
        /// </summary>
        static void Raise(Delegate handlers, Gesture g)
        {
            if (handlers == null || !enable) return;
            Engine.Do(() =>
            {
                foreach (Delegate d in handlers.GetInvocationList())
                {
                    try { d.DynamicInvoke(g); }
                    catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                }
            });
        }

        /// The touch gestures also put the touch on Input (for scripts reading Input.touches).
        public static void RaiseTouchStart(Gesture g) { Input.QueueTouches(g.touchCount, TouchPhase.Began, g.position, Vector2.zero); Raise(On_TouchStart, g); }
        public static void RaiseTouchDown(Gesture g) { Input.QueueTouches(g.touchCount, TouchPhase.Moved, g.position, g.deltaPosition); Raise(On_TouchDown, g); }
        public static void RaiseTouchUp(Gesture g) { Input.QueueTouches(g.touchCount, TouchPhase.Ended, g.position, Vector2.zero); }
        public static void RaiseSimpleTap(Gesture g) { Raise(On_SimpleTap, g); }
        public static void RaiseDragStart(Gesture g) { Raise(On_DragStart, g); }
        public static void RaiseDrag(Gesture g) { }
        public static void RaiseDragEnd(Gesture g) { Raise(On_DragEnd, g); }
        public static void RaiseSwipeStart(Gesture g) { }
        public static void RaiseSwipe(Gesture g) { Raise(On_Swipe, g); }
        public static void RaiseSwipeEnd(Gesture g) { Raise(On_SwipeEnd, g); }

        /// The swipe direction of a move by delta (screen pixels), as EasyTouch classifies it.
        public static SwipeDirection DirectionOf(Vector2 delta)
        {
            if (delta.sqrMagnitude < 1e-6f) return SwipeDirection.None;
            float a = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
            if (a < 0) a += 360f;
            int sector = (int)Mathf.Floor(((a + 22.5f) % 360f) / 45f);
            switch (sector)
            {
                case 0: return SwipeDirection.Right;
                case 1: return SwipeDirection.UpRight;
                case 2: return SwipeDirection.Up;
                case 3: return SwipeDirection.UpLeft;
                case 4: return SwipeDirection.Left;
                case 5: return SwipeDirection.DownLeft;
                case 6: return SwipeDirection.Down;
                default: return SwipeDirection.DownRight;
            }
        }
    }
}
