/*
 * Static checks on one piece of input text: whether it is empty, would divide by zero, parses as a
 * whole number, or matches an operator, the equals or Enter key, or one of the single-letter
 * command keys. Each check stands alone, returns a plain bool and keeps no state between calls.
 */
using System;
using System.Windows.Forms;

namespace TalkingCalculator
{
    class FieldChecker
    {
        /// <summary>
        /// All key tests use the default ordinal, case-sensitive string equality, so "L" and "l"
        /// are different keys.
        /// </summary>
        private const string PLAY_OPERAND_KEY = "r";
        private const string CHANGE_LANGUAGE_NEXT_KEY = "l";
        private const string CHANGE_LANGUAGE_PREV_KEY = "L";
        private const string TOGGLE_POSITIVE_NEGATIVE_KEY = "s";

        public static bool emptyInput(string txt)
        {
            // Only the exact empty string counts as empty, so " " does not. A null txt throws,
            // because Equals is called on it.
            return txt.Equals("");
        }

        public static bool emptyInputOrDivisionWithZero(string txt, string operation)
        {
            bool ret = false;
            if (!emptyInput(txt))
            {
                long value;
                // Division by zero is flagged only when the operation is "/" and the operand
                // parses to zero, so "0", "-0" and "000" are all caught. "12" with "/" or "0" with
                // "*" pass.
                if ("/".Equals(operation) && long.TryParse(txt, out value) && value.Equals(0))
                {
                    ret = true;
                }
            }
            else
            {
                ret = true;
            }
            return ret;
        }

        public static bool hasNumberValue(string txt)
        {
            long value;
            // Parsing fails for empty text, decimals such as "1.5" and values past the long range
            // such as "9223372036854775808".
            return long.TryParse(txt, out value);
        }

        public static bool checkOperationKey(string operation)
        {
            bool ret = false;
            if ("*".Equals(operation) ||
                "+".Equals(operation) ||
                "-".Equals(operation) ||
                "/".Equals(operation))
            {
                ret = true;
            }
            return ret;
        }

        public static bool checkEqualsOrEnterKey(string operation)
        {
            bool ret = false;
            // The carriage return lets the Enter key, arriving as that character, act the same as
            // "=".
            if ("=".Equals(operation) ||
                "\r".Equals(operation))
            {
                ret = true;
            }
            return ret;
        }

        public static bool checkPlayOperandKey(string txt)
        {
            bool ret = false;
            if(PLAY_OPERAND_KEY.Equals(txt))
            {
                ret = true;
            }
            return ret;
        }

        public static bool checkChangeLanguageNextKey(string txt)
        {
            bool ret = false;
            if (CHANGE_LANGUAGE_NEXT_KEY.Equals(txt))
            {
                ret = true;
            }
            return ret;
        }

        public static bool checkChangeLanguagePrevKey(string txt)
        {
            bool ret = false;
            if (CHANGE_LANGUAGE_PREV_KEY.Equals(txt))
            {
                ret = true;
            }
            return ret;
        }

        public static bool checkTogglePositiveNegativeKey(string txt)
        {
            bool ret = false;
            if (TOGGLE_POSITIVE_NEGATIVE_KEY.Equals(txt))
            {
                ret = true;
            }
            return ret;
        }
        
    }
}
