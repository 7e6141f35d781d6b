/*
 * Speaks numbers and operators by playing WAV clips named after digits, operator names and powers
 * of ten. playNumber plays a minus clip for negatives, splits the magnitude into three-digit
 * blocks with StringUtil.numberToBlocks and passes each block with its power of ten to
 * playNumberBlock. That method breaks the block into hundreds, tens and units, then plays a
 * power-of-ten clip with a suffix that depends on the language. Every clip goes through playFile,
 * which looks in a subfolder named by Language under wavFolder. Language must therefore be set
 * before anything plays, and it also selects the RS, HR and MK rules.
 */
using System;
using System.Media;
using System.Windows.Forms;

namespace TalkingCalculator
{
    class PlayVoice
    {
        private const string WAV_EXTENSION = ".wav";

        // Since file names cannot contain simbols +, -, *, / they are named accordingly
        private const string MINUS_FILENAME = "minus";
        private const string PLUS_FILENAME = "plus";
        private const string MULTIPLY_FILENAME = "multiply";
        private const string DIVIDE_FILENAME = "divide";
        private const string EQUALS_FILENAME = "equals";

        /// <summary>
        /// Language is used as-is as a path segment: with wavFolder "sounds\" and Language "RS",
        /// the clip "plus" is looked up as "sounds\RS\plus.wav", resolved against the current
        /// directory.
        /// </summary>
        public string Language
        {
            set { language = value; }
            get { return language; }
        }

        public const string LANGUAGE_FILENAME = "language";
        /// <summary>
        /// Recursive calls pass this in place of totalNumberOfBlocks, so the rest of a block
        /// neither plays the power-of-ten clip again nor speaks a lone zero.
        /// </summary>
        public const int SKIP_10_POWER = -1;
        /// <summary>
        /// These are the flags for playType. SYNC waits for each clip to finish, which keeps the
        /// clips of one number in order.
        /// </summary>
        public const bool SYNC = true;
        public const bool ASYNC = false;

        private string wavFolder = "";
        private string language = "";

        // Empty contructor
        public PlayVoice()
        {
        }

        // Sets .wav file folder
        public PlayVoice(string newWavFolder)
        {
            wavFolder = newWavFolder;
        }

        /**
         * Checks if Serbian or Croatian logic is used
         */
        private bool logicLikeRS()
        {
            // Both language codes share one rule set for the alternate 1 and 2 clips and for the
            // RS suffixes.
            bool ret = false;
            if ("RS".Equals(Language) || "HR".Equals(Language))
            {
                ret = true;
            }
            return ret;
        }

        /**
         * Checks if Macedonian logic is used
         */
        private bool logicLikeMK()
        {
            bool ret = false;
            if ("MK".Equals(Language))
            {
                ret = true;
            }
            return ret;
        }

        /** 
         * Plays number sekvence as string
         */
        public void playNumber(string numberToPlay, bool playType)
        {
            try
            {
                // Text that is not a number, or is out of range, makes this throw, and the empty
                // catch then skips the whole number silently. The decimal cast below lets
                // long.MinValue be made positive without overflow.
                long number = Convert.ToInt64(numberToPlay);
                if (number < 0)
                {
                    playOperation("-", playType);
                }
                // The sign has already been spoken, so only the magnitude is split into blocks.
                numberToPlay = Math.Abs((decimal)number).ToString();

                string[] blocks = StringUtil.numberToBlocks(numberToPlay);
                for (int i = 0; i < blocks.Length; i++)
                {
                    // Example: "1332180" gives the blocks "1", "332" and "180" with powers 6, 3
                    // and 0.
                    int powerOf10 = 3 * (blocks.Length - i - 1);

                    playNumberBlock(blocks[i], powerOf10, blocks.Length, playType);
                }
            }
            catch
            {
            }
        }

