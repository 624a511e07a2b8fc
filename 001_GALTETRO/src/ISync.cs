/*
 * Declares a start and stop pair for a service started with a TimeSpan, and another pair for a
 * sync service.
 */
using System;

namespace GALTETRO
{
    public interface ISync
    {
        void StartService(TimeSpan timespan);
        void StopService();
        void StartSyncService();
        void StopSyncService();        
    }
}
