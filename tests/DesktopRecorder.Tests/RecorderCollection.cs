using System;
using System.IO;
using App.Text;
using Xunit;

namespace DesktopRecorder.Tests
{
    /// <summary>
    /// Every test shares the program's static state, so all of them run in this one collection,
    /// one at a time, behind the same blank string table that Main answers with.
    /// </summary>
    [CollectionDefinition("Recorder")]
    public class RecorderCollection : ICollectionFixture<RecorderCollection.BlankStringTable>
    {
        public class BlankStringTable
        {
            public BlankStringTable()
            {
                Program.AnswerMissingResourceBlank();
                Environment.SetEnvironmentVariable("UIA_DESKTOP", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestDesktop.json"));
            }
        }
    }
}
