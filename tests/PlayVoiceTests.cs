using Xunit;

namespace TalkingCalculator.Tests
{
    public class PlayVoiceTests
    {
        [Theory]
        // Hundreds, tens and units, power words; sign; a lone zero; silent zero blocks; teens.
        [InlineData("EN", "1332180", "1 10^6 300 30 2 10^3 100 80")]
        [InlineData("EN", "-5", "minus 5")]
        [InlineData("EN", "0", "0")]
        [InlineData("EN", "1000000", "1 10^6")]
        [InlineData("EN", "115", "100 15")]
        [InlineData("EN", "x", "")]
        // Thousands: alt forms of 1 and 2, "e" after 2 to 4 but not in the teens.
        [InlineData("RS", "2000", "2alt 10^3e")]
        [InlineData("RS", "21000", "20 1alt 10^3")]
        [InlineData("RS", "12000", "12 10^3")]
        [InlineData("RS", "5000", "5 10^3")]
        // Millions: "a", none after 1.
        [InlineData("RS", "2000000", "2 10^6a")]
        [InlineData("RS", "1000000", "1 10^6")]
        // Billions: "i", "e" after 2 to 4, none after 1.
        [InlineData("HR", "3000000000", "3 10^9e")]
        [InlineData("HR", "5000000000", "5 10^9i")]
        [InlineData("HR", "1000000000", "1alt 10^9")]
        [InlineData("HR", "11000000000", "11 10^9i")]
        // Macedonian: "i", none after 1, "a" after 2 only for millions.
        [InlineData("MK", "2000000", "2 10^6a")]
        [InlineData("MK", "2000", "2alt 10^3i")]
        [InlineData("MK", "1000", "1alt 10^3")]
        public void numbersAreSpokenWithEachLanguagesGrammar(string language, string number, string expected)
        {
            RecordingVoice voice = new RecordingVoice();
            voice.Language = language;
            voice.playNumber(number, PlayVoice.SYNC);
            Assert.Equal(expected, voice.spoken());
        }
    }
}
