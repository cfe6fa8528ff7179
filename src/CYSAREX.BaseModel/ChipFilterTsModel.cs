/*
 * Chip filter entry for a race, holding an on/off flag plus enterprise, name and race identifiers.
 */
namespace CYSAREX.BaseModel
{
    public class ChipFilterTsModel : BaseTsModel<ChipFilterTsModel>
    {
        public bool Enabled { get; set; }

        public string Enterprise { get; set; }

        public string Name { get; set; }

        public string Race { get; set; }

        public string RaceName { get; set; }
    }
}
