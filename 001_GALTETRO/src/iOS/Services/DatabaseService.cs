/*
 * iOS implementation of IDatabaseService, registered for DependencyService. It opens the SQLite
 * file named by the DatabaseName resource in the user's Library directory and makes sure all
 * mapped tables exist before returning the connection.
 */
using GALTETRO.iOS.Services;
using Foundation;
using SQLite;
using Xamarin.Forms;

[assembly: Dependency(typeof(DatabaseService))]
namespace GALTETRO.iOS.Services
{
    public class DatabaseService : IDatabaseService
    {
        /// <summary>
        /// Every call returns a new connection that the caller must dispose.
        /// </summary>
        public SQLiteConnection GetConnection()
        {
            var sqliteFilename = GALTETRO.Resx.AppResources.DatabaseName;
            // Takes the first path that NSSearchPath returns for the Library directory in the user
            // domain. Despite the variable name, this is Library, not Documents.
            var documentsPath = NSSearchPath.GetDirectories(NSSearchPathDirectory.LibraryDirectory, NSSearchPathDomain.User)[0];
            
            var path = System.IO.Path.Combine(documentsPath, sqliteFilename);
            var connection = new SQLiteConnection(path);
            // CreateTable does nothing to a table that already exists beyond adding newly mapped
            // columns, so stored rows survive. The table set matches the Android and Windows
            // services.
            connection.CreateTable<AssesmentViewModel>();
            connection.CreateTable<VersionDetails>();

            connection.CreateTable<AttendeeObj>();
            connection.CreateTable<MarketObj>();
            connection.CreateTable<EnhancementObj>();
            connection.CreateTable<RecordsObj>();
            connection.CreateTable<FingerPrintEnableObj>();
            connection.CreateTable<FaceIdEnableObj>();
            connection.CreateTable<PageName_Detail>();
            connection.CreateTable<FeatureRoleObj>();
            connection.CreateTable<MasterFeature_Detail>();
            connection.CreateTable<Notification_Detail>();
            connection.CreateTable<FeatureLanguageRole_detail>();
            connection.CreateTable<Team_Detail>();
            connection.CreateTable<FlatLookUp>();
            connection.CreateTable<LocationLookUp>();
            connection.CreateTable<StyleLookUp>();
            connection.CreateTable<BuildLookUp>();
            connection.CreateTable<WorkingStageLookUp>();
            connection.CreateTable<GeneralEnhancementRecord>();
            connection.CreateTable<AttendeeTraining>();
            connection.CreateTable<AttendeeToolkit>();
            connection.CreateTable<AttendeeProfile>();
            connection.CreateTable<AttendeeBusinessStrategySummary>();
            connection.CreateTable<AttendeeMyPO>();
            connection.CreateTable<EvalAttendeeBusinessStrategySummary>();
            connection.CreateTable<EvalAttendeeMyPO>();
            connection.CreateTable<ApplicableToolkitVersion>();
            return connection;
        }
    }
}
