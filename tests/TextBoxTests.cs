/*
 * Shows a text box from a script and checks that the dialog follows the arguments. Accepting,
 * cancelling, or pressing Return in the box must then pass the text and a result flag to the
 * script's OnTextBoxClosed, which stores them in group 't'. The same dialog is used again for the
 * later shows.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static BabeEx.Tests.StartTests;

namespace BabeEx.Tests
{
    public class TextBoxTests
    {
        [Fact]
        public void DialogShowsSettingsAndHandsTextAndFlagToScript()
        {
            // The arguments are text, title, inputMode, inputFlag, returnType and maxLen. With
            // 'Name', 6, 0, 2, 10, the test expects the title Name, '*' masking, a limit of 10
            // characters and an accept button labelled "Send(&O)".
            RunScript("function OnTextBoxClosed(text, ret) dict_set_string('t', 'boxText', text) dict_set_int('t', 'boxRet', ret) end\n" +
                "function showAgain() show_textbox('second', '', 0, 1, 0, 0) end\n" +
                "show_textbox('secret', 'Name', 6, 0, 2, 10)\n");

            InputTextBoxForm form = TextBox.form;
            System.Windows.Forms.TextBox content = form.Controls.OfType<System.Windows.Forms.TextBox>().Single();
            Assert.Equal("Name", form.Text);
            Assert.Equal("secret", content.Text);
            Assert.Equal('*', content.PasswordChar);
            Assert.Equal(10, content.MaxLength);
            Assert.Equal("Send(&O)", ((Button)form.AcceptButton).Text);
            ((Button)form.AcceptButton).PerformClick();
            // Accepting hands the text that was shown to the script, with result 1.
            Assert.Equal("secret", EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string("t", "boxText")));
            Assert.Equal(1, Babe.Dict.dict_get_int("t", "boxRet", -1));

            // A second show with inputMode 0 and inputFlag 1 reuses the same form. It must switch
            // the box to multiline and turn masking off.
            Babe.Lua.CallLua("showAgain");
            Assert.Same(form, TextBox.form);
            Assert.True(content.Multiline);
            Assert.Equal('\0', content.PasswordChar);
            ((Button)form.CancelButton).PerformClick();
            // Cancelling still passes the text to the script, but with result 0.
            Assert.Equal("second", EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string("t", "boxText")));
            Assert.Equal(0, Babe.Dict.dict_get_int("t", "boxRet", -1));

            Babe.Lua.CallLua("showAgain");
            // Return in the multiline box is expected to close it with result 1, as Accept does,
            // and leave the text "second" unchanged. Reading content.Handle creates the window
            // handle if there is none yet.
            foreach (int message in new[] { 0x100, 0x102, 0x101 })
            {
                // WM_KEYDOWN, WM_CHAR and WM_KEYUP of Return, as the window receives them.
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(content, new object[] { Message.Create(content.Handle, message, (IntPtr)Keys.Return, IntPtr.Zero) });
            }
            Assert.Equal("second", EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string("t", "boxText")));
            Assert.Equal(1, Babe.Dict.dict_get_int("t", "boxRet", -1));
        }
    }
}
