/*
 * A Windows Forms calculator that speaks what the user types and computes, using PlayVoice for
 * speech and an ini file for settings. Input flows from operand1 through the one-character
 * operation box to operand2, with focus moved by key handlers. Leave handlers hold focus on a
 * field until it holds valid input. Leaving operand2 speaks the whole expression, computes it with
 * 64-bit integers and copies the result back into operand1 so calculations can be chained. The
 * speech language, startup sound and key echo come from the ini file, and F-style language keys
 * cycle through SupportedLanguages and save the choice.
 */
namespace TalkingCalculator
{
    using System.ComponentModel;
    using System.Drawing;
    using System;
    using System.Windows.Forms;
    using System.Media;

    public class TalkingCalculator : System.Windows.Forms.Form
    {
        private const string APP_CONF_FILE = "TalkingCalculator.ini";
        private const string APP_CONF_FOLDER = "TalkingCalculator";
        private const string DEFAULT_LANGUAGE = "EN";
        private const string CONF_SECTION_NAME_GENERAL = "General";
        private const string CONF_KEY_NAME_LANGUAGE = "Language";
        private const string WAV_FOLDER = @"WAV\";
        private const string CONF_KEY_NAME_STARTUPSOUND = "StartupSound";
        private const string CONF_KEY_NAME_KEYECHO = "KeyEcho";

        /// <summary>
        /// The order here is the cycling order for the next and previous language keys, and index 0
        /// is the fallback when the current language is not found.
        /// </summary>
        private string[] SupportedLanguages = { "EN", "RS", "HR", "MK" };
        private TextBox operand1;
        private TextBox operand2;
        private TextBox operation;
        private TextBox result;
        private Label equals;

        private System.ComponentModel.Container components = null;
        
        /// <summary>
        /// The settings file lives in a TalkingCalculator folder under the user's roaming
        /// application data folder.
        /// </summary>
        private IniFile ini = new IniFile(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" +
            APP_CONF_FOLDER, APP_CONF_FILE);
        private PlayVoice pv = new PlayVoice(WAV_FOLDER);

        /// <summary>
        /// Only the exact value "0" turns the welcome sound off; a missing key reads as "" and
        /// leaves it on.
        /// </summary>
        private String startupSound = "";
        /// <summary>
        /// As with startupSound, only "0" silences per-digit echo while typing.
        /// </summary>
        private String keyEcho = "";

        public TalkingCalculator()
        {
            InitializeComponent();
            // Runs before the form's Load event, so startupSound is already read when
            // TalkingCalculator_Load checks it.
            IniInitialization();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TalkingCalculator));
            this.operand1 = new System.Windows.Forms.TextBox();
            this.operand2 = new System.Windows.Forms.TextBox();
            this.operation = new System.Windows.Forms.TextBox();
            this.result = new System.Windows.Forms.TextBox();
            this.equals = new System.Windows.Forms.Label();
            this.SuspendLayout();

