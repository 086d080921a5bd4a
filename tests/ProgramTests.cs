/*
 * These tests drive the built program end to end. Run starts CopterScan.exe under mono with the
 * stubs directory first on PATH, writes a whole command script to its standard input, closes that
 * input, and returns everything the program wrote to standard output. The repository root is found
 * once, by walking up from the test binary's directory. Each test then counts or searches for the
 * expected Russian result lines. An optional network list is written to a temporary file whose
 * path reaches the child through WLAN_NETWORKS.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace CopterScan.Tests
{
    /// <summary>
    /// Runs the built CopterScan.exe under mono as a user does: commands on its standard input,
    /// its answers read from its standard output. stubs/netsh stands in for Windows' netsh.
    /// </summary>
    public class ProgramTests
    {
        static readonly string root = FindRoot();

        static string FindRoot()
        {
            var dir = AppContext.BaseDirectory;
            // Climbs one parent at a time until a directory holds src/CopterScan.csproj; if no
            // ancestor does, dir becomes null and Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "src", "CopterScan.csproj")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        static string Run(string input, string networks = null)
        {
            var start = new ProcessStartInfo("mono", Path.Combine(root, "src", "bin", "Debug", "net48", "CopterScan.exe"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // UTF-8 locale so the Cyrillic output decodes to the same strings as the literals
            // below.
            start.Environment["LANG"] = "C.UTF-8";
            // Prepending puts the stub netsh ahead of any real one on the search path.
            start.Environment["PATH"] = Path.Combine(root, "stubs") + ":" + start.Environment["PATH"];
            if (networks != null)
            {
                var file = Path.GetTempFileName();
                File.WriteAllText(file, networks);
                start.Environment["WLAN_NETWORKS"] = file;
            }
            using var proc = Process.Start(start);
            // Draining standard error in the background keeps the child from blocking on a full
            // error pipe while standard output is read; its text is discarded.
            _ = proc.StandardError.ReadToEndAsync();
            proc.StandardInput.Write(input);
            // Closing gives the child end of input after the last command, so ReadToEnd can
            // finish.
            proc.StandardInput.Close();
            var output = proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();
            return output;
        }

        /// <summary>
        /// Escaping makes the text match literally, and non-overlapping occurrences are counted.
        /// </summary>
        static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

        [Fact]
        public void HelpAndQuestionMarkPrintTheCommandList()
        {
            // One list from help and one from ?, so 2.
            Assert.Equal(2, Count(Run("help\n?\n"), "check all             - Проверить все доступные Коптеры"));
        }

        [Fact]
        public void CheckReportsTheModelsThatTheTypedNameHoldsAndTheirCount()
        {
            var output = Run("check MAVIC_AIR\ncheck fpv_wifi_a\ncheck HomeNet\n");
            Assert.Equal(1, Count(output, "Найден DJI Mavic AIR\nКоличество обнаруженных коптеров: 1\n"));
            // A name that holds two patterns counts both, and each check counts from nought.
            Assert.Contains("Найден Syma X5SW\nНайден SYMA\nКоличество обнаруженных коптеров: 2\n", output);
            Assert.Contains("Ничего не найдено", output);
        }

        [Fact]
        public void ClearIsACommand()
        {
            Assert.DoesNotContain("Error", Run("clear\n"));
        }

        [Fact]
        public void UnknownAndEmptyCommandsAreErrors()
        {
            var output = Run("scan\n\n");
            Assert.Contains("Error:>>> 'scan' не является командой", output);
            Assert.Contains("Error:>>> '' не является командой", output);
        }

        [Fact]
        public void CheckAllFindsTheDroneNetworksInRangeAndCountsEachScanOnItsOwn()
        {
            // TELLO and MAVIC_AIR names match while HomeNet does not, and two scans print the
            // two-drone block twice.
            var output = Run("check all\ncheck all\n", "TELLO-5A3F21\nHomeNet\nMAVIC_AIR_1234\n");
            Assert.Equal(2, Count(output, "Найден DJI Mavic AIR\nНайден DJI Ryze TELLO\nКоличество обнаруженных коптеров: 2\n"));
            Assert.DoesNotContain("Ничего не найдено", output);
        }

        [Fact]
        public void CheckAllWithNoDroneNetworkFindsNothing()
        {
            // No WLAN_NETWORKS: netsh says the wireless service is stopped, and "wlansvc" holds "WL".
            Assert.Contains("Ничего не найдено", Run("check all\n"));
        }
    }
}
