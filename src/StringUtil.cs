using System;

namespace TalkingCalculator
{
    class StringUtil
    {
        /** 
         * Converts number as string to blocks, e.g.
         * 
         * numberToBlocks("1332180") returns ["1", "332", "180"] as string array
         */
        public static string[] numberToBlocks(string value)
        {
            string[] blocks = new string[0];

            string operand1 = value;

            char operand1Period = '.';

            // Groups of three are counted from the right, e.g. length 7 gives 2 separators.
            int blockNum = (operand1.Length - 1) / 3;

            for (int i = 0; i < blockNum; i++)
            {
                // Each inserted '.' shifts positions by one, so the offset adds i. For "1332180"
                // this inserts at 4, then at 1, giving "1.332.180".
                operand1 = operand1.Insert(operand1.Length - (3 * (i + 1) + i), operand1Period.ToString());
            }

            blocks = operand1.Split(new char[] { operand1Period });

            return blocks;
        }

        public static string iniNextToExeFilePath(string exePath)
        {
            string iniPath = "";

            // This swaps the last three characters for "ini", so it assumes a three-letter
            // extension such as "exe".
            iniPath = exePath.Substring(0, exePath.Length - 3) + "ini";

            return iniPath;
        }
    }
}
