/*
 * Finds a file in a cloud file share from a backslash-separated path and returns a reference to it
 * only when it exists. The class keeps just a connection string, which the default constructor
 * builds from an account name and key or which is passed in whole. DownloadAsync parses that
 * string on every call to reach the share. It then walks at most three directory levels and
 * returns null instead of a reference when the path is too short or nothing is found.
 */
using System;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.File;

namespace GALTETRO.Global
{
    public class AzureDownloader
    {
        /// <summary>
        /// Only connectionString is read by DownloadAsync. The two account fields serve the default
        /// constructor alone.
        /// </summary>
        string accountName = "";
        string accountKey = "";
        string connectionString = "";

        public AzureDownloader()
        {
            accountName = "examplestorageaccount";
            accountKey = "<AZURE_STORAGE_ACCOUNT_KEY>";
            // Assembles a standard storage connection string that uses https, from the account
            // name and key above.
            connectionString = string.Concat("DefaultEndpointsProtocol=https;AccountName=", accountName, ";AccountKey=", accountKey, ";EndpointSuffix=core.windows.net");
        }

        /// <summary>
        /// Uses the given connection string as is. The account name and key fields stay empty.
        /// </summary>
        public AzureDownloader(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// azureFolder names the share. Example: Docs\Guide.pdf splits into two segments, so
        /// Guide.pdf is looked up under directory Docs. Docs alone is one segment and yields null.
        /// With four or more segments the fourth names the file and any later ones are ignored.
        /// Only a reference is returned; no content is read here.
        /// </summary>
        public async Task<CloudFile> DownloadAsync(string filePath, string azureFolder)
        {
            try
            {
                CloudStorageAccount storageAccount = CloudStorageAccount.Parse(connectionString);
                CloudFileClient cloudFileClient = storageAccount.CreateCloudFileClient();
                CloudFileShare fileShare = cloudFileClient.GetShareReference(azureFolder);
                // A missing share is created here, so even a plain lookup can leave a new empty
                // share behind.
                await fileShare.CreateIfNotExistsAsync();
                var filefolder = filePath.Split('\\');
                await fileShare.CreateIfNotExistsAsync();
                if (await fileShare.ExistsAsync())
                {
                    if (filefolder.Length >= 2)
                    {
                        CloudFileDirectory rootDirectory = fileShare.GetRootDirectoryReference();
                        if (await rootDirectory.ExistsAsync())
                        {
                            CloudFileDirectory customDirectory1 = rootDirectory.GetDirectoryReference(filefolder[0]);
                            // Each directory on the path is likewise created if absent, so a
                            // lookup that finds no file can still leave new empty directories.
                            await customDirectory1.CreateIfNotExistsAsync();
                            CloudFile file = null;
                            if (await customDirectory1.ExistsAsync())
                            {
                                if (filefolder.Length == 2)
                                {
                                    file = customDirectory1.GetFileReference(filefolder[1]);
                                }
                                if (filefolder.Length >= 3)
                                {
                                    CloudFileDirectory customDirectory2 = customDirectory1.GetDirectoryReference(filefolder[1]);
                                    await customDirectory2.CreateIfNotExistsAsync();
                                    if (await customDirectory2.ExistsAsync())
                                    {
                                        if (filefolder.Length == 3)
                                        {
                                            file = customDirectory2.GetFileReference(filefolder[2]);
                                        }
                                        if (filefolder.Length >= 4)
                                        {
                                            CloudFileDirectory customDirectory3 = customDirectory2.GetDirectoryReference(filefolder[2]);
                                            await customDirectory3.CreateIfNotExistsAsync();
                                            if (await customDirectory3.ExistsAsync())
                                            {
                                                file = customDirectory3.GetFileReference(filefolder[3]);
                                            }
                                        }
                                    }
                                }
                            }
                            // file stays null when no branch set it. A reference whose file does
                            // not exist on the server also falls through to the null return.
                            if (file != null)
                            {
                                if (await file.ExistsAsync())
                                {
                                    return file;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                throw e;
            }
            // Reached for single-segment paths and for missing files. Storage errors do not arrive
            // here; they propagate to the caller from the catch above.
            return null;
        }
    }
}
