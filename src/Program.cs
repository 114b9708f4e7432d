using System;
using System.Windows.Forms;

namespace openexe
{
  static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // With fewer than three arguments, no form is ever created.
            if (args == null || args.Length < 3)
            {
                Application.Exit();
            }
            else
            {
                string Arg_Root = args[0];
                string Arg_Document = args[1];
                string arg_pass = args[2];

                // Any exception from the constructor, such as a failed request or bad input, ends
                // the process silently with exit code 1.
                try
                {
                    Application.Run(new Form1(Arg_Root, Arg_Document, arg_pass));
                    Environment.Exit(0);
                }
                catch (Exception)
                {
                    Environment.Exit(1);

                };
            }
        }

    }
}
