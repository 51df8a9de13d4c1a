/*
 * Tests the shared Logger singleton against real files. Each test instance points the logger at a
 * fresh project folder, writes through it, reads the log files back and removes them afterwards.
 * One test checks the line layout, and the other checks that a full log file is moved aside before
 * the next line is written.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using RenviVex;
using Xunit;

namespace ZalsaNex.Tests
{
    // The file logger, run as it is: no LogFilter in the registry, so every line is logged,
    // into its Windows folder taken literally under the working folder.
    public class LoggerTests : IDisposable
    {
        /// <summary>
        /// A new GUID per class instance, and xUnit builds one instance per test, so each test gets
        /// a separate folder.
        /// </summary>
        private readonly string _project = "ZalsaNexTests-" + Guid.NewGuid().ToString("N");
        private readonly string _folder;

        public LoggerTests()
        {
            _folder = Path.Combine(@"C:\ProgramData\", @"LANLEDEX GROUP LLC\" + _project);
            Logger.Instance.SetProjectName(_project);
        }

        private string LogFile(string index)
        {
            return _folder + @"\log" + index + ".txt";
        }

        public void Dispose()
        {
            foreach (string index in new[] { "", "1", "2", "3", "4" })
            {
                File.Delete(LogFile(index));
            }
            // Directory.Delete without recursion fails on a non-empty folder, so these five names
            // must cover every file the tests can leave; File.Delete is silent for a file that
            // does not exist.
            Directory.Delete(_folder);
        }

        [Fact]
        public void LinesLandWithTimestampSourceAndMessage()
        {
            Logger.Instance.log(LogMsgSource.Warning, "camera offline");
            // The third argument does not change the level shown; the second line is still
            // expected to read [Error].
            Logger.Instance.log(LogMsgSource.Error, "call dropped", LogMsgSource.Debug);

            string[] lines = File.ReadAllLines(LogFile(""));
            Assert.Equal(2, lines.Length);
            Assert.Matches(new Regex(@"^\[\d{1,2}/\d{1,2}/\d{4} \d{1,2}:\d{1,2}:\d{1,2}\.\d{1,3}\] \[Warning\] \[\d+\] - camera offline$"), lines[0]);
            Assert.Matches(new Regex(@"\] \[Error\] \[\d+\] - call dropped$"), lines[1]);
        }

        [Fact]
        public void FullLogRotatesIntoLog1AndLog2()
        {
            Directory.CreateDirectory(_folder);
            // Exactly 1048576 bytes counts as full: the next write moves log.txt to log1.txt and
            // the old log1.txt to log2.txt, then starts a new log.txt holding one line.
            File.WriteAllText(LogFile(""), new string('x', 1048576));
            File.WriteAllText(LogFile("1"), "older\n");

            Logger.Instance.log(LogMsgSource.Information, "after rotation");

            Assert.Equal(1048576, new FileInfo(LogFile("1")).Length);
            Assert.Equal("older\n", File.ReadAllText(LogFile("2")));
            string[] lines = File.ReadAllLines(LogFile(""));
            Assert.Single(lines);
            Assert.Matches(new Regex(@"\] \[Information\] \[\d+\] - after rotation$"), lines[0]);
        }
    }
}
