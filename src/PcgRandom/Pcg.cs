using System;

namespace PcgRandom
{
    /// <summary>Permuted congruential generator (random number generator).</summary>
    /// <remarks>See http://www.pcg-random.org/ for algorithm details.</remarks>
    public class Pcg
    {
        /// <summary>Initializes the PCG generator with a default seed.</summary>
        public Pcg()
        {
            Seed(0x853C49E6748FEA9BUL, 0xDA3E39CB94B95BDBUL);
        }

        /// <summary>Initializes the PCG generator with a specific seed and
        /// sequence number.</summary>
        /// <param name="initState">Initial generator state.</param>
        /// <param name="initSeq">Initial sequence.</param>
        public Pcg(ulong initState, ulong initSeq)
        {
            Seed(initState, initSeq);
        }

        ///<summary>Reseeds the PCG generator.</summary>
        ///<param name="initState">Initial generator state.</param>
        ///<param name="initSeq">Initial sequence.</param>
        public void Seed(ulong initState, ulong initSeq)
        {
            m_state = 0U;
            // The increment must be odd for the generator to reach its full period. The shift
            // loses the top bit of initSeq, so two sequences that differ only in that bit match.
            m_inc = (initSeq << 1) | 1UL;
            // The state is stepped both before and after initState is added, so the first output
            // is not a plain function of initState.
            Random32();
            m_state += initState;
            Random32();
        }

        ///<summary>Generates a random number between 0 and 2^32-1.</summary>
        public uint Random32()
        {
            ulong oldstate = m_state;
            // Advance internal state
            m_state = oldstate * 6364136223846793005UL + (m_inc | 1);
            // Calculate output function (XSH RR), uses old state for max ILP
            uint xorshifted = (uint)(((oldstate >> 18) ^ oldstate) >> 27);
            // The top 5 bits pick a rotation of 0..31.
            int rot = (int)(oldstate >> 59);
            // (-rot) & 31 gives the left-shift for a right-rotate by rot, and 0 when rot is 0.
            return (xorshifted >> rot) | (xorshifted << ((-rot) & 31));
        }

        ///<summary>Returns a random number between 0 and exclusiveBound - 1,
        /// inclusive.</summary>
        ///<param name="exclusiveBound">The exclusive upper limit of the
        /// returned random number.</param>
        public uint Range32(uint exclusiveBound)
        {
            // This is 2^32 mod bound. Rejecting r below it removes modulo bias, e.g. for bound 3
            // the threshold is 1, so only r = 0 is redrawn. A bound of 0 throws
            // DivideByZeroException.
            uint threshold = (0U - exclusiveBound) % exclusiveBound;
            while(true)
            {
                uint r = Random32();
                if(r >= threshold)
                    return r % exclusiveBound;
            }
        }

        ///<summary>Returns a random signed integer between minimum and
        /// exclusiveBound - 1, inclusive.</summary>
        ///<param name="minimum">The inclusive lower limit.</param>
        ///<param name="exclusiveBound">The exclusive upper limit of the
        /// returned random number.</param>
        public int Range32(int minimum, int exclusiveBound)
        {
            // The range is unsigned, so spans wider than int.MaxValue still work. An equal minimum
            // and bound gives 0 and throws.
            uint range = (uint)(exclusiveBound - minimum);
            uint r = Range32(range);
            return ((int)r) + minimum;
        }

        public override string ToString()
        {
            return String.Format("[Pcg state: {0}; sequence: {1}]", m_state, m_inc);
        }

        private ulong m_state;
        private ulong m_inc;
    }
}
