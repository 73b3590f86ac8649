/*
 * Runs Program.Main on the sample zip with Console.Out redirected to a StringWriter and checks the
 * summary, both session lines and a setting-change line.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace MozaTemps.Tests
{
	public class ProgramTests
	{
		[Fact]
		public async Task PrintsTheSessionsPeaksAndSettingsOfAZip()
		{
			string zip = LogFiles.SampleZip();
			var output = new StringWriter();
			var console = Console.Out;
			Console.SetOut(output);
			try
			{
				// A zip is not a folder, so Main returns without waiting for Enter.
				Assert.Equal(0, await Program.Main(new[] { zip }));
			}
			finally
			{
				// Restores the real console even when Main throws, so later tests still write to
				// it.
				Console.SetOut(console);
			}

			string text = output.ToString();
			Assert.Contains("logs.zip: 2 sessions, peaks controller 44°C, MOSFET 52.5°C, motor 43.5°C", text);
			Assert.Contains("Session 2026-12-01 10:00:00 - 2026-12-01 10:05:00, 2 readings, Base A, firmware 1.0.0.1 of 2026-12-01 09:50:00, calibration 2026-12-01 09:55:00", text);
			Assert.Contains("Session 2026-12-01 11:00:00 - 2026-12-01 11:05:00, 2 readings, Base B, firmware 2.0.0.1 of 2026-12-01 10:30:00, calibration none", text);
			Assert.Contains("\t2026-12-01 10:03:00 Maximum Output Torque Limit: 90% (80%)", text);
		}
	}
}
