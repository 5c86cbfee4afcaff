/*
 * Shows the single text input dialog the engine requests, creating it on first use and afterwards
 * reinitialising and reshowing the same form.
 */
namespace BabeEx
{
    public class TextBox
    {
        public static InputTextBoxForm form;

        public static void Init()
        {
            Babe.Engine.SetTextBoxDelegate(new Babe.TextBoxDelegate(Show));
        }

        public static void Show(bool bShow, byte[] strText, string strTitle, int iInputMode, int iInputFlag, int iReturnType, int iMaxLen)
        {
            // A request with bShow false does nothing; the form hides itself when it is closed or
            // confirmed.
            if (bShow)
            {
                if (form == null)
                {
                    // The text arrives as UTF-8 bytes, while the title is already a string.
                    form = new InputTextBoxForm(EncodingTranslate.UTF8ToUnicode(strText), 
                        strTitle, 
                        iInputMode, 
                        iInputFlag, 
                        iReturnType, 
                        iMaxLen);
                    form.Show();
                }
                else
                {
                    form.Init(EncodingTranslate.UTF8ToUnicode(strText), 
                        strTitle, 
                        iInputMode,
                        iInputFlag, 
                        iReturnType,
                        iMaxLen);
                    form.Show();
                }
            }
        }


    }
}
