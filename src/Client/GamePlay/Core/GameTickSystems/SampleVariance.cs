/*
 * Computes the mean and the population variance of integer samples, dividing by the count rather
 * than count minus one; for example, 1, 2, 3 give mean 2 and variance 2/3.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public static class SampleVariance
    {
        public static void CalcAvrgAndSampleVariance(int[] samples, out float avrg, out float variance)
        {
            avrg = 0;
            variance = 0;

            for (int i = 0; i < samples.Length; i++)
            {
                avrg += samples[i];
            }
            avrg = avrg/samples.Length;

            for (int i = 0; i < samples.Length; i++)
            {
                variance += Mathf.Pow(samples[i] - avrg, 2);
            }
            variance = variance / samples.Length;
        }
    }
}
