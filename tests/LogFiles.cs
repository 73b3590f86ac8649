using System.IO;
using System.IO.Compression;

namespace MozaTemps.Tests
{
	/// <summary>
	/// Writes log lines as the desktop app does, into a new temporary folder.
	/// </summary>
	internal static class LogFiles
	{
		internal const string TempLog = "Motor_Temprature_Log.log";
		internal const string PitHouseLog = "MOZA_Pit_House_Log.log";

		internal static string Temp(string time, double ctrlr, double mosfet, double motor)
		{
			return $"{time}: Controller temperature [{ctrlr}°C] MOSFET temperature [{mosfet}°C] Motor temperature [{motor}°C]\n";
		}

		internal static string Settings(string time, string product, string firmware, string parameters)
		{
			return $"{time}.000 | INFO device info {{\"controllerInfo\":{{\"productName\":\"{product}\",\"appFirmwareVersion\":\"{firmware}\"}},\"parameters\":{{{parameters}}}}}\n";
		}

		internal static string Command(string time, string cmdID, string payload)
		{
			return $"{time}.000 | INFO send\n\tcmdID:{cmdID}, len:3, payload:{payload}\n";
		}

		internal static string Folder(string temperatures, string pitHouse)
		{
			string folder = Directory.CreateTempSubdirectory("moza").FullName;
			File.WriteAllText(Path.Combine(folder, TempLog), temperatures);
			File.WriteAllText(Path.Combine(folder, PitHouseLog), pitHouse);
			return folder;
		}

		/// <summary>
		/// Two sessions an hour apart. The first runs on firmware 1.0.0.1 after a full
		/// calibration, starts with a torque of 80 and has it set to 90 while it runs; the second
		/// runs on firmware 2.0.0.1, which came after that calibration, and starts at 85.
		/// </summary>
		internal static string Sample()
		{
			return Folder(
				Temp("2026-12-01 10:00:00", 40.5, 45, 38) + Temp("2026-12-01 10:05:00", 44, 52.5, 43.5)
				+ Temp("2026-12-01 11:00:00", 41, 46, 39) + Temp("2026-12-01 11:05:00", 42, 47, 40),
				Settings("2026-12-01 09:50:00", "Base A", "1.0.0.1", "\"gameForceFeedbackStrength\":75,\"maximumTorque\":80,\"maximumGameSteeringAngle\":900")
				+ Command("2026-12-01 09:55:00", "42", "16 00 00")
				+ Command("2026-12-01 10:03:00", "41", "08 00 5A")
				+ Settings("2026-12-01 10:30:00", "Base B", "2.0.0.1", "\"gameForceFeedbackStrength\":75,\"maximumTorque\":85,\"maximumGameSteeringAngle\":900"));
		}

		/// <summary>
		/// The Sample folder as logs.zip.
		/// </summary>
		internal static string SampleZip()
		{
			string zip = Path.Combine(Directory.CreateTempSubdirectory("moza").FullName, "logs.zip");
			ZipFile.CreateFromDirectory(Sample(), zip);
			return zip;
		}
	}
}
