/*
 * Runs the built Flogserver.dll as a child process without ENGINE_ADAPTER and PERSIST_SETTINGS, so
 * it serves on lo with the Settings.xml beside the program. One line written to its input triggers
 * a logging-to-disk request. The test waits for the reply, sends SIGINT and checks the exit code,
 * the traced address and the shutdown trace.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using Xunit;

namespace Flogserver.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void StartsAnswersARequestAndStopsOnSigint()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("dotnet", "Flogserver.dll")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            startInfo.Environment.Remove("ENGINE_ADAPTER");
            startInfo.Environment.Remove("PERSIST_SETTINGS");
            StringBuilder output = new StringBuilder();
            ManualResetEventSlim replied = new ManualResetEventSlim();
            using Process process = Process.Start(startInfo);
            process.OutputDataReceived += (sender, e) =>
            {
                lock (output) output.AppendLine(e.Data);
                if (e.Data == "Logging to disk done") replied.Set();
            };
            process.BeginOutputReadLine();

            process.StandardInput.WriteLine("snapshot");
            bool gotReply = replied.Wait(TimeSpan.FromSeconds(30));
            Process.Start("kill", $"-INT {process.Id}").WaitForExit();
            Assert.True(process.WaitForExit(30000));
            // The untimed WaitForExit also waits for the redirected output to be fully read, so
            // output holds every line before the assertions run.
            process.WaitForExit();

            Assert.True(gotReply, output.ToString());
            Assert.Equal(0, process.ExitCode);
            Assert.Contains("Serving 127.0.0.1:9440,", output.ToString());
            Assert.Contains("DisableFirewallForFlogserver", output.ToString());
        }
    }
}
