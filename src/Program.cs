/*
 * Command-line entry that opens logs through MozaLogs and prints a summary with the three
 * temperature peaks, then each session with its setting changes. Only a folder argument subscribes
 * to Changed and keeps running, printing the sessions each event carries. Console writes from Main
 * and from that handler share one lock.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using MozaTemps.Model;

namespace MozaTemps
{
	internal static class Program
	{
		private const string FMT_Time = "yyyy-MM-dd HH:mm:ss";
		/// <summary>
		/// Held around each block of output, so a session printed from a Changed handler cannot
		/// interleave with the summary.
		/// </summary>
		private static readonly object consoleLock = new object();

		/// <summary>
		/// Opens a log folder, a .zip of it or a temperature log and prints its sessions; a folder
		/// is then followed, printing each changed session, until Enter or the end of input.
		/// </summary>
		internal static async Task<int> Main(string[] args)
		{
			// Any other count prints usage and returns exit code 2 without opening anything.
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: MozaTemps <log folder | .zip | temperature log>");
				return 2;
			}

			var logs = new MozaLogs();
			await logs.OpenAsync(args[0]);
			lock (consoleLock)
			{
				Console.WriteLine($"{logs.Name}: {logs.Sessions.Count} sessions, peaks controller {logs.PeakController}°C, MOSFET {logs.PeakMosFet}°C, motor {logs.PeakMotor}°C");
				logs.Sessions.ForEach(PrintSession);
			}

			if (Directory.Exists(args[0]))
			{
				logs.Changed += (sender, e) =>
				{
					lock (consoleLock)
					{
						e.Sessions.ForEach(PrintSession);
					}
				};
				Console.WriteLine("Following the folder; press Enter to stop.");
				// Returns on Enter or, when input ends, with null; either way Main then returns 0.
				Console.ReadLine();
			}
			return 0;
		}

		private static void PrintSession(Session session)
		{
			string calibration = session.CalibrationDate?.ToString(FMT_Time) ?? "none";
			Console.WriteLine($"Session {session.StartTime.ToString(FMT_Time)} - {session.EndTime.ToString(FMT_Time)}, {session.Readings.Count} readings, {session.ProductName ?? "?"}, firmware {session.Firmware} of {session.FirmwareDate.ToString(FMT_Time)}, calibration {calibration}");
			foreach (var change in session.ParamChanges)
			{
				Console.WriteLine($"\t{change.Time.ToString(FMT_Time)} {MozaLogs.ParamName(change.Param)}: {MozaLogs.ParamValue(change.Param, change.Value)} ({MozaLogs.ParamPercent(change.Param, change.Value)}%)");
			}
		}
	}
}
