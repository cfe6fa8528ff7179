/*
 * Carries one chip read in the shape serialized for the endpoint, combining tag-read fields with
 * the source device's name and type.
 */
using System;
using CYSAREX.Connector.Models;

namespace CYSAREX.Connector.Wrappers.Copernico
{
	public class CopernicoTagReadItem
	{
		public string Chip { get; set; }
		public DateTime Moment { get; set; }
		public DateTime UtcMoment { get; set; }
		public string TimingPoint { get; set; }
		public int Type { get; set; }
		public int Antenna { get; set; }
		public string Source { get; set; }
		public DeviceInfoTsModel.DeviceType SourceType { get; set; }
	}
}
