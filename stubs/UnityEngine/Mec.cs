// Stand-in for More Effective Coroutines (MEC): only what the game calls. A yielded value is the Time.time to resume at.
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle { }

    public static class Timing
    {
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            EngineHost.RunMec(coroutine);
            return default;
        }

        public static float WaitForSeconds(float waitTime) => Time.time + waitTime;
    }
}
