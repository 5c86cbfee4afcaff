using Babe;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BabeEx
{
    public partial class InputTextBoxForm : Form
    {
        #region 常量
        //! input mode
        public const int kEditBoxInputModeAny = 0;
        /// <summary>
        /// Input modes. Only Any and SingleLine change the dialog, in SetInputMode.
        /// </summary>
        public const int kEditBoxInputModeEmailAddr = 1; /* The user is entering an e-mail address. */
        public const int kEditBoxInputModeNumeric = 2; /* The user is entering an integer. */
        public const int kEditBoxInputModePhoneNumber = 3; /* The user is entering a phone number. */
        public const int kEditBoxInputModeUrl = 4; /* The user is entering a URL. */
        public const int kEditBoxInputModeDecimal = 5; /* The user is entering a real number. */
        public const int kEditBoxInputModeSingleLine = 6; /* The user is entering a single line of text. */

        //! EditBox input flags, Sets the flags that specify additional policies to apply when editing text.
        public const int kEditBoxInputFlagPassword = 0; /* Indicates that the text entered is confidential data that should be obscured whenever possible. This implies EDIT_BOX_INPUT_FLAG_SENSITIVE. */
        /// <summary>
        /// Only kEditBoxInputFlagPassword (0) masks text. This flag and the caps flags leave it
        /// plain.
        /// </summary>
        public const int kEditBoxInputFlagSensitive = 1; /* Indicates that the text entered is confidential data that should be obscured whenever possible. */
        public const int kEditBoxInputFlagInitialCapsWord = 2; /* Capitalize the first letter of every word. */
        public const int kEditBoxInputFlagInitialCapsSentence = 3; /* Capitalize the first letter of each sentence. */
        public const int kEditBoxInputFlagInitialCapsAllCharacters = 4; /* Capitalize all characters automatically. */
        #endregion

        /// <summary>
        /// Return types set only the OK button caption. The &amp;O mnemonic is kept in every
        /// caption.
        /// </summary>
        private const int kKeyboardReturnTypeDefault = 0;
        private const int kKeyboardReturnTypeDone = 1;
        private const int kKeyboardReturnTypeSend = 2;
        private const int kKeyboardReturnTypeSearch = 3;
        private const int kKeyboardReturnTypeGo = 4;
        /// <summary>
        /// Size includes the window borders, unlike the designer's ClientSize. Multi-line mode gets
        /// 70 extra pixels of height.
        /// </summary>
        private static Size SingleLineSize = new Size(480, 148);
        private static Size MultiLineSize = new Size(480, 218);

        public InputTextBoxForm(string strText, 
            string strTitle, 
            int iInputMode, 
            int iInputFlag, 
            int iReturnType, 
            int iMaxLen)
        {
            InitializeComponent();

            Init(strText, strTitle, iInputMode, iInputFlag, iReturnType, iMaxLen);

            // These handlers are attached here rather than in the designer file.
            this.Load += new System.EventHandler(this.InputTextBoxForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InputTextBoxForm_FormClosing);
        }

        private void InputTextBoxForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Closing is cancelled and the form is only hidden, so TextBox.form stays usable for the
        /// next Show. Closing this way sends no OnTextBoxClosed.
        /// </summary>
        private void InputTextBoxForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Hide();
            e.Cancel = true;
        }

        /// <summary>
        /// This runs on creation and on every reuse, so each setting must be applied again here.
        /// </summary>
        public void Init(string strText,
            string strTitle,
            int iInputMode,
            int iInputFlag,
            int iReturnType,
            int iMaxLen)
        {
            // An empty title keeps the previous caption, or "输入框" on a new form.
            if (!string.IsNullOrEmpty(strTitle))
            {
                this.Text = strTitle;
            }

            this.txtContent.Text = strText;

            SetInputMode(iInputMode);
            SetInputFlag(iInputFlag);
            SetReturnType(iReturnType);

            // Zero or a negative value means 32757 characters.
            this.txtContent.MaxLength = (iMaxLen > 0) ? iMaxLen : 32757;
            this.txtContent.Focus();
        }

        private void SetReturnType(int value)
        {
            switch (value)
            {
                case kKeyboardReturnTypeDefault:
                    this.btnOK.Text = "OK(&O)";
                    break;
                case kKeyboardReturnTypeDone:
                    this.btnOK.Text = "Done(&O)";
                    break;
                case kKeyboardReturnTypeSend:
                    this.btnOK.Text = "Send(&O)";
                    break;
                case kKeyboardReturnTypeSearch:
                    this.btnOK.Text = "Search(&O)";
                    break;
                case kKeyboardReturnTypeGo:
                    this.btnOK.Text = "Go(&O)";
                    break;
                default:
                    break;
            }
        }

        private void SetInputMode(int value)
        {
            // Other modes, such as Numeric or Url, add no filtering and keep whatever layout the
            // previous call set.
            switch (value)
            {
                case kEditBoxInputModeAny:
                    this.txtContent.Multiline = true;
                    this.Size = MultiLineSize;
                    // Without an AcceptButton, Return still submits through TxtKeyUp.
                    this.AcceptButton = null;
                    break;
                case kEditBoxInputModeSingleLine:
                    this.txtContent.Multiline = false;
                    this.Size = SingleLineSize;
                    this.AcceptButton = this.btnOK;
                    break;
                default:
                    break;
            }
        }

        private void SetInputFlag(int value)
        {
            if (value == kEditBoxInputFlagPassword)
            {
                this.txtContent.PasswordChar = '*';
            }
            else
            {
                this.txtContent.PasswordChar = '\0';
            }
        }

        /// <summary>
        /// The setter ignores null, so the box never holds null.
        /// </summary>
        public string Information
        {
            get
            {
                return txtContent.Text;
            }
            set
            {
                if (value != null)
                    txtContent.Text = value;
            }
        }

        /// <summary>
        /// 1 means confirmed. Cancel sends 0 but still passes the current text.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Babe.Engine.OnTextBoxClosed(EncodingTranslate.UnicodeToUTF8(Information), 1);
            this.Hide();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Babe.Engine.OnTextBoxClosed(EncodingTranslate.UnicodeToUTF8(Information), 0);
            this.Hide();
        }

        /// <summary>
        /// Return submits in both single- and multi-line modes.
        /// </summary>
        private void TxtKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                btnOK_Click(null, null);
            }
        }

        /// <summary>
        /// Return submits on key up, so its key press must not add a new line to the text first.
        /// </summary>
        private void TxtKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
            }
        }

        
    }
}
