/*
 * Plain classes that System.Text.Json fills from a device-info snapshot in the app log. Json holds
 * the controller's product name and firmware and, when present, the Parameters block of raw
 * setting values.
 */
namespace MozaTemps.Model
{
	/// <summary>
	/// A JSON snapshot in the app log. The property names are those of the JSON keys, which
	/// System.Text.Json matches case-sensitively.
	/// </summary>
	public class Json
	{
		/// <summary>
		/// Starts as an empty ControllerInfo, so a snapshot without this key still yields empty,
		/// non-null name and firmware strings.
		/// </summary>
		public ControllerInfo controllerInfo { get; set; } = new ControllerInfo();
		public Parameters? parameters { get; set; }
	}

	public class ControllerInfo
	{
		public string productName { get; set; } = string.Empty;
		public string appFirmwareVersion { get; set; } = string.Empty;
	}

	public class Parameters
	{
		public int equalizerGain1 { get; set; }
		public int equalizerGain2 { get; set; }
		public int equalizerGain3 { get; set; }
		public int equalizerGain4 { get; set; }
		public int equalizerGain5 { get; set; }
		public int equalizerGain6 { get; set; }
		public int gameForceFeedbackStrength { get; set; }
		public int initialSpeedDependentDamping { get; set; }
		public int speedDependentDamping { get; set; }
		public int steeringWheelInertiaRatio { get; set; }
		public int maximumSteeringSpeed { get; set; }
		public int maximumTorque { get; set; }
		public int mechanicalDamper { get; set; }
		public int naturalInertia { get; set; }
		public int mechanicalFriction { get; set; }
		public int temperatureControlStrategy { get; set; }
		public int maximumGameSteeringAngle { get; set; }
		/// <summary>
		/// Nullable, so a snapshot that omits this key reads as null rather than as false.
		/// </summary>
		public bool? safeDrivingEnabled { get; set; }
	}
}
