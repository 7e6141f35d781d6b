/*
 * Drives the whole form through keystrokes and checks what it shows, speaks and saves. Each test
 * builds a Calculator, optionally with ini lines, and disposes it, so settings and focus never
 * leak between tests. Assertions read box text, caret position, focus, the recorded clip order and
 * values written back to the ini.
 */
using Xunit;

namespace TalkingCalculator.Tests
{
    public class TalkingCalculatorTests
    {
        [Fact]
        public void calculationIsShownSpokenAndCarriedOn()
        {
            using (Calculator calc = new Calculator())
            {
                calc.type("1332+25\r");
                Assert.Equal("1357", calc.box("result").Text);
                Assert.Equal("1357", calc.box("operand1").Text);
                // With key echo on, each digit and operator is spoken as typed. Enter then reads
                // both operands and the result as whole numbers: 1332 becomes 1, 10^3, 300, 30, 2.
                Assert.Equal("welcome 1 3 3 2 plus 2 5 1 10^3 300 30 2 plus 20 5 equals 1 10^3 300 50 7", calc.Voice.spoken());

                calc.Voice.Played.Clear();
                // The carried 1357 becomes the first operand, "=" works like Enter, and 1357 -
                // 2000 = -643 is carried again.
                calc.type("-2000=");
                Assert.Equal("-643", calc.box("operand1").Text);
                // -643 / 2 = -321.5 is shown as -321.
                calc.type("/2\r");
                Assert.Equal("-321", calc.box("operand1").Text);
                // After a calculation focus returns to operand1, ready for the next operation.
                Assert.Equal("operand1", calc.Form.ActiveControl.Name);
            }
        }

        [Fact]
        public void inputChecksRefuseLettersAndDivisionByZero()
        {
            using (Calculator calc = new Calculator())
            {
                calc.type("5x");
                // A paste arrives as one change of several characters.
                calc.box("operand1").SelectedText = "ab";
                // The letter, the pasted "ab" and the zero divisor are all refused, so no result
                // appears and nothing after "0" is spoken.
                calc.type("/0\r");
                Assert.Equal("5", calc.box("operand1").Text);
                Assert.Equal("0", calc.box("operand2").Text);
                Assert.Equal("", calc.box("result").Text);
                Assert.Equal("welcome 5 divide 0", calc.Voice.spoken());
            }
        }

        [Fact]
        public void resultTooLongForTheBoxIsNotCarried()
        {
            using (Calculator calc = new Calculator())
            {
                calc.type("99999*99999\r");
                // The ten-digit product stays in the result box, while operand1 keeps 99999
                // instead of taking it.
                Assert.Equal("9999800001", calc.box("result").Text);
                Assert.Equal("99999", calc.box("operand1").Text);
                Assert.Contains("multiply", calc.Voice.Played);
            }
        }

        [Theory]
        [InlineData(null)]
        [InlineData("Language=XX\n")]
        public void startWritesTheDefaultLanguageAndWelcomes(string settings)
        {
            // Null writes no ini and "XX" names an unknown language; both end with EN in use and
            // saved.
            using (Calculator calc = new Calculator(settings))
            {
                Assert.Equal("EN", calc.setting("Language"));
                Assert.Equal("EN", calc.Voice.Language);
                Assert.Equal("welcome", calc.Voice.spoken());
            }
        }

        [Fact]
        public void startReadsLanguageStartupSoundAndKeyEcho()
        {
            // StartupSound=0 silences the welcome and KeyEcho=0 silences the typed digit, so
            // nothing is recorded.
            using (Calculator calc = new Calculator("Language=MK\nStartupSound=0\nKeyEcho=0\n"))
            {
                calc.type("7");
                Assert.Equal("MK", calc.Voice.Language);
                Assert.Equal("", calc.Voice.spoken());
            }
        }

        [Fact]
        public void rReadsAndSFlipsTheOperand()
        {
            using (Calculator calc = new Calculator("StartupSound=0\nKeyEcho=0\n"))
            {
                calc.type("12r");
                // "r" reads the operand as a number, so 12 is one clip rather than 1 and 2.
                Assert.Equal("12", calc.Voice.spoken());
                calc.type("s");
                Assert.Equal("-12", calc.box("operand1").Text);
                // After each flip the caret sits at the end of the text: 3 for "-12", 2 for "12".
                Assert.Equal(3, calc.box("operand1").SelectionStart);
                Assert.Equal("12 minus 12", calc.Voice.spoken());
                calc.type("s");
                Assert.Equal("12", calc.box("operand1").Text);
                Assert.Equal(2, calc.box("operand1").SelectionStart);
            }
        }

        [Fact]
        public void languageKeysStepWrapAndSave()
        {
            using (Calculator calc = new Calculator("StartupSound=0\n"))
            {
                // "L" steps back from EN to MK, and the two "l" presses go forward through EN to
                // RS. Each change is saved and plays one clip.
                calc.type("L");
                Assert.Equal("MK", calc.Voice.Language);
                Assert.Equal("MK", calc.setting("Language"));
                calc.type("ll");
                Assert.Equal("RS", calc.Voice.Language);
                Assert.Equal("RS", calc.setting("Language"));
                Assert.Equal("language language language", calc.Voice.spoken());
                // Language keys are consumed, so none of the letters reach the operand box.
                Assert.Equal("", calc.box("operand1").Text);
            }
        }
    }
}
