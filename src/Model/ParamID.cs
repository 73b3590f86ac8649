namespace MozaTemps.Model
{
	/// <summary>
	/// The settings, by the one-byte code that a cmdID 41 payload starts with.
	/// </summary>
	public enum ParamID
	{
		GameFFIntensity = 0x01,
		NaturalInertia = 0x02,
		WheelDamper = 0x03,
		WheelFriction = 0x04,
		MaxWheelSpeed = 0x05,
		RoadSensitivity = 0x06,
		HandsOffProtect = 0x07,
		MaxTorque = 0x08,
		SteeringInertia = 0x09,
		SpeedDamping = 0x0A,
		SpeedDampingStart = 0x0B,
		TempStrategy = 0x0C,
		EQ10Hz = 0x0D,
		EQ15Hz = 0x0E,
		EQ25Hz = 0x0F,
		EQ40Hz = 0x10,
		EQ50Hz = 0x11,
		EQ100Hz = 0x12,
	}
}
