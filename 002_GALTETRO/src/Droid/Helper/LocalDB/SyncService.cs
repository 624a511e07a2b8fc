/*
 * Receiver of the repeating alarm that SQLiteDroid.StartService sets: each time the alarm fires it
 * starts DataSyncService, which does the background sync.
 */
using Android.App;
using Android.Content;

namespace GALTETRO.Droid.Helper.LocalDB
{
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class SyncService : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                context.StartService(new Intent(context, typeof(DataSyncService)));
            }
            catch (System.Exception)
            {
            }
        }
    }
}
