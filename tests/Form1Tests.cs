/*
 * Checks that constructing Form1 with a root, a document and a two-number string either writes one
 * launch line to practice.log and finishes setting up the form, or shows one box and launches
 * nothing. It also checks that bad input throws or exits. Each case runs from the same working
 * folder, so Form1's relative log path resolves there.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace openexe
{
    // Needs the stand-ins laid out and the web API stand-in running: stubs/start.
    public class Form1Tests
    {
        /// <summary>
        /// Resolved four levels up from the test binary's base directory.
        /// </summary>
        static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));

        /// <summary>
        /// Deleting the old log first means only lines written by this construction are read; no
        /// log gives an empty array.
        /// </summary>
        static string[] Open(string root, string document, string pass, out Form1 form)
        {
            Directory.SetCurrentDirectory(Stubs);
            File.Delete("practice.log");
            form = new Form1(root, document, pass);
            return File.Exists("practice.log") ? File.ReadAllLines("practice.log") : new string[0];
        }

        // The ReleaseW program for SpeedPassage30/40 and SpeedLetter30/40, ReleaseS for SpeedStatement30/40.
        // A root or document with spaces, or a root ending in a backslash, stays one argument.
        [Theory]
        [InlineData("/docs/", "letter.docx", "'104' '42'", "/ReleaseW/", "|/docs/|letter.docx|SpeedLetter40|104|42|4")]
        [InlineData("/docs/", "my letter.docx", "106 42", "/ReleaseS/", "|/docs/|my letter.docx|SpeedStatement40|106|42|6")]
        [InlineData("C:\\My Docs\\", "my letter.docx", "101 42", "/ReleaseW/", "|C:\\My Docs\\|my letter.docx|SpeedPassage30|101|42|1")]
        public void SpeedTypeStartsItsProgramThenSetsUpForm(string root, string document, string pass, string folder, string arguments)
        {
            string[] log = Open(root, document, pass, out Form1 form);
            // Exactly one launch per construction; for example, "'104' '42'" is logged as 104 and
            // 42 with SpeedLetter40.
            Assert.Single(log);
            Assert.Contains(folder, log[0]);
            Assert.EndsWith(arguments, log[0]);
            // "Form1" as the caption shows that setup ran after the launch.
            Assert.Equal("Form1", form.Text);
        }

        [Fact]
        public void OtherTypeShowsNoAndStartsNothing()
        {
            int boxes = 0;
            // A Windows Forms timer ticks only while a message loop runs, so it fires inside the
            // box's loop and closes the box, letting the constructor return.
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms) { boxes++; box.Close(); break; }
            };
            timer.Start();
            string[] log = Open("/docs/", "letter.docx", "107 42", out Form1 form);
            // Stopped before the asserts so that later forms stay open.
            timer.Stop();
            Assert.Equal(1, boxes);
            Assert.Empty(log);
            // An empty caption means setup was skipped.
            Assert.Equal("", form.Text);
        }

        [Fact]
        public void BadInputEndsWithoutForm()
        {
            Directory.SetCurrentDirectory(Stubs);
            // One number throws an index error; an unknown number fails the web call.
            Assert.Throws<IndexOutOfRangeException>(() => new Form1("/docs/", "letter.docx", "101"));
            Assert.Throws<WebException>(() => new Form1("/docs/", "letter.docx", "999 42"));
            // Launched with only two arguments, the program must exit with code 0 within ten
            // seconds.
            Process p = Process.Start(new ProcessStartInfo("mono", "\"" + typeof(Form1).Assembly.Location + "\" /docs/ letter.docx") { UseShellExecute = false });
            Assert.True(p.WaitForExit(10000));
            Assert.Equal(0, p.ExitCode);
        }
    }
}
