/*
 * Turns uniform random values into samples of an exponential distribution, by inverting its
 * cumulative distribution, and of a gamma distribution of integer order, drawn from a Mersenne
 * Twister.
 */
using System;
using PcgRandom;

namespace URandom
{
    public static class ExponentialDistribution
    {
        public static System.Single Normalize(System.Single randx, System.Single lambda)
        {
            // For randx in [0,1), 1 - randx is in (0,1], so the log is finite. For example, randx
            // 0.5 and lambda 2 give ln 0.5 / -2 ≈ 0.347.
            return System.Convert.ToSingle(System.Math.Log(1f - randx) / -lambda);
        }
    }

    public static class GammaDistribution
    {
        public static Single Normalize(ref NPack.MersenneTwister _rand, System.Int32 ia)
        {
            // The check lets ia of 1 and above through.
            if (ia < 1) throw new System.ArgumentException("Error in Gamma Distribution. Argument ia should be an integer > 1");

            
            Int32 j;
            Single am, e, s, v1, v2, x, y;
            if (ia < 6)
            {
                x = 1;
                for (j = 1; j <= ia; j++) x *= _rand.NextSingle(true);
                // The log of a product is the sum of the logs, so this adds ia exponential draws
                // of rate 1.
                x = (Single)(-System.Math.Log(x));
            }
            else
            {
                // From order 6 up, candidates come from a comparison curve and are rejected until
                // a uniform draw falls at or below the acceptance ratio e.
                do
                {
                    do
                    {
                        do
                        {
                            v1 =  _rand.NextSingle(true);
                            v2 = 2 *  _rand.NextSingle(true) - 1;
                        }
                        while (v1 * v1 + v2 * v2 > 1.0);
                        
                        // A point uniform in the half disk gives v2/v1 as the tangent of a uniform
                        // random angle.
                        y = v2 / v1;
                        am = ia - 1;
                        s = (Single)System.Math.Sqrt(2.0 * am + 1.0);
                        x = s * y + am;
                    }
                    while (x <= 0);
                    e = (Single)((1f + y * y) * System.Math.Exp(am * System.Math.Log(x / am) - s * y));
                }
                while (_rand.NextSingle(true) > e);
            }
            return x;
        }
    }
}
