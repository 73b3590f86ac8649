using System;
using System.Collections.Generic;
using System.Linq;

namespace MozaTemps.Model
{
	/// <summary>
	/// One driving session: readings without a gap of more than 500 s between them, with the
	/// settings, firmware and calibration in force while it ran.
	/// </summary>
	public class Session
	{
		public DateTime StartTime { get; set; }
		/// <summary>
		/// The time of the last reading, or StartTime while there is none.
		/// </summary>
		public DateTime EndTime => Readings.Count > 0 ? Readings.Last().Time : StartTime;
		/// <summary>
		/// A session is still being logged while its last reading is within the gap that splits
		/// sessions.
		/// </summary>
		public bool IsCurrent => DateTime.Now - EndTime <= MozaLogs.MAX_Interval;
		public List<Reading> Readings { get; } = new List<Reading>();
		public List<ParamChange> ParamChanges { get; } = new List<ParamChange>();
		public string Firmware { get; set; } = string.Empty;
		public DateTime FirmwareDate { get; set; }
		public string? ProductName { get; set; }
		public DateTime? CalibrationDate { get; set; }
	}
}
