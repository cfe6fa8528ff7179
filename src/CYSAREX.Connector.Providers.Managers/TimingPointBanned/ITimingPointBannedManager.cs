/*
 * Contract for timing points removed from the cloud: mark an entity, test by name and race code,
 * undo by name, or reset all marks.
 */
using CYSAREX.Connector.Providers.TimingPoint;

namespace CYSAREX.Connector.Providers.Managers.TimingPointBanned
{
    public interface ITimingPointBannedManager
    {
        bool IsRemoveCloud(string timingPointName, string raceCode);
        void RemoveCloudTimingPoint(TimingPointEntity timingPointEntity);
        void ResetRemoveCloud();
        void UndoRemoveCloud(string timingPointName);
    }
}
