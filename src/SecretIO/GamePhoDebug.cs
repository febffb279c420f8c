/*
 * Writes to Unity's log only while the shared enabled flag is set.
 */
using UnityEngine;

namespace SecretIO
{
    public static class GamePhoDebug
    {
        public static bool enabled;

        public static void Log(string message)
        {
            if (enabled)
                Debug.Log(message);
        }
    }
}
