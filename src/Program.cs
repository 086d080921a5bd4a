/*
 * Runs an interactive console loop that reports known copter models from Wi-Fi network names,
 * either names seen in a scan by netsh or a name typed after "check". Two parallel arrays of 28
 * entries map each name pattern at index i to the model name at the same index. A match is a
 * case-insensitive substring test, so one network name can match several patterns and each match
 * adds one to the shared static counter. The counter is reset before each check.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Runtime.Remoting.Messaging;
using System.Net.NetworkInformation;

namespace CopterScan
{
    class Program
    {
        /// <summary>
        /// системная команда
        /// </summary>
        public static string cmd;

        /// <summary>
        /// имена Wi-Fi сетей коптеров
        /// </summary>
        public static string[] copts_wifi = new string[]
        {
            "WIFI_UPV", "WIFI_FPV_", "XL-OPS-1080P", "MiRC", "WL", "YD-1080-UFO", "HUBSAN_H501M",
            "CX-10W", "FPV_WIFI_A", "HTS-", "MAVIC_AIR", "Drone4E", "M8_4K", "M8_4K", "XL-PRO-4K",
            "FPV_WIFI_D", "TELLO-", "Spark-RC", "JJRC", "FPV_WIFI", "XL-PRO", "CX_WiFiUFO", "VSL",
            "Shadow", "DIRECT-cqXO FDR X3000", "HUBSAN_Zino", "GOOLRC-406572", "WI-FI 720p"
        };

        /// <summary>
        /// названия моделей коптеров
        /// </summary>
        public static string[] copts_name = new string[]
        {
            "Falcon X5W", "Phantom d5hw", "ZLRC SG907", "Xiaomi MI Drone", "WLtoys 686", "Drone KY601S",
            "Hubsan h501m", "Cheerson CX-10W", "Syma X5SW", "RC DRONE 8807W", "DJI Mavic AIR", "MJX B20 EIS",
            "SG901", "Visuo XS816", "SG906 Pro", "SYMA X21W", "DJI Ryze TELLO", "DJI SPARK", "ELFIE", "SYMA",
            "SG906 Pro", "CX 30W", "Eachine", "Pilotage Shadow", "Eachine E58", "hubsan zino h117s",
            "GoolRC T37", "Visuo XS809HW"
        };

        /// <summary>
        /// количество найденных коптеров
        /// </summary>
        public static int result_call = 0;

        /// <summary>
        /// основная программа
        /// </summary>
        static void Main(string[] args)
        {
            Console.Title = "CopterScan ~";
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(
                "\n" +
                "   ____________                              ____________\n" +
                "  (____________)       .::::::::::::.       (____________)\n" +
                "        ::            .::::::::::::::.            ::\n" +
                "        ::::::::::::::::::::::::::::::::::::::::::::\n" +
                "                /       `::::::::::`       \\ \n" +
                "               ()                          ()\n");

            Console.ForegroundColor = ConsoleColor.Green;

            Console.WriteLine(
                "          _______________________________________ Autor: Pilotov\n" +
                "                      CopterScan  v.1.0 (beta)    dev@pilotov.example\n");

            Console.ForegroundColor = ConsoleColor.White;
            while (true)
            {
                Console.Write("cscan> ");
                // Lowercasing here makes every command case-insensitive and lets the typed name be
                // compared with the lowercased patterns below.
                cmd = Console.ReadLine().ToLower();


                if (cmd == "?" || cmd == "help")
                {
                    Console.WriteLine("" +
                        "  help                  - справочная информация\n" +
                        "  check [Network name]  - Проверить указанную сеть(пример: check MAVIC_AIR)\n" +
                        "  check all             - Проверить все доступные Коптеры\n" +
                        "  clear                 - Oчистить консоль\n"
                        );
                }
                else if (cmd == "check all")
                {
                    // The counter is static and survives between loop passes, so each scan starts
                    // from zero.
                    result_call = 0;

                    // Redirecting standard output requires UseShellExecute to be false, so the
                    // scan text can be read back here rather than shown in a new window.
                    Process proc = new Process();
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.FileName = "netsh";
                    proc.StartInfo.Arguments = "wlan show networks";
                    proc.Start();

                    // Lowercased to match the lowercased patterns. Only the SSID lines are
                    // searched, so netsh's other text, such as a status message, names no copter.
                    String answer = String.Join("\n", proc.StandardOutput.ReadToEnd().ToLower().Split('\n')
                        .Where(line => line.TrimStart().StartsWith("ssid")));
                    // The output is read to the end before waiting, so the child process cannot
                    // block on a full output pipe while this side waits for it to exit.
                    proc.WaitForExit();
                    proc.Dispose();


                    // Every pattern is tested against the joined SSID text, so more than one
                    // pattern can match. For example, an SSID "fpv_wifi_a12" contains both
                    // "fpv_wifi_a" and "fpv_wifi", and it reports Syma X5SW and SYMA with a count
                    // of 2.
                    for (int i = 0; copts_wifi.Length > i; i++)
                    {
                        // "M8_4K" appears at two indexes, so a matching network reports both SG901
                        // and Visuo XS816.
                        if (answer.Contains(copts_wifi[i].ToLower()))
                        {
                            Console.WriteLine("Найден " + copts_name[i]);
                            result_call++;
                        }
                    }

                    if (result_call == 0)
                    {
                        Console.WriteLine("Ничего не найдено\n");
                    }
                    else
                    {
                        Console.WriteLine("Количество обнаруженных коптеров: " + result_call);
                        Console.WriteLine("");
                    }

                }
                else if (cmd.Replace(" ", "") == "clear")
                {
                    // Reached for any input that equals "clear" once all spaces are removed, such
                    // as " cl ear".
                    Console.Clear();
                }
                else
                {
                    // Any other non-empty input starting with 'c' is treated as a check, so the
                    // empty string falls through to the error message.
                    if (cmd.Length > 0 && cmd[0] == 'c')
                    {
                        // Every "check " substring is removed and whatever remains is taken as the
                        // network name. For example, "check tello-5a" becomes "tello-5a", which
                        // contains "tello-" and reports DJI Ryze TELLO. Input such as "cat" is
                        // left as it is and reports nothing.
                        cmd = cmd.Replace("check ", "");
                        result_call = 0;

                        for (int i = 0; copts_wifi.Length > i; i++)
                        {

                            // The typed name must contain the pattern, so short patterns like "wl"
                            // or "vsl" match many names.
                            if (cmd.Contains(copts_wifi[i].ToLower()))
                            {
                                Console.WriteLine("Найден " + copts_name[i]);
                                result_call++;
                            }
                        }

                        if (result_call == 0)
                        {
                            Console.WriteLine("Ничего не найдено\n");
                        }
                        else
                        {
                            Console.WriteLine("Количество обнаруженных коптеров: " + result_call);
                            Console.WriteLine("");
                        }

                    }
                    else
                    {
                        // The lowercased input is echoed back in the message.
                        Console.WriteLine("Error:>>> '" + cmd + "' не является командой");
                    }
                }
            }
        }
    }
}
