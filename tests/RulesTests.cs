/*
 * Checks the static input rules and number splitting directly, without a form: which operand and
 * operator pairs are refused, which key strings count as commands, and how digits group into
 * thousands blocks.
 */
using Xunit;

namespace TalkingCalculator.Tests
{
    public class RulesTests
    {
        [Theory]
        [InlineData("", "+", true)]
        [InlineData("0", "/", true)]
        [InlineData("0", "-", false)]
        [InlineData("x", "/", false)]
        public void emptyOperandAndDivisionByZeroAreRefused(string operand, string operation, bool refused)
        {
            // Only an empty operand or a "0" divisor is refused; "0" with "-" and a non-number
            // with "/" both pass this check.
            Assert.Equal(refused, FieldChecker.emptyInputOrDivisionWithZero(operand, operation));
        }

        [Fact]
        public void keysAreRecognised()
        {
            // Key checks are case-sensitive: "l" is next language and "L" previous, "r" reads but
            // "R" does not, and only "\r" counts as Enter, not "\n".
            Assert.True(FieldChecker.hasNumberValue("-12"));
            Assert.False(FieldChecker.hasNumberValue("1x"));
            Assert.True(FieldChecker.checkOperationKey("/"));
            Assert.False(FieldChecker.checkOperationKey("="));
            Assert.True(FieldChecker.checkEqualsOrEnterKey("="));
            Assert.True(FieldChecker.checkEqualsOrEnterKey("\r"));
            Assert.False(FieldChecker.checkEqualsOrEnterKey("\n"));
            Assert.True(FieldChecker.checkPlayOperandKey("r"));
            Assert.False(FieldChecker.checkPlayOperandKey("R"));
            Assert.True(FieldChecker.checkChangeLanguageNextKey("l"));
            Assert.False(FieldChecker.checkChangeLanguageNextKey("L"));
            Assert.True(FieldChecker.checkChangeLanguagePrevKey("L"));
            Assert.True(FieldChecker.checkTogglePositiveNegativeKey("s"));
        }

        [Theory]
        [InlineData("1332180", new[] { "1", "332", "180" })]
        [InlineData("123456", new[] { "123", "456" })]
        [InlineData("12", new[] { "12" })]
        public void numbersSplitIntoBlocksOfThreeFromTheRight(string number, string[] blocks)
        {
            // Grouping starts at the right, so only the leftmost block can be short: 1332180 gives
            // 1, 332, 180.
            Assert.Equal(blocks, StringUtil.numberToBlocks(number));
        }
    }
}
