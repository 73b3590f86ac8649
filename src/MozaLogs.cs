/*
 * Reads two device logs, a temperature log and the PATH_PitHouseLog log, from a watched folder, a
 * zip archive or a single file, and builds Sessions of temperature readings annotated with
 * parameter changes, firmware, product name and calibration date. OpenAsync picks the source. For
 * a folder it starts a FileSystemWatcher and reads each log from a stored byte offset, so later
 * changes parse only appended text. Temperature log changes are read at once, while changes to the
 * other log are debounced through a one-shot timer. Both reads share readLock, Sessions,
 * ParamChanges and the offsets, and each raises Changed with the sessions it touched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using MozaTemps.Model;

namespace MozaTemps
{
	public class MozaLogs
	{
		private const string PATH_TempLog = "Motor_Temprature_Log.log";
		private const string PATH_PitHouseLog = "MOZA_Pit_House_Log.log";
		/// <summary>
		/// Multiline makes ^ match at each line; leading NUL characters are skipped, group 1 is the
		/// text before the first ": ", and groups 2 to 4 are the first three bracketed °C values.
		/// For "T: a [41.5°C] b [38°C] c [50.2°C] x" the groups are "T", "41.5", "38" and "50.2".
		/// </summary>
		private const string REGX_TempLogLine = @"^(?:\0*)(.*?): .*?\[(.*?)°C\]\s.*?\[(.*?)°C\]\s.*?\[(.*?)°C\]\s.*?";
		/// <summary>
		/// Group 1 is the text before " |"; because "." stops at a line break, the cmdID line must
		/// be the line right after it. Group 3 is the two characters after "payload:" and group 4
		/// the next "xx yy" pair.
		/// </summary>
		private const string REGX_PitHouseCmds = @"^(.*?) \|(?:.*?)(?:\n\s?.*?cmdID:(41|42),.*payload:(..) (.. ..))";
		/// <summary>
		/// Only lines whose brace span contains gameForceFeedbackStrength match; group 2 is that
		/// span, from the first "{" to the last "}" on the line.
		/// </summary>
		private const string REGX_PitHouseJson = @"^(.*?) \|(?:.*?)({.*gameForceFeedbackStrength.*})";
		/// <summary>
		/// Group 1 is the timestamp text in all three patterns.
		/// </summary>
		private const int GRP_DateTime = 1;
		private const int GRP_Controller = 2;
		private const int GRP_MOSFET = 3;
		private const int GRP_Motor = 4;

		private const int GRP_CmdID = 2;
		private const int GRP_Param = 3;
		private const int GRP_Value = 4;

		private const int GRP_Json = 2;
		private const string CMD_SetParam = "41";
		private const string CMD_Calibrate = "42";
		/// <summary>
		/// Only calibrate commands whose parameter byte equals this count as a full calibration.
		/// </summary>
		private const int PARAM_FullCalibration = 0x16;

		/// <summary>
		/// A gap longer than this between consecutive readings starts a new session: readings 400 s
		/// apart stay together, readings 501 s apart split.
		/// </summary>
		internal static readonly TimeSpan MAX_Interval = TimeSpan.FromSeconds(500);
		private const double MILLIS_Debounce = 333;

		/// <summary>
		/// One-shot timer restarted on each change of PATH_PitHouseLog, so a burst of writes leads
		/// to a single read 333 ms after the last one.
		/// </summary>
		private Timer debounceTimer;
		private FileSystemWatcher? watcher;
		// One read of either log at a time, so the offsets, Sessions and ParamChanges are not
		// changed by two watcher or timer callbacks at once.
		private readonly System.Threading.SemaphoreSlim readLock = new System.Threading.SemaphoreSlim(1, 1);
		/// <summary>
		/// Byte offsets up to which each log has been read; each read continues from here.
		/// </summary>
		private long sizeTempLog = 0;
		private long sizePitLog = 0;
		/// <summary>
		/// Accumulates across reads and is matched to sessions by time in ParsePitHouseLog.
		/// </summary>
		private List<DateTime?> calibrations = new List<DateTime?>();

		public string Name { get; private set; } = string.Empty;
		public string LogPath { get; private set; } = string.Empty;
		public List<Session> Sessions { get; private set; } = new List<Session>();
		public List<ParamChange> ParamChanges { get; private set; } = new List<ParamChange>();
		/// <summary>
		/// Keyed by the time a value was first seen; lookups take the last matching entry in
		/// insertion order.
		/// </summary>
		public Dictionary<DateTime, string> FirmwareVersions { get; private set; } = new Dictionary<DateTime, string>();
		public Dictionary<DateTime, string> ProductNames { get; private set; } = new Dictionary<DateTime, string>();

		public string Model { get; private set; } = string.Empty;

		/// <summary>
		/// Running maxima over every reading parsed; they start at 0 and are never reset.
		/// </summary>
		public double PeakController { get; private set; }
		public double PeakMosFet { get; private set; }
		public double PeakMotor { get; private set; }

		public event EventHandler<ChangedEventArgs>? Changed;
		/// <summary>
		/// Copies the session list, so clearing or reusing the source list later does not change
		/// what handlers received.
		/// </summary>
		public class ChangedEventArgs : EventArgs
		{
			public List<Session> Sessions { get; } = new List<Session>();
			public ChangedEventArgs(List<Session> sessions)
			{
				Sessions.AddRange(sessions);
			}
		}

		protected virtual void OnChanged(ChangedEventArgs e)
		{
			Changed?.Invoke(this, e);
		}

		public MozaLogs()
		{
			// AutoReset false makes each Start produce exactly one Elapsed.
			debounceTimer = new Timer(MILLIS_Debounce);
			debounceTimer.AutoReset = false;
			debounceTimer.Elapsed += Watcher_Debounce;
		}

		/// <summary>
		/// Runs on the thread pool. A folder is watched and read live; any other existing file is
		/// parsed once; if the path exists as neither, nothing changes.
		/// </summary>
		public async Task OpenAsync(string path)
		{
			await Task.Run(async () => 
			{ 
				if (Directory.Exists(path))
				{
					this.LogPath = path;
					Name = Path.GetFileName(path) ?? "";
					await AttachFolder(path);
				}
				else if (File.Exists(path))
				{
					Name = Path.GetFileName(path) ?? "";
					this.LogPath = path;
					await ReadStaticFile(path);
				}
			});    
		}

		public int ParamValue(ParamID paramID, DateTime atTime)
		{
			// Takes the last change of that parameter at or before atTime in list order, and
			// returns -1 when there is none.
			return ParamChanges.Where(c => c.Param == paramID).Where(c => c.Time <= atTime).LastOrDefault()?.Value ?? -1;
		}

		private async Task AttachFolder(string path)
		{
			// The watcher is enabled before the first reads, so appends made while those reads run
			// still raise events; only size changes are reported.
			this.watcher = new FileSystemWatcher(path);
			this.watcher.NotifyFilter = NotifyFilters.Size;
			this.watcher.Changed += Watcher_Changed;
			this.watcher.EnableRaisingEvents = true;

			await ReadTemperatureLog(Path.Combine(path, PATH_TempLog));
			await ReadPitHouseLog();
		}

		/// <summary>
		/// async void because it is an event handler. The file name must match a constant exactly;
		/// changes to any other file are ignored.
		/// </summary>
		private async void Watcher_Changed(object sender, FileSystemEventArgs e)
		{
			if (e.ChangeType == WatcherChangeTypes.Changed)
			{
				switch (e.Name)
				{
					case PATH_TempLog:
						await ReadTemperatureLog(e.FullPath);
						break;
					case PATH_PitHouseLog:
						// Stop and Start reset the countdown, so each further change pushes the
						// read back by another 333 ms.
						debounceTimer.Stop();
						debounceTimer.Interval = MILLIS_Debounce;
						debounceTimer.Start();
						break;
				}
			}
		}

		/// <summary>
		/// Runs on a timer thread once the debounce interval passes with no further change.
		/// </summary>
		private async void Watcher_Debounce(object? sender, EventArgs e)
		{
			await ReadPitHouseLog();
		}

		private async Task ReadTemperatureLog(string path)
		{
			// The lock keeps the read, parse and offset update of one call from interleaving with
			// another watcher or timer callback.
			await readLock.WaitAsync();
			try
			{
				(string contents, sizeTempLog) = await ReadFileFromOffset(path, sizeTempLog);
				var changed = ParseTemperatureLog(contents);
				OnChanged(new ChangedEventArgs(changed));
			}
			finally
			{
				readLock.Release();
			}
		}

		private async Task ReadPitHouseLog()
		{
			await readLock.WaitAsync();
			try
			{
				(string contents, sizePitLog) = await ReadFileFromOffset(Path.Combine(LogPath, PATH_PitHouseLog), sizePitLog);
				var changed = await ParsePitHouseLog(contents);
				OnChanged(new ChangedEventArgs(changed));
			}
			finally
			{
				readLock.Release();
			}
		}


		/// <summary>
		/// Returns the text after the given byte offset together with the offset where the read
		/// ended, so the next call reads only what was appended. If anything fails, it returns empty
		/// text and the old offset, so the same range is tried again next time.
		/// </summary>
		private async Task<(string, long)> ReadFileFromOffset(string path, long offset)
		{
			try
			{
				string contents = "";
				// The new offset is where reading stopped, so bytes appended while reading are
				// neither skipped nor read again on the next call.
				long newSize = offset;

				using (StreamReader reader = new StreamReader(path))
				{
					reader.BaseStream.Seek(offset, SeekOrigin.Begin);
					contents = await reader.ReadToEndAsync();
					// The stream position after ReadToEndAsync is where the next call will resume.
					newSize = reader.BaseStream.Position;
				}

				return (contents, newSize);
			}
			catch (Exception)
			{
			}
			return ("", offset);
		}

		/// <summary>
		/// A .zip is searched for both log names as entries at the archive root, and a missing
		/// entry is skipped. Any other file is parsed as a temperature log only. No Changed event
		/// is raised; results land in Sessions and ParamChanges.
		/// </summary>
		private async Task ReadStaticFile(string filePath)
		{
			if (filePath.EndsWith(".zip", StringComparison.InvariantCultureIgnoreCase))
			{
				using (ZipArchive archive = ZipFile.OpenRead(filePath))
				{

					Stream? zipStream = archive.GetEntry(PATH_TempLog)?.Open();
					if (zipStream != null)
					{
						using (StreamReader reader = new StreamReader(zipStream))
						{
							ParseTemperatureLog(reader.ReadToEnd());
						}
					}

					zipStream = archive.GetEntry(PATH_PitHouseLog)?.Open();
					if (zipStream != null)
					{
						using (StreamReader reader = new StreamReader(zipStream))
						{
							await ParsePitHouseLog(reader.ReadToEnd());
						}
					}
				}
			}
			else
			{
				ParseTemperatureLog(File.ReadAllText(filePath));
			}

		}

		/// <summary>
		/// Continues the last existing session, so appended readings extend it, and starts a new
		/// one after a gap longer than MAX_Interval. Each new session is seeded with the latest
		/// value of every parameter set before its start. It returns the sessions touched and
		/// appends new ones to Sessions. Example: if the last session ends at t and the next
		/// reading is at t+600 s, the old session is reported and a new one starts.
		/// </summary>
		private List<Session> ParseTemperatureLog(string fileContents)
		{
			List<Session> changedSessions = new List<Session>();
			if (!string.IsNullOrEmpty(fileContents))
			{
				MatchCollection matches = Regex.Matches(fileContents, REGX_TempLogLine, RegexOptions.Multiline);

				Session? currentSession = Sessions.LastOrDefault();
				DateTime lastDateTime = currentSession?.EndTime ?? DateTime.MinValue;

				foreach (Match match in matches)
				{
					// All four fields must parse with the current culture, otherwise the line is
					// skipped.
					if (double.TryParse(match.Groups[GRP_Controller].Value, out double tempCtrlr)
					 && double.TryParse(match.Groups[GRP_MOSFET].Value, out double tempMosfet)
					 && double.TryParse(match.Groups[GRP_Motor].Value, out double tempMotor)
					 && DateTime.TryParse(match.Groups[GRP_DateTime].Value, out DateTime time))
					{
						// On the very first reading there is no session yet, so nothing is split.
						if (time - lastDateTime > MAX_Interval && currentSession != null)
						{
							changedSessions.Add(currentSession);
							currentSession = null;
						}

						if (currentSession == null)
						{
							currentSession = new Session()
							{
								StartTime = time
							};
							Dictionary<ParamID, ParamChange> paramChanges = new Dictionary<ParamID, ParamChange>();
							// Stops at the first change not before the session start, so only the
							// ordered prefix of ParamChanges is used; the dictionary keeps the
							// latest change per parameter.
							for (int p = 0; p < ParamChanges.Count && ParamChanges[p].Time < time; p++)
							{
								paramChanges[ParamChanges[p].Param] = ParamChanges[p];
							}
							currentSession.ParamChanges.AddRange(paramChanges.Values);
						}
						var reading = new Reading()
						{
							Time = time,
							TempC_Ctrlr = tempCtrlr,
							TempC_MOSFET = tempMosfet,
							TempC_Motor = tempMotor,
						};
						currentSession.Readings.Add(reading);
						lastDateTime = time;

						this.PeakController = Math.Max(this.PeakController, tempCtrlr);
						this.PeakMosFet = Math.Max(this.PeakMosFet, tempMosfet);
						this.PeakMotor = Math.Max(this.PeakMotor, tempMotor);
					}
				}

				// Reported even when no line matched, in which case it is the previous last
				// session unchanged.
				if (currentSession != null)
				{
					changedSessions.Add(currentSession);
				}

				foreach (var session in changedSessions)
				{
					// Prevents adding the continued last session to Sessions a second time.
					if (!Sessions.Contains(session))
					{
						Sessions.Add(session);
					}
				}
			}

			return changedSessions;
		}

		/// <summary>
		/// Command and JSON parsing run concurrently on the same text, and their results are
		/// merged, sorted and appended to ParamChanges. Every session is then revisited: sessions
		/// with no parameters get the latest value of each parameter before their start, changes
		/// inside their time window are appended, and firmware, product and calibration are
		/// recomputed. It returns the sessions whose ParamChanges grew.
		/// </summary>
		private async Task<List<Session>> ParsePitHouseLog(string fileContents)
		{
			List<Session> changedSessions = new List<Session>();
			if (!string.IsNullOrEmpty(fileContents))
			{
				var tskJson = Task.Run(() => { return ParsePitHouseJson(fileContents); });
				var tskCmds = Task.Run(() => { return ParsePitHouseCmds(fileContents); });

				await Task.WhenAll(tskJson, tskCmds).ContinueWith(t =>
				{
					var paramChanges = tskJson.Result;
					paramChanges.AddRange(tskCmds.Result.ParamChanges);
					// Sorting relies on ParamChange's own ordering and gives the time order the
					// session walk below depends on.
					paramChanges.Sort();
					this.ParamChanges.AddRange(paramChanges);

					calibrations.AddRange(tskCmds.Result.Calibrations);

					Dictionary<ParamID, ParamChange> pastSessionParams = new Dictionary<ParamID, ParamChange>();
					int pc = 0;
					// pc only moves forward, so the walk assumes Sessions are in start-time order.
					foreach (var session in this.Sessions)
					{
						for (; pc < paramChanges.Count && paramChanges[pc].Time < session.StartTime; pc++)
						{
							pastSessionParams[paramChanges[pc].Param] = paramChanges[pc];
						}
						if (session.ParamChanges.Count() == 0)
						{
							session.ParamChanges.AddRange(pastSessionParams.Values);
							if (!changedSessions.Contains(session)) changedSessions.Add(session);
						}

						// A current session's window ends at the present moment rather than at its
						// last reading.
						var changes = paramChanges.Where(p => p.Time >= session.StartTime && p.Time <= (session.IsCurrent ? DateTime.Now : session.EndTime));
						if (changes != null && changes.Count() > 0)
						{
							session.ParamChanges.AddRange(changes);
							if (!changedSessions.Contains(session)) changedSessions.Add(session);
						}

						// With no entry before the session end, the default pair gives "?.?.?.?"
						// and a default FirmwareDate.
						var fw = FirmwareVersions.Where(kv => kv.Key < session.EndTime).LastOrDefault();
						session.Firmware = fw.Value ?? "?.?.?.?";
						session.FirmwareDate = fw.Key;
						session.ProductName = ProductNames.Where(kv => kv.Key < session.EndTime).LastOrDefault().Value;

						// Picks the last calibration strictly after the firmware date and before
						// the session end, or null when there is none.
						session.CalibrationDate = calibrations.Where(d => d < session.EndTime && d > session.FirmwareDate).DefaultIfEmpty(null).Last();
					}

				});
			}

			return changedSessions;
		}

		/// <summary>
		/// Command 41 yields a parameter change whose value comes from the two hex bytes, so "01
		/// F4" becomes 0x01F4 = 500. Command 42 with parameter 0x16 records a calibration time. Any
		/// exception inside a match skips only that match.
		/// </summary>
		private (List<ParamChange> ParamChanges, List<DateTime?> Calibrations) ParsePitHouseCmds(string fileContents)
		{
			MatchCollection matches = Regex.Matches(fileContents, REGX_PitHouseCmds, RegexOptions.Multiline);
			List<ParamChange> paramChanges = new List<ParamChange>();
			List<DateTime?> calibrations = new List<DateTime?>();

			foreach (Match match in matches)
			{
				try
				{
					if (DateTime.TryParse(match.Groups[GRP_DateTime].Value, out DateTime time)
						&& match.Groups[GRP_CmdID].Success)
					{
						int paramCode = 0;
						switch (match.Groups[GRP_CmdID].Value)
						{
							case CMD_SetParam:
								// The parameter text is hex, so "1A" gives code 26.
								if (int.TryParse(match.Groups[GRP_Param].Value, System.Globalization.NumberStyles.HexNumber, null, out paramCode))
								{
									ParamID paramID = (ParamID)paramCode;
									var paramChange = new ParamChange
									{
										Time = time,
										Param = paramID,
										Value = int.Parse(match.Groups[GRP_Value].Value.Replace(" ", ""),
										System.Globalization.NumberStyles.HexNumber),
									};
									paramChanges.Add(paramChange);
								}
								break;

							case CMD_Calibrate:
								if (int.TryParse(match.Groups[GRP_Param].Value, System.Globalization.NumberStyles.HexNumber, null, out paramCode)
									&& paramCode == PARAM_FullCalibration)
								{
									calibrations.Add(time);
								}
								break;
						}
					}
				}
				catch (Exception)
				{
				}
			}

			return (paramChanges, calibrations);
		}

		/// <summary>
		/// Starts from the last known firmware and product name, so a later read records only real
		/// changes. A parameter change is emitted only when a field differs from the previous
		/// snapshot; the first accepted snapshot in each call emits every non-null field because
		/// prevParams is null. Several fields are multiplied by 10, which ParamValue and
		/// ParamPercent divide back out: a strength of 80 is stored as 800 and shown as "80%".
		/// </summary>
		private List<ParamChange> ParsePitHouseJson(string fileContents)
		{
			MatchCollection matches = Regex.Matches(fileContents, REGX_PitHouseJson, RegexOptions.Multiline);
			List<ParamChange> paramChanges = new List<ParamChange>();

			string firmwareVersion = this.FirmwareVersions.LastOrDefault().Value ?? string.Empty;
			string productName = this.ProductNames.LastOrDefault().Value ?? string.Empty;
			Parameters? prevParams = null;

			foreach (Match match in matches)
			{
				if (DateTime.TryParse(match.Groups[GRP_DateTime].Value, out DateTime dtValue))
				{
					try
					{
						Json json = JsonSerializer.Deserialize<Json>(match.Groups[GRP_Json].Value);
						if (productName != json.controllerInfo.productName)
						{
							productName = json.controllerInfo.productName;
							// Dictionary.Add throws if this timestamp is already a key; the catch
							// below then skips the rest of this match.
							this.ProductNames.Add(dtValue, productName);
						}

						if (firmwareVersion != json.controllerInfo.appFirmwareVersion)
						{
							firmwareVersion = json.controllerInfo.appFirmwareVersion;
							this.FirmwareVersions.Add(dtValue, firmwareVersion);
						}

						// Snapshots without a positive steering angle are ignored and do not
						// become prevParams.
						if (json.parameters.maximumGameSteeringAngle > 0)
						{
							if (json.parameters?.equalizerGain1 != prevParams?.equalizerGain1)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.EQ10Hz, json.parameters.equalizerGain1));
							}
							if (json.parameters?.equalizerGain2 != prevParams?.equalizerGain2)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.EQ15Hz, json.parameters.equalizerGain2));
							}
							if (json.parameters?.equalizerGain3 != prevParams?.equalizerGain3)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.EQ25Hz, json.parameters.equalizerGain3));
							}
							if (json.parameters?.equalizerGain4 != prevParams?.equalizerGain4)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.EQ40Hz, json.parameters.equalizerGain4));
							}
							if (json.parameters?.equalizerGain5 != prevParams?.equalizerGain5)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.EQ50Hz, json.parameters.equalizerGain5));
							}
							if (json.parameters?.equalizerGain6 != prevParams?.equalizerGain6)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.EQ100Hz, json.parameters.equalizerGain6));
							}
							if (json.parameters?.gameForceFeedbackStrength != prevParams?.gameForceFeedbackStrength)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.GameFFIntensity, json.parameters.gameForceFeedbackStrength * 10));
							}
							if (json.parameters?.initialSpeedDependentDamping != prevParams?.initialSpeedDependentDamping)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.SpeedDampingStart, json.parameters.initialSpeedDependentDamping));
							}
							if (json.parameters?.speedDependentDamping != prevParams?.speedDependentDamping)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.SpeedDamping, json.parameters.speedDependentDamping));
							}
							if (json.parameters?.steeringWheelInertiaRatio != prevParams?.steeringWheelInertiaRatio)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.SteeringInertia, json.parameters.steeringWheelInertiaRatio));
							}
							if (json.parameters?.maximumSteeringSpeed != prevParams?.maximumSteeringSpeed)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.MaxWheelSpeed, json.parameters.maximumSteeringSpeed * 10));
							}
							if (json.parameters?.maximumTorque != prevParams?.maximumTorque)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.MaxTorque, json.parameters.maximumTorque));
							}
							if (json.parameters?.mechanicalDamper != prevParams?.mechanicalDamper)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.WheelDamper, json.parameters.mechanicalDamper * 10));
							}
							if (json.parameters?.naturalInertia != prevParams?.naturalInertia)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.NaturalInertia, json.parameters.naturalInertia * 10));
							}
							if (json.parameters?.mechanicalFriction != prevParams?.mechanicalFriction)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.WheelFriction, json.parameters.mechanicalFriction * 10));
							}
							if (json.parameters?.temperatureControlStrategy != prevParams?.temperatureControlStrategy)
							{
								paramChanges.Add(new ParamChange(dtValue, ParamID.TempStrategy, json.parameters.temperatureControlStrategy));
							}
							if (json.parameters?.safeDrivingEnabled != prevParams?.safeDrivingEnabled)
							{
								// A null flag is recorded as 0.
								paramChanges.Add(new ParamChange(dtValue, ParamID.HandsOffProtect, (json.parameters!.safeDrivingEnabled ?? false) ? 1 : 0));
							}

							prevParams = json.parameters;
						}
					}
					catch (Exception)
					{
					}
				}
			}

			return paramChanges;
		}

		/// <summary>
		/// Unknown codes are shown in hex, so code 0x1F becomes "-unknown(1F)".
		/// </summary>
		internal static string ParamName(ParamID param)
		{
			return param switch
			{
				ParamID.GameFFIntensity => "Game Force Feedback Intensity",
				ParamID.NaturalInertia => "Natural Inertia",
				ParamID.WheelDamper => "Wheel Damper",
				ParamID.WheelFriction => "Wheel Friction",
				ParamID.MaxWheelSpeed => "Maximum Wheel Speed",
				ParamID.RoadSensitivity => "Road Sensitivity",
				ParamID.HandsOffProtect => "Hands-Off Protection",
				ParamID.MaxTorque => "Maximum Output Torque Limit",
				ParamID.SteeringInertia => "Steering Wheel Inertia",
				ParamID.SpeedDamping => "Speed-dependent Damping",
				ParamID.SpeedDampingStart => "Start of Speed Damping",
				ParamID.TempStrategy => "Temperature Control Strategy",
				ParamID.EQ10Hz => "10Hz",
				ParamID.EQ15Hz => "15Hz",
				ParamID.EQ25Hz => "25Hz",
				ParamID.EQ40Hz => "40Hz",
				ParamID.EQ50Hz => "50Hz",
				ParamID.EQ100Hz => "100Hz",
				_ => $"-unknown({(int)param:X2})",
			};
		}

		/// <summary>
		/// Integer division truncates: 805 for GameFFIntensity shows "80%", and RoadSensitivity 30
		/// shows (30-10)/4 = "5".
		/// </summary>
		internal static string ParamValue(ParamID param, int paramValue)
		{
			return param switch
			{
				ParamID.GameFFIntensity => $"{paramValue / 10:0}%",
				ParamID.NaturalInertia => $"{paramValue / 10:0}%",
				ParamID.WheelDamper => $"{paramValue / 10:0}%",
				ParamID.WheelFriction => $"{paramValue / 10:0}%",
				ParamID.MaxWheelSpeed => $"{paramValue / 10:0}%",
				ParamID.RoadSensitivity => $"{(paramValue - 10) / 4:0}",
				ParamID.HandsOffProtect => paramValue switch { 0 => "Off", 1 => "On", _ => "unknown", },
				ParamID.MaxTorque => $"{paramValue:0}%",
				ParamID.SteeringInertia => $"{paramValue:0}",
				ParamID.SpeedDamping => $"{paramValue:0}%",
				ParamID.SpeedDampingStart => $"{paramValue:0}km/h",
				ParamID.TempStrategy => paramValue switch { 0 => "Conservative", 1 => "Radical", _ => "unknown", },
				_ => $"{paramValue}",
			};
		}

		/// <summary>
		/// Maps raw values onto a 0 to 100 scale: MaxTorque 50 gives 0 and 100 gives 100,
		/// MaxWheelSpeed 2000 gives (2000-100)/19 = 100, and NaturalInertia 5000 gives
		/// (5000-1000)/40 = 100. Only the default case clamps to 0 to 100.
		/// </summary>
		internal static int ParamPercent(ParamID param, int paramValue)
		{
			return param switch
			{
				ParamID.GameFFIntensity => paramValue / 10,
				ParamID.NaturalInertia => (paramValue - 1000) / 40,
				ParamID.WheelDamper => paramValue / 10,
				ParamID.WheelFriction => paramValue / 10,
				ParamID.MaxWheelSpeed => (paramValue - 100) / 19,
				ParamID.RoadSensitivity => (paramValue - 10) * 10 / 4,
				ParamID.MaxTorque => (paramValue - 50) * 2,
				ParamID.SteeringInertia => (paramValue - 100) / 39,
				ParamID.SpeedDampingStart => paramValue / 4,
				ParamID.EQ10Hz => paramValue / 5,
				ParamID.EQ15Hz => paramValue / 5,
				ParamID.EQ25Hz => paramValue / 5,
				ParamID.EQ40Hz => paramValue / 5,
				ParamID.EQ50Hz => paramValue / 5,
				ParamID.EQ100Hz => paramValue / 5,
				_ => Math.Min(Math.Max(0, paramValue), 100),
			};
		}
	}
}
