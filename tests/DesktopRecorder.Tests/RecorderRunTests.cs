using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DesktopRecorder.Tests
{
    /// <summary>
    /// Runs the built program under the X display with the stand-in recorder service.
    /// </summary>
    [Collection("Recorder")]
    public class RecorderRunTests
    {
        static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        static Process Start(string program, List<string> output)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Dir, program) + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Dir
            };
            Process process = Process.Start(info);
            process.OutputDataReceived += (sender, e) => { lock (output) output.Add(e.Data); };
            process.BeginOutputReadLine();
            return process;
        }

        static string WaitFor(List<string> output, Func<string, bool> match)
        {
            for (int tries = 0; tries < 300; tries++)
            {
                lock (output)
                {
                    string line = output.FirstOrDefault(l => l != null && match(l));
                    if (line != null)
                    {
                        return line;
                    }
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("Nothing matched in:\n" + string.Join("\n", output));
        }

        static JArray WaitForSpy(List<string> served, string name)
        {
            return JArray.Parse(WaitFor(served, line => line.StartsWith("[{\"name\":\"" + name + "\"")));
        }

        static void MovePointer(int x, int y)
        {
            Process.Start("xdotool", "mousemove " + x + " " + y).WaitForExit();
        }

        [Fact]
        public void SpiesTheElementUnderTheRestingPointerAndExitsOnShutdown()
        {
            var served = new List<string>();
            var logged = new List<string>();
            MovePointer(750, 560);
            Process service = Start("RecorderService.exe", served);
            Process recorder = null;
            try
            {
                WaitFor(served, line => line.StartsWith("Listening"));
                recorder = Start("DesktopRecorder.exe", logged);
                WaitForSpy(served, "Desktop");
                MovePointer(240, 180);
                JArray spy = WaitForSpy(served, "Reset");
                Assert.Equal(new[] { "Reset", "Buttons", "Totals", "Lines", "Invoice", "Desktop" }, spy.Select(level => (string)level["name"]));
                Assert.Equal(ElementRulesTests.ResetPath, (string)spy[0]["UI"]);
                Assert.Equal("Invoice", (string)spy[0]["parent"]["name"]);

                new WebClient().DownloadString("http://localhost:5555/shutdown");
                Assert.True(recorder.WaitForExit(15000));
                Assert.Equal(0, recorder.ExitCode);
            }
            finally
            {
                foreach (Process process in new[] { service, recorder })
                {
                    if (process != null && !process.HasExited)
                    {
                        process.Kill();
                    }
                }
            }
        }
    }
}
