/*
 * Tests number formatting and the random helpers without a scene; each generator gets a fixed
 * seed, so every run draws the same values.
 */
using System.Linq;
using BRIVEVEL;
using PcgRandom;
using Xunit;

public class NumberAndRandomTests
{
	[Theory]
	[InlineData(0, "0")]
	[InlineData(999, "999")]
	[InlineData(1000, "1K")]
	[InlineData(999999, "999.999K")]
	[InlineData(1234567, "1.235M")]
	[InlineData(2.5e9, "2.5B")]
	[InlineData(1e12, "1T")]
	[InlineData(1e15, "1a")]
	[InlineData(1e90, "1inf")]
	public void FormatPicksTheSuffixByThousands(double value, string expected)
	{
		Assert.Equal(expected, NKNumber.format(value));
	}

	[Fact]
	public void PcgMatchesThePublishedOutputsForSeed42Sequence54()
	{
		var pcg = new Pcg(42, 54);
		var outputs = Enumerable.Range(0, 6).Select(i => pcg.Random32()).ToArray();
		Assert.Equal(new uint[] { 0xa15c02b7, 0x7b47f409, 0xba1d3330, 0x83d2f293, 0xbfa4784b, 0xcbed606e }, outputs);
	}

	[Fact]
	public void Range32StaysWithinItsBounds()
	{
		var pcg = new Pcg(42, 54);
		// The unsigned bound gives 0 to bound − 1, and the signed form includes the low end but
		// excludes the high one.
		var unsigned = Enumerable.Range(0, 2000).Select(i => pcg.Range32(3u)).ToList();
		Assert.All(unsigned, r => Assert.InRange(r, 0u, 2u));
		Assert.Equal(3, unsigned.Distinct().Count());
		var signed = Enumerable.Range(0, 2000).Select(i => pcg.Range32(-5, 5)).ToList();
		Assert.All(signed, r => Assert.InRange(r, -5, 4));
		Assert.Contains(-5, signed);
	}

	[Fact]
	public void ExponentialMeanIsOneOverLambda()
	{
		var mt = new NPack.MersenneTwister(1);
		// With lambda 2, the mean of the draws should be close to 1/2.
		double mean = Enumerable.Range(0, 20000).Average(i => URandom.ExponentialDistribution.Normalize(mt.NextSingle(false), 2f));
		Assert.InRange(mean, 0.48, 0.52);
	}

	[Theory]
	[InlineData(3)]
	[InlineData(8)]
	public void GammaMeanIsItsOrderInBothMethods(int order)
	{
		var mt = new NPack.MersenneTwister(5);
		double mean = Enumerable.Range(0, 20000).Average(i => URandom.GammaDistribution.Normalize(ref mt, order));
		Assert.InRange(mean, order * 0.97, order * 1.03);
	}

	[Fact]
	public void GammaRefusesAnOrderBelowOne()
	{
		var mt = new NPack.MersenneTwister(5);
		Assert.Throws<System.ArgumentException>(() => URandom.GammaDistribution.Normalize(ref mt, 0));
	}
}
