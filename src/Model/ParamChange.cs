using System;

namespace MozaTemps.Model
{
	/// <summary>
	/// A setting given a value at a time; changes sort by time.
	/// </summary>
	public class ParamChange : IComparable<ParamChange>
	{
		public DateTime Time { get; set; }
		public ParamID Param { get; set; }
		public int Value { get; set; }

		public ParamChange()
		{
		}

		public ParamChange(DateTime time, ParamID param, int value)
		{
			Time = time;
			Param = param;
			Value = value;
		}

		public int CompareTo(ParamChange? other)
		{
			return other == null ? 1 : Time.CompareTo(other.Time);
		}
	}
}
