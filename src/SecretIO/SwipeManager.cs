/*
 * Turns a press and a release of the primary mouse button into one Swipe event along the dominant
 * axis, raised for listeners of the static OnSwipeDetected.
 */
using System;
using UnityEngine;

namespace SecretIO
{
    public class SwipeManager : MonoBehaviour
    {
        public delegate void SwipeEvent(Swipe swipe);
        public static event SwipeEvent OnSwipeDetected;

        public float minSwipeDistance = 50f;

        private Vector3 startPosition;

        /// <summary>
        /// A pointer released at least minSwipeDistance from where it went down is a swipe along the
        /// longer axis.
        /// </summary>
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
                startPosition = Input.mousePosition;
            else if (Input.GetMouseButtonUp(0))
            {
                Vector3 distance = Input.mousePosition - startPosition;
                // Short drags, such as 30 pixels, and releases with no listener are dropped.
                if (distance.magnitude < minSwipeDistance || OnSwipeDetected == null)
                    return;

                // Equal x and y count as vertical: (60, 60) gives Up, and (-80, 20) gives Left.
                if (Math.Abs(distance.x) > Math.Abs(distance.y))
                    OnSwipeDetected.Invoke(distance.x > 0 ? Swipe.Right : Swipe.Left);
                else
                    OnSwipeDetected.Invoke(distance.y > 0 ? Swipe.Up : Swipe.Down);
            }
        }
    }
}
