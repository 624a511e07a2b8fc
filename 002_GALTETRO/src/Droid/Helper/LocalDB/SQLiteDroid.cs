/*
 * Opens the app's SQLite database and starts background sync in two ways: a repeating alarm that
 * broadcasts to SyncService, or a direct start of DataSyncService. StartService keeps its
 * PendingIntent in a field. StopService rebuilds a matching one from the same class and request
 * code 0 and cancels it. Every scheduling method catches all exceptions, so callers get no signal
 * when one fails.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;

[assembly: Xamarin.Forms.Dependency(typeof(GALTETRO.Droid.Helper.LocalDB.SQLiteDroid))]
namespace GALTETRO.Droid.Helper.LocalDB
{
    public class SQLiteDroid : ISQLite, ISync
    {
        private PendingIntent pendingIntent;

        public SQLite.SQLiteConnection GetConnection()
        {
            // The database file lives in the app's private Personal folder. Each call opens a new
            // connection, which the caller owns. The true argument makes SQLite-net store DateTime
            // values as ticks, so it must stay the same for an existing database.
            var sqliteFilename = "GALTETRO.db3";
            string path = System.IO.Path.Combine(System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.Personal)
                , sqliteFilename);
            // Create the connection
            return new SQLite.SQLiteConnection(path, true);
        }

        public void StartService(TimeSpan timeSpan)
        {
            try
            {

                var context = Xamarin.Forms.Forms.Context as Activity;
                var alarmIntent = new Intent(context, typeof(SyncService));
                // Request code 0 and the SyncService target let StopService rebuild a matching
                // PendingIntent later.
                pendingIntent = PendingIntent.GetBroadcast(context, 0, alarmIntent, 0);
                var alarmManager = (AlarmManager)context.GetSystemService(Android.Content.Context.AlarmService);
                // A 15-minute TimeSpan gives 900000. An interval longer than about 24.8 days is
                // too large for Convert.ToInt32, which throws OverflowException, and then no alarm
                // is set.
                var interval = Convert.ToInt32(timeSpan.TotalMilliseconds);
                // The first alarm fires at once on the elapsed-time clock and can wake the device.
                // It then repeats at each interval, though the system may batch repeating alarms.
                alarmManager.SetRepeating(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime(), interval, pendingIntent);
            }
            catch (Exception ex)
            {

            }
        }

        public void StopService()
        {
            try
            {
                var intent = new Intent(Xamarin.Forms.Forms.Context as Activity, typeof(SyncService));
                var pendingIntent = PendingIntent.GetBroadcast(Xamarin.Forms.Forms.Context, 0, intent, PendingIntentFlags.UpdateCurrent);
                pendingIntent.Cancel();
            }
            catch (Exception ex)
            {

            }
        }

        public void StartSyncService()
        {
            try
            {
                var context = Xamarin.Forms.Forms.Context as Activity;
                var alarmIntent = new Intent(context, typeof(DataSyncService));

                // Starts DataSyncService once, right away, not on a schedule.
                context.StartService(alarmIntent);
            }
            catch (Exception ex)
            {

            }
        }

        public void StopSyncService()
        {
            try
            {
                var intent = new Intent(Xamarin.Forms.Forms.Context as Activity, typeof(DataSyncService));
                Xamarin.Forms.Forms.Context.StopService(intent);
                var pendingIntent = PendingIntent.GetBroadcast(Xamarin.Forms.Forms.Context, 0, intent, PendingIntentFlags.UpdateCurrent);
                pendingIntent.Cancel();
            }
            catch (Exception ex)
            {

            }
        }
    }
}
