/*
 * xUnit tests that build log folders with LogFiles, open them through MozaLogs and check the
 * sessions, peaks and setting changes it derives. They cover a folder, a zip of it, a lone
 * temperature log, following a growing folder through Changed, lookups of a setting at a time,
 * display text, the 500-second split, cmdID commands and scaling of JSON settings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MozaTemps.Model;
using Xunit;
using static MozaTemps.Tests.LogFiles;

namespace MozaTemps.Tests
{
	public class MozaLogsTests
	{
		private static async Task<MozaLogs> OpenAsync(string path)
		{
			var logs = new MozaLogs();
			await logs.OpenAsync(path);
			return logs;
		}

		/// <summary>
		/// Picks one setting's values out of a session's changes in list order, so whole sequences
		/// such as 80 then 90 can be compared.
		/// </summary>
		private static int[] Values(Session session, ParamID param)
		{
			return session.ParamChanges.Where(c => c.Param == param).Select(c => c.Value).ToArray();
		}

		[Fact]
		public async Task OpensAFolderWithSessionsPeaksAndTheSettingsInForce()
		{
			var logs = await OpenAsync(Sample());

			Assert.Equal(2, logs.Sessions.Count);
			// Peaks are the largest value of each sensor over all readings, here all from the
			// 10:05 line.
			Assert.Equal((44, 52.5, 43.5), (logs.PeakController, logs.PeakMosFet, logs.PeakMotor));
			var first = logs.Sessions[0];
			var second = logs.Sessions[1];
			Assert.Equal(2, first.Readings.Count);
			Assert.Equal(DateTime.Parse("2026-12-01 10:05:00"), first.EndTime);
			// The cmdID 42 command with payload 16 00 00 at 09:55 falls before the first session
			// and is taken as its calibration.
			Assert.Equal(("Base A", "1.0.0.1", DateTime.Parse("2026-12-01 09:55:00")), (first.ProductName, first.Firmware, first.CalibrationDate));
			// The second session's firmware dates from the 10:30 snapshot, after that calibration,
			// so it has none.
			Assert.Equal(("Base B", "2.0.0.1", DateTime.Parse("2026-12-01 10:30:00"), (DateTime?)null), (second.ProductName, second.Firmware, second.FirmwareDate, second.CalibrationDate));
			// 80 comes from the 09:50 snapshot; payload 08 00 5A sets code 0x08, MaxTorque, to
			// 0x005A = 90 at 10:03.
			Assert.Equal(new[] { 80, 90 }, Values(first, ParamID.MaxTorque));
			Assert.Equal(new[] { 85 }, Values(second, ParamID.MaxTorque));
			Assert.Equal(new[] { 750 }, Values(second, ParamID.GameFFIntensity));
		}

		[Fact]
		public async Task FollowsAFolderAsItsLogsGrow()
		{
			// Every line carries the current time, so all readings stay in one session and the
			// later command falls inside it.
			string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			string folder = Folder(Temp(now, 40, 45, 38), Settings(now, "Base A", "1.0.0.1", "\"gameForceFeedbackStrength\":75,\"maximumTorque\":80,\"maximumGameSteeringAngle\":900"));
			var logs = await OpenAsync(folder);
			// RunContinuationsAsynchronously keeps the awaiting test from resuming inline on the
			// thread that raises Changed.
			var extended = new TaskCompletionSource<Session>(TaskCreationOptions.RunContinuationsAsynchronously);
			var setting = new TaskCompletionSource<Session>(TaskCreationOptions.RunContinuationsAsynchronously);
			logs.Changed += (sender, e) =>
			{
				foreach (var session in e.Sessions)
				{
					if (session.Readings.Count == 2) extended.TrySetResult(session);
					if (Values(session, ParamID.MaxTorque).Contains(90)) setting.TrySetResult(session);
				}
			};

			File.AppendAllText(Path.Combine(folder, TempLog), Temp(now, 50, 55, 48));
			// Assert.Same shows the existing Session object is extended in place rather than
			// replaced.
			Assert.Same(logs.Sessions.Single(), await extended.Task.WaitAsync(TimeSpan.FromSeconds(10)));
			Assert.Equal(50, logs.PeakController);

			var stopwatch = Stopwatch.StartNew();
			File.AppendAllText(Path.Combine(folder, PitHouseLog), Command(now, "41", "08 00 5A"));
			Assert.Same(logs.Sessions.Single(), await setting.Task.WaitAsync(TimeSpan.FromSeconds(10)));
			// The app log is read only after a debounce, so the setting event comes no sooner than
			// 300 ms after the append.
			Assert.True(stopwatch.ElapsedMilliseconds >= 300, "the app log is read after the debounce");

			// Appends in quick succession raise events close together; each reading is still taken once.
			var grown = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
			logs.Changed += (sender, e) => { if (logs.Sessions.Single().Readings.Count >= 22) grown.TrySetResult(); };
			for (int n = 0; n < 20; n++)
			{
				File.AppendAllText(Path.Combine(folder, TempLog), Temp(now, 41, 46, 39));
			}
			await grown.Task.WaitAsync(TimeSpan.FromSeconds(10));
			// The pause gives late events time to add duplicates before the count is checked: 1 +
			// 1 + 20 = 22.
			await Task.Delay(500);
			Assert.Equal(22, logs.Sessions.Single().Readings.Count);
		}

		[Fact]
		public async Task OpensAZipOfTheFolder()
		{
			string zip = SampleZip();

			var logs = await OpenAsync(zip);

			// Name is the zip's file name; the zip yields the same sessions and settings as its
			// folder.
			Assert.Equal("logs.zip", logs.Name);
			Assert.Equal(new[] { 2, 2 }, logs.Sessions.Select(s => s.Readings.Count));
			Assert.Equal(new[] { "1.0.0.1", "2.0.0.1" }, logs.Sessions.Select(s => s.Firmware));
			Assert.Equal(new[] { 80, 90 }, Values(logs.Sessions[0], ParamID.MaxTorque));
		}

		[Fact]
		public async Task OpensATemperatureLogAlone()
		{
			var logs = await OpenAsync(Path.Combine(Sample(), TempLog));

			Assert.Equal(new[] { 2, 2 }, logs.Sessions.Select(s => s.Readings.Count));
			Assert.Equal(52.5, logs.PeakMosFet);
			Assert.All(logs.Sessions, s => Assert.Empty(s.ParamChanges));
		}

		[Fact]
		public async Task LooksUpASettingAtATime()
		{
			var logs = await OpenAsync(Sample());

			// -1 means no value is known: 09:00 is before the first snapshot.
			Assert.Equal(-1, logs.ParamValue(ParamID.MaxTorque, DateTime.Parse("2026-12-01 09:00:00")));
			Assert.Equal(80, logs.ParamValue(ParamID.MaxTorque, DateTime.Parse("2026-12-01 10:00:00")));
			// A change counts from its own time on, so at exactly 10:03 the value is already 90.
			Assert.Equal(90, logs.ParamValue(ParamID.MaxTorque, DateTime.Parse("2026-12-01 10:03:00")));
			Assert.Equal(85, logs.ParamValue(ParamID.MaxTorque, DateTime.Parse("2026-12-01 11:00:00")));
		}

		[Fact]
		public void ShowsSettings()
		{
			Assert.Equal("Maximum Output Torque Limit", MozaLogs.ParamName(ParamID.MaxTorque));
			Assert.Equal("-unknown(7F)", MozaLogs.ParamName((ParamID)0x7F));
			Assert.Equal("75%", MozaLogs.ParamValue(ParamID.GameFFIntensity, 750));
			Assert.Equal("On", MozaLogs.ParamValue(ParamID.HandsOffProtect, 1));
			Assert.Equal("Radical", MozaLogs.ParamValue(ParamID.TempStrategy, 1));
			// Percent is of each setting's own range: torque 75 and inertia 3000 both give 50.
			Assert.Equal(50, MozaLogs.ParamPercent(ParamID.MaxTorque, 75));
			Assert.Equal(50, MozaLogs.ParamPercent(ParamID.NaturalInertia, 3000));
			Assert.Equal(100, MozaLogs.ParamPercent(ParamID.HandsOffProtect, 150));
		}

		[Fact]
		public async Task AGapOfMoreThan500SecondsSplitsASession()
		{
			string folder = Folder(
				Temp("2026-12-01 10:00:00", 40, 45, 38) + Temp("2026-12-01 10:08:20", 40, 45, 38) + Temp("2026-12-01 10:16:41", 40, 45, 38),
				"");

			var logs = await OpenAsync(Path.Combine(folder, TempLog));

			// 10:00:00 to 10:08:20 is exactly 500 s and stays in one session; the next line is 501
			// s later and starts a new one.
			Assert.Equal(new[] { 2, 1 }, logs.Sessions.Select(s => s.Readings.Count));
		}

		[Fact]
		public async Task CommandsSetHexSettingsAndOnlyAFullCalibrationCounts()
		{
			string folder = Folder(
				Temp("2026-12-01 10:00:00", 40, 45, 38),
				Command("2026-12-01 09:51:00", "42", "16 00 00")
				+ Command("2026-12-01 09:52:00", "42", "15 00 00")
				+ Command("2026-12-01 09:53:00", "41", "16 00 01")
				+ Command("2026-12-01 09:54:00", "41", "10 01 2C"));

			var logs = await OpenAsync(folder);

			// Only cmdID 42 with payload 16 00 00 sets the calibration date; 15 00 00 does not.
			Assert.Equal(DateTime.Parse("2026-12-01 09:51:00"), logs.Sessions.Single().CalibrationDate);
			// Payload 10 01 2C sets code 0x10, EQ40Hz, to 0x012C = 300.
			Assert.Equal(300, logs.ParamValue(ParamID.EQ40Hz, DateTime.Parse("2026-12-01 10:00:00")));
			// Two of the four commands become setting changes.
			Assert.Equal(2, logs.ParamChanges.Count);
		}

		[Fact]
		public async Task JsonSettingsAreScaledAndBadEntriesSkipped()
		{
			string folder = Folder(
				Temp("2026-12-01 10:00:00", 40, 45, 38),
				Settings("2026-12-01 09:50:00", "Base A", "1.0.0.1", "\"gameForceFeedbackStrength\":70,\"maximumTorque\":70,\"maximumGameSteeringAngle\":0")
				+ Settings("2026-12-01 09:51:00", "Base A", "1.0.0.1", "\"maximumTorque\":oops,\"gameForceFeedbackStrength\":1")
				+ Settings("2026-12-01 09:52:00", "Base A", "1.0.0.1", "\"maximumGameSteeringAngle\":900,\"maximumTorque\":80,\"speedDependentDamping\":40,"
					+ "\"gameForceFeedbackStrength\":75,\"maximumSteeringSpeed\":60,\"mechanicalDamper\":20,\"naturalInertia\":300,\"mechanicalFriction\":15,\"safeDrivingEnabled\":true"));

			var logs = await OpenAsync(folder);

			// The 09:50 entry, whose steering angle is 0, and the 09:51 entry, which is not valid
			// JSON, add no changes.
			Assert.All(logs.ParamChanges, c => Assert.Equal(DateTime.Parse("2026-12-01 09:52:00"), c.Time));
			var values = logs.ParamChanges.ToDictionary(c => c.Param, c => c.Value);
			Assert.Equal((80, 40, 1), (values[ParamID.MaxTorque], values[ParamID.SpeedDamping], values[ParamID.HandsOffProtect]));
			// Strength, steering speed, damper, inertia and friction are stored at ten times their
			// JSON values, as 75 becomes 750.
			Assert.Equal((750, 600, 200, 3000, 150), (values[ParamID.GameFFIntensity], values[ParamID.MaxWheelSpeed], values[ParamID.WheelDamper], values[ParamID.NaturalInertia], values[ParamID.WheelFriction]));
		}
	}
}
