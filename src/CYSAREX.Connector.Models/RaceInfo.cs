/*
 * Holds IdRace, name, date and NumAtletas for one race. The constructor takes a non-nullable date
 * and count, so neither nullable property is null on instances it builds.
 */
using System;

namespace CYSAREX.Connector.Models
{
    public class RaceInfo
    {
        public string IdRace { get; }
        public string Name { get; }
        public DateTime? Date { get; }
        public int? NumAtletas { get; }

        public RaceInfo(string idRace, string name, DateTime date, int numAtletas)
        {
            IdRace = idRace;
            Name = name;
            Date = date;
            NumAtletas = numAtletas;
        }
    }
}
