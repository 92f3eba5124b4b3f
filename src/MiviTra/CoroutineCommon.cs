using System;
using System.Collections;

namespace MiviTra
{
    public static class CoroutineCommon
    {
        /// <summary>
        /// Runs the action on the next frame. The coroutine lives on GameManager, which is kept
        /// across scenes.
        /// </summary>
        public static void CallWaitForOneFrame(Action action)
        {
            SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(WaitForOneFrame(action));
        }

        private static IEnumerator WaitForOneFrame(Action action)
        {
            yield return null;
            action();
        }
    }
}
