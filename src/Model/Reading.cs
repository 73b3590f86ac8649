using System;

namespace MozaTemps.Model
{
	/// <summary>
	/// One line of the temperature log, in °C.
	/// </summary>
	public class Reading
	{
		public DateTime Time { get; set; }
		public double TempC_Ctrlr { get; set; }
		public double TempC_MOSFET { get; set; }
		public double TempC_Motor { get; set; }
	}
}
