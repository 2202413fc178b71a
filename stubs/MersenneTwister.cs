// Stand-in for NPack's MersenneTwister: the MT19937 generator, written from the published algorithm.
namespace NPack
{
	public class MersenneTwister
	{
		const int N = 624, M = 397;
		readonly uint[] mt = new uint[N];
		int mti;

		public MersenneTwister(int seed)
		{
			mt[0] = (uint)seed;
			for (mti = 1; mti < N; mti++)
				mt[mti] = 1812433253U * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti;
		}

		public uint NextUInt32()
		{
			if (mti >= N)
			{
				for (int k = 0; k < N; k++)
				{
					uint y = (mt[k] & 0x80000000U) | (mt[(k + 1) % N] & 0x7fffffffU);
					mt[k] = mt[(k + M) % N] ^ (y >> 1) ^ ((y & 1U) != 0 ? 0x9908b0dfU : 0U);
				}
				mti = 0;
			}
			uint x = mt[mti++];
			x ^= x >> 11;
			x ^= (x << 7) & 0x9d2c5680U;
			x ^= (x << 15) & 0xefc60000U;
			x ^= x >> 18;
			return x;
		}

		/// <summary>A float in [0, 1), or in [0, 1] when includeOne.</summary>
		public float NextSingle(bool includeOne)
		{
			return (NextUInt32() >> 8) / (includeOne ? 16777215f : 16777216f);
		}
	}
}
