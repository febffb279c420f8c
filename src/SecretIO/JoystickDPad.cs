using System;
using UnityEngine;

namespace SecretIO
{
    public class JoystickDPad : MonoBehaviour
    {
        public delegate void DPadDirectionEvent(DPadDirection direction);
        public static event DPadDirectionEvent OnDPadDirectionChanged;

        public float deadZone = 20f;

        private DPadDirection direction = DPadDirection.None;

        /// <summary>
        /// While the pointer is held, its offset from the pad past the dead zone gives the direction
        /// along the longer axis; released, the pad is None. Each change is raised.
        /// </summary>
        void Update()
        {
            DPadDirection current = DPadDirection.None;

            if (Input.GetMouseButton(0))
            {
                Vector3 offset = Input.mousePosition - transform.position;
                if (offset.magnitude > deadZone)
                {
                    if (Math.Abs(offset.x) > Math.Abs(offset.y))
                        current = offset.x > 0 ? DPadDirection.Right : DPadDirection.Left;
                    else
                        current = offset.y > 0 ? DPadDirection.Up : DPadDirection.Down;
                }
            }

            if (current != direction)
            {
                direction = current;
                if (OnDPadDirectionChanged != null)
                    OnDPadDirectionChanged.Invoke(direction);
            }
        }
    }
}
