/*
 * Two text helpers: one splits a digit string into three-digit groups counted from the right, and
 * the other turns an executable's path into a matching INI path.
 */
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
            char blockSeparator = '.';

            int blockNum = (value.Length - 1) / 3;

            for (int i = 0; i < blockNum; i++)
            {
                // Each insert makes the string one longer, so the offset adds i: "1332180" becomes
                // "1332.180", then "1.332.180".
                value = value.Insert(value.Length - (3 * (i + 1) + i), blockSeparator.ToString());
            }

            return value.Split(new char[] { blockSeparator });
        }

        public static string iniNextToExeFilePath(string exePath)
        {
            // The last three characters are replaced, so "calc.exe" becomes "calc.ini".
            return exePath.Substring(0, exePath.Length - 3) + "ini";
        }
    }
}
