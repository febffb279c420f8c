/*
 * Keeps the camera over its target in x and y after all Updates, holding its own depth.
 */
using UnityEngine;

namespace SecretIO
{
    public class FollowingCamera : MonoBehaviour
    {
        public Transform target;

        void LateUpdate()
        {
            if (target != null)
                transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
        }
    }
}
