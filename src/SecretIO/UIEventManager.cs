using UnityEngine;

namespace SecretIO
{
    public class UIEventManager : MonoBehaviour
    {
        public delegate void DirectionButtonEvent(int direction);
        public static event DirectionButtonEvent OnDirectionButtonClick;

        /// <summary>
        /// Called by the direction buttons: 0 to 3 a UnitDirection, 4 up-right, 5 down-left.
        /// </summary>
        public void DirectionButtonClick(int direction)
        {
            if (OnDirectionButtonClick != null)
                OnDirectionButtonClick.Invoke(direction);
        }
    }
}