        /**
         * NumberToPlay is number as string of any size
         * 
         * PowerOf10 is the power of ten of the block, e.g. 3 for thousands
         * 
         * TotalNumberOfBlocks is number of blocks on which number is divided
         * 
         * PlayType specifies whether it should play voices synchronously or asynchronously (SYNC = true)
         */
        private void playNumberBlock(string numberToPlay, int powerOf10, int totalNumberOfBlocks, bool playType)
        {
            // Blocks can carry leading zeros, so reparsing turns "005" into "5" and "000" into
            // "0". This keeps the digit positions used by Substring correct.
            long number = Convert.ToInt64(numberToPlay);
            numberToPlay = number.ToString();

            // A value over 100 with a remainder splits off its hundreds: 332 plays "300", then
            // recurses on "32", which plays "30" and recurses on "2". "305" recurses on "05",
            // which reparses to 5. Round values such as 300 or 40, and every value up to 20, play
            // as a single clip.
            if (number > 100 && Decimal.Remainder(number, 100) != 0)
            {
                playFile(numberToPlay.Substring(0, 1) + "00", playType);
                playNumberBlock(numberToPlay.Substring(1, 2), powerOf10, SKIP_10_POWER, playType);
            }
            else
            {
                if (number > 20 && Decimal.Remainder(number, 10) != 0)
                {
                    playFile(numberToPlay.Substring(0, 1) + "0", playType);
                    playNumberBlock(numberToPlay.Substring(1, 1), powerOf10, SKIP_10_POWER, playType);
                }
                else
                {
                    if (number != 0)
                    {
                        if (logicLikeRS() || logicLikeMK())
                        {
                            // Under the RS, HR and MK rules, a 1 or 2 at power 3, 9 or 15 uses the
                            // "1alt" or "2alt" clip. Recursive calls keep powerOf10, so 302
                            // thousand plays "300" and then "2alt".
                            if (3.Equals(powerOf10) || 9.Equals(powerOf10) || 15.Equals(powerOf10))
                            {
                                if (number < 3)
                                {
                                    playFile(numberToPlay + "alt", playType);
                                }
                                else
                                {
                                    playFile(numberToPlay, playType);
                                }
                            }
                            else
                            {
                                playFile(numberToPlay, playType);
                            }
                        }
                        else
                        {
                            playFile(numberToPlay, playType);
                        }
                    }
                    else
                    {
                        // A zero is spoken only when the whole number is this one block, which
                        // means 0 itself. Zero blocks inside larger numbers and zero remainders in
                        // recursion stay silent.
                        if (1.Equals(totalNumberOfBlocks))
                        {
                            playFile(numberToPlay, playType);
                        }
                    }
                }
            }

            // The power-of-ten clip follows only a top-level, non-zero block above the units. So
            // 1000000 plays "1" then "10^6", and its "000" blocks add nothing.
            if (totalNumberOfBlocks != SKIP_10_POWER && powerOf10 > 0 && number != 0)
            {
                string grammar = "";
                if (logicLikeRS())
                {
                    // Suffixes depend only on the last two digits of the block. tensDigit stays
                    // empty for one-digit blocks, so they never count as teens.
                    string tensDigit = "";
                    if (number > 9)
                    {
                        tensDigit = numberToPlay.Substring(numberToPlay.Length - 2, 1);
                    }
                    string unitsDigit = numberToPlay.Substring(numberToPlay.Length - 1, 1);
                    // At power 3 the suffix is "e" for endings 2 to 4 outside the teens. So 22
                    // thousand plays "10^3e", while 12 and 25 thousand play plain "10^3".
                    if (3.Equals(powerOf10))
                    {
                        if (!("1".Equals(tensDigit)) &&
                             ("2".Equals(unitsDigit) ||
                              "3".Equals(unitsDigit) ||
                              "4".Equals(unitsDigit)))
                        {
                            grammar = "e";
                        }
                    }
                    else
                    {
                        // Powers 9 and 15 default to "i", drop it for endings in 1 and use "e" for
                        // endings 2 to 4, teens excepted. Other powers default to "a" and drop it
                        // for endings in 1, so 21 at power 6 gives "10^6".
                        if (9.Equals(powerOf10) || 15.Equals(powerOf10))
                        {
                            grammar = "i";
                            if (!("1".Equals(tensDigit)) && ("1".Equals(unitsDigit)))
                            {
                                grammar = "";
                            }
                            else
                            {
                                if (!("1".Equals(tensDigit)) && 
                                    ("2".Equals(unitsDigit) ||
                                     "3".Equals(unitsDigit) ||
                                     "4".Equals(unitsDigit)))
                                {
                                    grammar = "e";
                                }
                            }
                        }
                        else
                        {
                            grammar = "a";
                            if (!("1".Equals(tensDigit)) && ("1".Equals(unitsDigit)))
                            {
                                grammar = "";
                            }
                        }
                    }
                }
                else
                {
                    if (logicLikeMK())
                    {
                        string tensDigit = "";
                        if (number > 9)
                        {
                            tensDigit = numberToPlay.Substring(numberToPlay.Length - 2, 1);
                        }
                        string unitsDigit = numberToPlay.Substring(numberToPlay.Length - 1, 1);
                        // The MK rules default to "i" at every power and drop it for endings in 1.
                        // They switch to "a" for endings in 2, teens excepted, only at powers 6
                        // and 12, so 2 at power 3 stays "10^3i".
                        grammar = "i";
                        if (!("1".Equals(tensDigit)) && ("1".Equals(unitsDigit)))
                        {
                            grammar = "";
                        }
                        else
                        {
                            if (!("1".Equals(tensDigit)) && ("2".Equals(unitsDigit)))
                            {
                                if (6.Equals(powerOf10) || 12.Equals(powerOf10))
                                {
                                    grammar = "a";
                                }
                            }
                        }
                    }
                }
                // The clip name is "10^", then the power, then the suffix, e.g. "10^9i". Languages
                // other than RS, HR and MK get no suffix.
                playFile("10^" + powerOf10 + grammar, playType);
            }
        }

