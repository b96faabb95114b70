using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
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

        static void WaitUntil(Func<bool> done, Func<string> what)
        {
            for (int tries = 0; tries < 300; tries++)
            {
                if (done())
                {
                    return;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException(what());
        }

        static string WaitFor(List<string> output, Func<string, bool> match)
        {
            string line = null;
            WaitUntil(() => { lock (output) line = output.FirstOrDefault(l => l != null && match(l)); return line != null; },
                () => "Nothing matched in:\n" + string.Join("\n", output));
            return line;
        }

        static JArray WaitForSpy(List<string> served, string name)
        {
            return JArray.Parse(WaitFor(served, line => line.StartsWith("[{\"name\":\"" + name + "\"")));
        }

        static void MovePointer(int x, int y)
        {
            Process.Start("xdotool", "mousemove " + x + " " + y).WaitForExit();
        }

        static void Post(string path)
        {
            new WebClient().DownloadString("http://localhost:5555/" + path);
        }

        /// <summary>
        /// The top-level windows on the X display, each as its position and its longer side.
        /// </summary>
        static HashSet<string> Windows()
        {
            var info = new ProcessStartInfo("xwininfo", "-root -children") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(info))
            {
                string tree = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return new HashSet<string>(Regex.Matches(tree, @"(\d+)x(\d+)\+(-?\d+)\+(-?\d+)").Cast<Match>().Select(m =>
                    "+" + m.Groups[3] + "+" + m.Groups[4] + ":" + Math.Max(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value))));
            }
        }

        /// <summary>
        /// Posts a highlight and sees the four edges stand just outside the rectangle, then go.
        /// </summary>
        static void LightUp(int index, int x, int y, int width, int height)
        {
            string[] frame =
            {
                "+" + (x - 1) + "+" + (y - 1) + ":" + (height + 2), "+" + x + "+" + (y - 1) + ":" + width,
                "+" + (x + width) + "+" + (y - 1) + ":" + (height + 2), "+" + x + "+" + (y + height) + ":" + width
            };
            Post("lightup?index=" + index);
            WaitUntil(() => frame.All(Windows().Contains), () => "No frame around element " + index);
            WaitUntil(() => !frame.Any(Windows().Contains), () => "The frame around element " + index + " stayed");
        }

        /// <summary>
        /// Starts the stand-in service, then the program, waits for its first spy and runs the job.
        /// </summary>
        static void Run(Action<List<string>, List<string>, Process> job)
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
                job(served, logged, recorder);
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

        [Fact]
        public void SpiesTheElementUnderTheRestingPointerAndExitsOnShutdown()
        {
            Run((served, logged, recorder) =>
            {
                MovePointer(240, 180);
                JArray spy = WaitForSpy(served, "Reset");
                Assert.Equal(new[] { "Reset", "Buttons", "Totals", "Lines", "Invoice", "Desktop" }, spy.Select(level => (string)level["name"]));
                Assert.Equal(ElementRulesTests.ResetPath, (string)spy[0]["UI"]);
                Assert.Equal("Invoice", (string)spy[0]["parent"]["name"]);

                Post("shutdown");
                Assert.True(recorder.WaitForExit(15000));
                Assert.Equal(0, recorder.ExitCode);
            });
        }

        [Fact]
        public void FramesElementNOfTheLastSpyAndGoesOnAfterABadIndex()
        {
            Run((served, logged, recorder) =>
            {
                MovePointer(240, 180);
                WaitForSpy(served, "Reset");
                // Root first: 0 is the desktop, 1 Invoice, 5 Reset.
                LightUp(5, 210, 170, 60, 20);

                Post("lightup?index=9");
                WaitFor(logged, line => line.Contains("ArgumentOutOfRangeException"));
                LightUp(1, 100, 100, 600, 400);
            });
        }
    }
}
