/*
 * Holds a race id and name.
 */
using Newtonsoft.Json;

namespace CYSAREX.Connector.Providers.RacetecRace
{
    public class RacetecRaceEntity
    {
        public string RaceId { get; set; }
        public string RaceName { get; set; }

        /// <summary>
        /// Deep copies by a JSON round trip, so only the public serializable properties carry over.
        /// </summary>
        public RacetecRaceEntity Copy()
        {
            var jsonSerialized = JsonConvert.SerializeObject(this);
            return JsonConvert.DeserializeObject<RacetecRaceEntity>(jsonSerialized);

        }
    }
}
