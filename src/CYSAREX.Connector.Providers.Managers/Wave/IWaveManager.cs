/*
 * Contract for a collection of WaveEntity items: add one, remove one, clear them all, or read them
 * as a list.
 */
using System.Collections.Generic;
using CYSAREX.Connector.Providers.Wave;

namespace CYSAREX.Connector.Providers.Managers.Wave
{
    public interface IWaveManager
    {
        void AddWave(WaveEntity wave);
        void RemoveWave(WaveEntity wave);
        void ClearWaves();
        List<WaveEntity> GetWaves();
    }
}