            // 
            // operand1
            // 
            this.operand1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.operand1.Font = new System.Drawing.Font("Arial", 48F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
            this.operand1.Location = new System.Drawing.Point(12, 12);
            this.operand1.MaxLength = 9;
            this.operand1.Name = "operand1";
            this.operand1.Size = new System.Drawing.Size(368, 74);
            this.operand1.TabIndex = 1;
            this.operand1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.operand1.TextChanged += new System.EventHandler(operand1_TextChanged);
            this.operand1.Enter += new System.EventHandler(operand1_Enter);
            this.operand1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(operand1_KeyPress);
            this.operand1.Leave += new System.EventHandler(operand1_Leave);

            // 
            // operand2
            // 
            this.operand2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.operand2.Font = new System.Drawing.Font("Arial", 48F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
            this.operand2.Location = new System.Drawing.Point(12, 92);
            this.operand2.MaxLength = 9;
            this.operand2.Name = "operand2";
            this.operand2.Size = new System.Drawing.Size(368, 74);
            this.operand2.TabIndex = 3;
            this.operand2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.operand2.TextChanged += new System.EventHandler(operand2_TextChanged);
            this.operand2.Enter += new System.EventHandler(operand2_Enter);
            this.operand2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(operand2_KeyPress);
            this.operand2.Leave += new System.EventHandler(operand2_Leave);

            // 
            // operation
            // 
            this.operation.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.operation.Font = new System.Drawing.Font("Arial", 48F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
            this.operation.Location = new System.Drawing.Point(388, 12);
            this.operation.MaxLength = 1;
            this.operation.Name = "operation";
            this.operation.Size = new System.Drawing.Size(56, 74);
            this.operation.TabIndex = 2;
            this.operation.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.operation.Enter += new System.EventHandler(operation_Enter);
            this.operation.KeyPress += new System.Windows.Forms.KeyPressEventHandler(operation_KeyPress);
            this.operation.KeyUp += new System.Windows.Forms.KeyEventHandler(operation_KeyUp);
            this.operation.Leave += new System.EventHandler(operation_Leave);

            // 
            // result
            // 
            this.result.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.result.Font = new System.Drawing.Font("Arial", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
            this.result.Location = new System.Drawing.Point(12, 172);
            this.result.Name = "result";
            this.result.ReadOnly = true;
            this.result.Size = new System.Drawing.Size(433, 46);
            this.result.TabIndex = 5;
            this.result.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            
            // 
            // equals
            // 
            this.equals.Font = new System.Drawing.Font("Arial", 48F, System.Drawing.FontStyle.Bold);
            this.equals.Location = new System.Drawing.Point(388, 92);
            this.equals.Name = "equals";
            this.equals.Size = new System.Drawing.Size(56, 74);
            this.equals.TabIndex = 6;
            this.equals.Text = "=";
            this.equals.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // 
            // TalkingCalculator
            //  
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(456, 230);
            this.Controls.Add(this.operand1);
            this.Controls.Add(this.operand2);
            this.Controls.Add(this.operation);
            this.Controls.Add(this.result);
            this.Controls.Add(this.equals);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(464, 264);
            this.MinimumSize = new System.Drawing.Size(464, 264);
            this.Name = APP_CONF_FOLDER;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Talking Calculator";
            this.Load += new System.EventHandler(this.TalkingCalculator_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Windows Forms needs the UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new TalkingCalculator());
        }
        
        private void IniInitialization()
        {
            pv.Language = initializeFromSettings(CONF_SECTION_NAME_GENERAL, CONF_KEY_NAME_LANGUAGE, DEFAULT_LANGUAGE);
            startupSound = ini.readValue(CONF_SECTION_NAME_GENERAL, CONF_KEY_NAME_STARTUPSOUND, "");
            keyEcho = ini.readValue(CONF_SECTION_NAME_GENERAL, CONF_KEY_NAME_KEYECHO, "");
        }

        /// <summary>
        /// Despite its general parameters, the value is checked only against SupportedLanguages. A
        /// missing or unsupported value, such as "DE", is replaced by defaultValue and written
        /// back, so the file ends up holding a valid language.
        /// </summary>
        private string initializeFromSettings(string sectionName, string keyName, string defaultValue)
        {
            string retVal = "";
            retVal = ini.readValue(sectionName, keyName, "");
            if (!Array.Exists(SupportedLanguages, delegate(string s) { return s == retVal; }))
            {
                retVal = defaultValue;
                ini.writeValue(sectionName, keyName, retVal);
            }
            return retVal;
        }

        /// <summary>
        /// Any exception, such as text that is not a number, a value beyond Int64 or dividing by
        /// zero, gives an empty string. An operator other than the four listed also leaves it
        /// empty. Division truncates toward zero: 7 / 2 gives "3" and -7 / 2 gives "-3".
        /// </summary>
        private string calculateResult()
        {
            string calculationResult = "";
            try
            {
                Int64 operand1Value = Convert.ToInt64(operand1.Text);
                Int64 operand2Value = Convert.ToInt64(operand2.Text);

                if ("*".Equals(operation.Text))
                {
                    calculationResult = Convert.ToString(operand1Value * operand2Value);
                }
                if ("+".Equals(operation.Text))
                {
                    calculationResult = Convert.ToString(operand1Value + operand2Value);
                }
                if ("/".Equals(operation.Text))
                {
                    calculationResult = Convert.ToString(operand1Value / operand2Value);
                }
                if ("-".Equals(operation.Text))
                {
                    calculationResult = Convert.ToString(operand1Value - operand2Value);
                }
            }
            catch
            {
                calculationResult = "";
            }
            return calculationResult;
        }

        /// <summary>
        /// Treats the character just before the caret as the one just typed.
        /// </summary>
        private void handleOperandTextChange(TextBox operand)
        {
            string input = operand.Text;
            if (!FieldChecker.emptyInput(input))
            {
                StringUtil.numberToBlocks(input);
                
                // Typing 5 after "12" gives text "125" with the caret at 3, so selStart is 2 and
                // "5" is spoken.
                int selStart = operand.SelectionStart - 1;
                if (FieldChecker.hasNumberValue(input))
                {
                    if (selStart >= 0 && !"0".Equals(keyEcho))
                    {
                        pv.playNumber(operand.Text.Substring(selStart, 1), false);
                    }
                }
                else if (selStart >= 0)
                {
                    // Setting Text raises TextChanged again with the caret at 0, so the nested call
                    // neither removes nor echoes. A paste can leave more bad characters, which are
                    // checked again once the caret is restored.
                    operand.Text = input.Remove(selStart, 1);
                    operand.SelectionStart = selStart;
                    if (!FieldChecker.hasNumberValue(operand.Text))
                    {
                        handleOperandTextChange(operand);
                    }
                }
            }
        }

        /// <summary>
        /// Field-specific navigation keys are checked first, so an operator key in operand1 or
        /// equals/Enter in operand2 never reaches the speech, language or sign checks below.
        /// Setting Handled keeps the key out of the operand's text.
        /// </summary>
        private void handleOperandKeyPress(TextBox operand, KeyPressEventArgs e)
        {
            string keyChar = e.KeyChar.ToString();
            bool alreadyHandled = false;

            if ("operand1".Equals(operand.Name))
            {
                if (FieldChecker.checkOperationKey(keyChar))
                {
                    e.Handled = true;
                    // Focus comes before setting Text because operation_Enter clears the box; the
                    // other order would erase the operator.
                    operation.Focus();
                    operation.Text = keyChar;
                    alreadyHandled = true;
                }
            }
            if ("operand2".Equals(operand.Name))
            {
                if (FieldChecker.checkEqualsOrEnterKey(keyChar))
                {
                    e.Handled = true;
                    // Moving focus away raises operand2_Leave, which speaks and computes the
                    // result.
                    operand1.Focus();
                    alreadyHandled = true;
                }
            }
            if (!alreadyHandled)
            {
                if (FieldChecker.checkPlayOperandKey(keyChar))
                {
                    e.Handled = true;
                    pv.playNumber(operand.Text, true);
                    return;
                }

                if (FieldChecker.checkChangeLanguageNextKey(keyChar))
                {
                    e.Handled = true;
                    toggleLanguageNext();
                    return;
                }

                if (FieldChecker.checkChangeLanguagePrevKey(keyChar))
                {
                    e.Handled = true;
                    toggleLanguagePrev();
                    return;
                }

                if (FieldChecker.checkTogglePositiveNegativeKey(keyChar))
                {
                    e.Handled = true;
                    togglePositiveNegative(operand);
                    pv.playNumber(operand.Text, true);
                }
            }
        }

        /// <summary>
        /// Moves the caret one place to follow the added or removed minus sign, so "42" with the
        /// caret at 2 becomes "-42" with the caret at 3. Zero and text that does not parse as a
        /// long are left as they are.
        /// </summary>
        private void togglePositiveNegative(TextBox operand)
        {
            long number;

            if (long.TryParse(operand.Text, out number) && !number.Equals(0))
            {
                int currentCaretPosition = operand.SelectionStart;
                
                number = -1 * number;
                
                if (number < 0)
                {
                    currentCaretPosition++;
                }
                else
                {
                    currentCaretPosition--;
                }
                if (currentCaretPosition < 0)
                {
                    currentCaretPosition = 0;
                }
                operand.Text = number.ToString();
                operand.SelectionStart = currentCaretPosition;
            }
        }

        private void handleOperationKeyPress(KeyPressEventArgs e)
        {
            string keyChar = e.KeyChar.ToString();
            if (FieldChecker.checkChangeLanguageNextKey(keyChar))
            {
                e.Handled = true;
                toggleLanguageNext();
                return;
            }

            if (FieldChecker.checkChangeLanguagePrevKey(keyChar))
            {
                e.Handled = true;
                toggleLanguagePrev();
                return;
            }
        }
        
        /// <summary>
        /// Returns -1 when the language is not in the list.
        /// </summary>
        private int findLanguageIndex(string language)
        {
            int found = -1;
            for (int i = 0; i < SupportedLanguages.Length; i++)
            {
                if (SupportedLanguages[i].Equals(language))
                {
                    found = i;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Applies the language, saves it to the ini file and plays the language sound so the user
        /// hears the new choice.
        /// </summary>
        private void toggleLanguage(int index)
        {
            string lang = SupportedLanguages[index];
            pv.Language = lang;
            ini.writeValue(CONF_SECTION_NAME_GENERAL, CONF_KEY_NAME_LANGUAGE, lang);
            pv.playFile(PlayVoice.LANGUAGE_FILENAME, false);
        }

        /// <summary>
        /// Wraps from the last entry to the first, so MK goes to EN and HR goes to MK. An unknown
        /// current language also goes to EN.
        /// </summary>
        private void toggleLanguageNext()
        {
            int nextIndex = 0;
            // find current index and calculate next index
            int index = findLanguageIndex(pv.Language);
            if (index != -1 && index + 1 < SupportedLanguages.Length)
            {
                nextIndex = index + 1;
            }
            toggleLanguage(nextIndex);
        }

        /// <summary>
        /// Wraps from EN to MK, but an unknown current language goes to EN rather than the last
        /// entry.
        /// </summary>
        private void toggleLanguagePrev()
        {
            int prevIndex = 0;
            // find current index and calculate previous index
            int index = findLanguageIndex(pv.Language);
            if (index != -1)
            {
                prevIndex = index - 1;
                if (prevIndex < 0)
                {
                    prevIndex = SupportedLanguages.Length - 1;
                }
            }
            toggleLanguage(prevIndex);
        }

        #region AllMethodHandlers
        private void TalkingCalculator_Load(object sender, System.EventArgs e)
        {
            if (!"0".Equals(startupSound))
            {
                pv.playFile("welcome", false);
            }
        }

        private void operand1_Enter(object sender, System.EventArgs e)
        {
            operand1.SelectAll();
        }

        private void operand1_KeyPress(object sender, KeyPressEventArgs e)
        {
            handleOperandKeyPress(operand1, e);
        }

        private void operand1_TextChanged(object sender, System.EventArgs e)
        {
            handleOperandTextChange(operand1);
        }

        /// <summary>
        /// Pulls focus back until operand1 holds non-empty numeric text.
        /// </summary>
        private void operand1_Leave(object sender, System.EventArgs e)
        {
            string input = operand1.Text;
            if (FieldChecker.emptyInput(input) || !FieldChecker.hasNumberValue(input))
            {
                operand1.Focus();
            }
        }

        /// <summary>
        /// Clears the box on each visit so operation_KeyUp sees only the newly typed character.
        /// </summary>
        private void operation_Enter(object sender, System.EventArgs e)
        {
            operation.Text = "";
        }

        private void operation_KeyPress(object sender, KeyPressEventArgs e)
        {
            handleOperationKeyPress(e);
        }

        /// <summary>
        /// A valid operator moves on to operand2. Any other text is cleared, so only operator
        /// characters stay in the box.
        /// </summary>
        private void operation_KeyUp(object sender, KeyEventArgs e)
        {
            if (FieldChecker.checkOperationKey(operation.Text))
            {
                operand2.Focus();
            }
            else
            {
                operation.Text = "";
            }
        }

        /// <summary>
        /// An empty operator pulls focus back.
        /// </summary>
        private void operation_Leave(object sender, System.EventArgs e)
        {
            if (!FieldChecker.emptyInput(operation.Text))
            {
                pv.playOperation(operation.Text, true);
            }
            else
            {
                operation.Focus();
            }
        }

        private void operand2_Enter(object sender, System.EventArgs e)
        {
            operand2.SelectAll();
        }

        private void operand2_KeyPress(object sender, KeyPressEventArgs e)
        {
            handleOperandKeyPress(operand2, e);
        }

        private void operand2_TextChanged(object sender, System.EventArgs e)
        {
            handleOperandTextChange(operand2);
        }

        /// <summary>
        /// Computes only when the operand2 and operator checks pass, then speaks the operands, the
        /// operator and "=" in that order before the result.
        /// </summary>
        private void operand2_Leave(object sender, System.EventArgs e)
        {
            string input = operand2.Text;
            if (FieldChecker.emptyInputOrDivisionWithZero(operand2.Text, operation.Text) || !FieldChecker.hasNumberValue(input))
            {
                operand2.Focus();
            }
            else
            {
                pv.playNumber(operand1.Text, true);
                pv.playOperation(operation.Text, true);
                pv.playNumber(operand2.Text, true);
                pv.playOperation("=", true);
                result.Text = calculateResult();
                // Repaints the result box at once, before the speech calls that follow run.
                result.Update();
                bool fitsBox = true;
                // Only results of up to operand1.MaxLength characters, nine, are copied back for
                // chaining. 99999 * 99999 = 9999800001 has ten characters, so operand1 keeps its
                // text and the exclamation sound follows the spoken result. An empty result from a
                // failed calculation fits and clears operand1.
                if (result.Text.Length <= operand1.MaxLength)
                {
                    operand1.Text = result.Text;
                }
                else
                {
                    fitsBox = false;
                }
                pv.playNumber(result.Text, true);
                if (!fitsBox)
                {
                    // Play error sound for results too large to fit the operand box
                    SystemSounds.Exclamation.Play();
                }
            }
        }
        #endregion
    }
}
