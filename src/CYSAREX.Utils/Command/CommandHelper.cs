/*
 * Runs a text command through the platform shell and returns what it printed. LoadConfiguration
 * picks cmd with /c on Windows and sh with -c elsewhere, storing the shell, the argument template
 * and its placeholder in static fields. Execute calls it first on every run, puts the command into
 * the template, starts the process with both output streams redirected and collects them. The four
 * public overloads differ only in whether standard output and the error text are handed back to
 * the caller.
 */
using System.Text;
using CYSAREX.Utils.Multiplatform;

namespace CYSAREX.Utils.Command
{
    public static class CommandHelper
    {
        private static string _shell;
        private static string _argument;
        private static string _commandMask;

        /// <summary>
        /// Any platform that PlataformHelper does not report as Windows, Mac and Linux included,
        /// gets the sh form.
        /// </summary>
        private static void LoadConfiguration()
        {
            if (PlataformHelper.IsWindows())
            {
                _shell = "cmd";
                _commandMask = "{{command}}";
                // For the command dir the Windows arguments become /c "dir", with the command
                // wrapped in double quotes.
                _argument = "/c \"{{command}}\"";
            }
            else
            {
                _shell = "sh";
                _commandMask = "{{command}}";
                _argument = "-c \"{{command}}\"";
            }
        }

        /// <summary>
        /// limit is the wait in milliseconds passed to WaitForExit; the returned string is standard
        /// output, and error receives standard error.
        /// </summary>
        private static string Execute(string command, out string error, int limit)
        {
            LoadConfiguration();

            // Standard output is decoded with code page 850, while standard error keeps the
            // default encoding.
            using var processo = new System.Diagnostics.Process()
            {
                StartInfo =
                {
                    FileName = _shell,
                    Arguments = _argument.Replace(_commandMask, command),
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    Verb = "runas",
                    CreateNoWindow = true,
                    StandardOutputEncoding = Encoding.GetEncoding(850)
                }
            };

            processo.Start();
            // Standard error is read while standard output is, so a command that fills one pipe
            // does not wait on a reader held up by the other.
            var errorRetorno = processo.StandardError.ReadToEndAsync();

            // With the default limit of 0 this returns at once, and the ReadToEnd below is what
            // waits until the process closes its output.
            processo.WaitForExit(limit);

            var infoRetorno = processo.StandardOutput.ReadToEnd();
            // Blocks until the error reader started above has read its stream to the end.
            error = errorRetorno.Result;

            return infoRetorno;
        }

        public static void Exec(string command, int limit = 0)
        {
            Execute(command, out _, limit);
        }

        public static void Exec(string command, out string error, int limit = 0)
        {
            Execute(command, out error, limit);
        }

        public static string ExecWithOutput(string command, int limit = 0)
        {
            return Execute(command, out string _, limit);
        }

        public static string ExecWithOutput(string command, out string error, int limit = 0)
        {
            return Execute(command, out error, limit);
        }
    }
}
