/*
 * Checks two kinds of output. Script output reaches the console: print gives a timestamped line
 * and log_color gives a "color=N" line. The EncodingTranslate helpers turn UTF-8 bytes into
 * strings and back and write files.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;
using static BabeEx.Tests.StartTests;

namespace BabeEx.Tests
{
    public class LogTests
    {
        [Fact]
        public void PrintWritesTimestampedLineAndLogColorPrintsColor()
        {
            StringWriter console = new StringWriter();
            TextWriter old = Console.Out;
            // Console output is captured in a StringWriter so the logged lines can be read. The
            // finally block puts the old writer back even when the script throws, so later tests
            // do not write into this one.
            Console.SetOut(console);
            try
            {
                RunScript("print('hello')\nlog_color(5)\n");
            }
            finally
            {
                Console.SetOut(old);
            }

            // RemoveEmptyEntries drops the empty piece after the last newline. Any extra console
            // output from RunScript would make the count differ from two.
            string[] lines = console.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(" hello", lines[0]);
            // The line must start with a 19-character local timestamp and end with a space and the
            // printed text.
            DateTime logged = DateTime.ParseExact(lines[0].Substring(0, 19), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.True(Math.Abs((DateTime.Now - logged).TotalMinutes) < 1);
            Assert.Equal("color=5", lines[1]);
        }
    }

    public class EncodingTranslateTests
    {
        [Fact]
        public void TextHelpersConvertAndSave()
        {
            // Trailing zero bytes are dropped, so {0x61, 0x62, 0, 0} gives "ab". A null array
            // gives an empty string rather than throwing.
            Assert.Equal("ab", EncodingTranslate.UTF8ToUnicode(new byte[] { 0x61, 0x62, 0, 0 }));
            Assert.Equal("", EncodingTranslate.UTF8ToUnicode(null));
            Assert.Equal(new byte[] { 0xC3, 0xA9 }, EncodingTranslate.UnicodeToUTF8("é"));

            string path = Path.GetTempFileName();
            EncodingTranslate.SaveFile(path, new byte[] { 1, 2, 3 });
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path));
            // The string overload writes UTF-16 little-endian with the byte-order mark FF FE, so
            // "é" is stored as E9 00. Because only four bytes remain, the earlier three-byte
            // content must have been overwritten, not appended to.
            EncodingTranslate.SaveFile(path, "é");
            Assert.Equal(new byte[] { 0xFF, 0xFE, 0xE9, 0x00 }, File.ReadAllBytes(path));
        }
    }
}