        /** 
         * Calls file containing operation. 
         * PlayType specifies whether it should play voices synchronously or asynchronously (SYNC = true)
         */
        public void playOperation(string operacija, bool playType)
        {
            // Any text other than the five symbols leaves the name empty, and playFile is still
            // called with it.
            string operation = "";

            if ("*".Equals(operacija))
            {
                operation = MULTIPLY_FILENAME;
            }
            else
            {
                if ("+".Equals(operacija))
                {
                    operation = PLUS_FILENAME;
                }
                else
                {
                    if ("-".Equals(operacija))
                    {
                        operation = MINUS_FILENAME;
                    }
                    else
                    {
                        if ("/".Equals(operacija))
                        {
                            operation = DIVIDE_FILENAME;
                        }
                        else
                        {
                            if ("=".Equals(operacija))
                            {
                                operation = EQUALS_FILENAME;
                            }
                        }
                    }
                }
            }
            playFile(operation, playType);
        }

        /**
         * PlayType specifies whether it should play voices synchronously or asynchronously (SYNC = true)
         */
        public virtual void playFile(string fileName, bool playType)
        {
            // Define folder path
            string location = wavFolder + Language + "\\" + fileName + WAV_EXTENSION;
            // File name containing sounds     
            SoundPlayer myPlayer = new SoundPlayer();
            myPlayer.SoundLocation = System.IO.Path.GetFullPath(location);
            // Errors while playing, such as a missing clip, are swallowed, so a gap in the clip
            // set only means silence for that part.
            try
            {
                if (SYNC.Equals(playType))
                {
                    // Play synchronously
                    myPlayer.PlaySync();
                }
                else
                {
                    // Play asynchronously
                    myPlayer.Play();
                }
            }
            catch
            {
                // Do nothing
            }
        }

    }
}
