using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Job 33: research levels shown as Roman numerals.
    /// </summary>
    public class RomanNumeralTests
    {
        [Fact]
        public void Research_levels_convert_both_ways()
        {
            Assert.Equal("III", GlobalFunctions.IntToRoman(3));
            Assert.Equal(14, GlobalFunctions.RomanToInt("XIV"));
            Assert.Equal("XXV", GlobalFunctions.IntToRoman(25));
        }

        [Fact]
        public void Edge_cases_of_the_conversion()
        {
            Assert.Equal("", GlobalFunctions.IntToRoman(0));
            Assert.Equal("MMMCMXCIX", GlobalFunctions.IntToRoman(3999));
            Assert.Equal(3999, GlobalFunctions.RomanToInt("MMMCMXCIX"));
            Assert.Equal(9, GlobalFunctions.RomanToInt("IX"));
            Assert.Equal("CM", GlobalFunctions.IntToRoman(900));
            // An unknown character repeats the value of the symbol read before it (to its right).
            Assert.Equal(20, GlobalFunctions.RomanToInt("?X"));
            Assert.Equal(0, GlobalFunctions.RomanToInt("?"));
        }
    }
}
