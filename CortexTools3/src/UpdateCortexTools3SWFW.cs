/*
 * Describes update packages as lists of firmware and software assets, chooses which asset to use,
 * and downloads a file to disk. Each asset parses its version string once into a System.Version
 * through VersionExtensionMethod, so assets can be ordered numerically. Firmware selection filters
 * by URL extension according to the device model and its current firmware version, then takes the
 * highest version. Software selection takes the first listed entry. DownloadUpdatesFromServer
 * streams URL into LocalFilePath and reports any failure as false after logging it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using CortexTools3.Settings;
using CortexTools3.AnalyticsHelper;


namespace CortexTools3
{
    public class UpdateCortexTools3SWFW
    {
        private FirmwareAssetList _fwAssetListing = new FirmwareAssetList();
        private SoftwareAssetList _swAssetListing = new SoftwareAssetList();
        public string VersionNumber = string.Empty;
        /// <summary>
        /// Callers set URL and LocalFilePath before calling DownloadUpdatesFromServer.
        /// </summary>
        public string URL = string.Empty;
        public string LocalFilePath = string.Empty;

        public class FirmwareAsset
        {

            private Version _version = null; // do not serialize
            public string name { get; set; }
            public string version { get; set; }
            /// <summary>
            /// Parsed on first read and cached; a missing or malformed version string makes the
            /// getter throw, while "3.1" gives 3.1 and a bare "3" gives 3.0.
            /// </summary>
            public System.Version VersionNumber
            {
                get
                {
                    if (_version == null)
                    {
                        _version = (new Version()).VersionExtensionMethod(version);
                    }
                    return _version;
                }
            }
            public string url { get; set; }
            public string size { get; set; }
        }

        public class FirmwareAssetList
        {
            public IList<FirmwareAsset> results { get; set; }

        }
        public class SoftwareAsset
        {
            public string name { get; set; }
            public string version { get; set; }
            public string url { get; set; }
            private Version _version = null; // do not serialize
            public System.Version VersionNumber
            {
                get
                {
                    if (_version == null)
                    {
                        _version = (new Version()).VersionExtensionMethod(version);
                    }
                    return _version;


                }
            }

        }

        public class SoftwareAssetList
        {
            public IList<SoftwareAsset> results { get; set; }

        }

#pragma warning disable IDE0060 // Remove unused parameter
        /// <summary>
        /// If the model name contains either recognised model string, a current version below that
        /// model's threshold limits the choice to URLs containing ".bin", and a version at or above
        /// it limits it to ".crvfw"; any other model considers all assets.
        /// </summary>
        private static FirmwareAsset GetLatestVersionFirmwareAsset(UpdateCortexTools3SWFW.FirmwareAssetList firmwareAssetListing, string modelName, Version curVersion)
#pragma warning restore IDE0060 // Remove unused parameter
            {


            FirmwareAsset latestVerFirmwareAsset;

            if (modelName.Contains("CR950"))
            {
                var temp = (new Version()).VersionExtensionMethod("2.0.8");
                if (curVersion.CompareTo(temp) < 0)
                {
                    // Ascending order followed by LastOrDefault gives the highest version, or null
                    // when nothing matches; comparing Version objects ranks 1.10 above 1.9, which
                    // a string sort would not.
                    latestVerFirmwareAsset = firmwareAssetListing.results.Where(x => x.url.Contains(".bin")).OrderBy(x => x.VersionNumber).ToList().LastOrDefault();


                }
                else
                {
                    latestVerFirmwareAsset = firmwareAssetListing.results.Where(x => x.url.Contains(".crvfw")).OrderBy(x => x.VersionNumber).ToList().LastOrDefault();
                }


            }
            else if (modelName.Contains("CR8200"))
            {
                var temp = (new Version()).VersionExtensionMethod("1.12.2");
                if (curVersion.CompareTo(temp) < 0)
                {
                    latestVerFirmwareAsset = firmwareAssetListing.results.Where(x => x.url.Contains(".bin")).OrderBy(x => x.VersionNumber).ToList().LastOrDefault();


                }
                else
                {
                    latestVerFirmwareAsset = firmwareAssetListing.results.Where(x => x.url.Contains(".crvfw")).OrderBy(x => x.VersionNumber).ToList().LastOrDefault();
                }

            }
            else
            {
                latestVerFirmwareAsset = firmwareAssetListing.results.OrderBy(x => x.VersionNumber).ToList().LastOrDefault();
            }


            return latestVerFirmwareAsset;
        }

#pragma warning disable IDE0060 // Remove unused parameter
        /// <summary>
        /// Returns the first entry in list order, not the highest version, or null for an empty
        /// list; a null results list makes ToList throw ArgumentNullException.
        /// </summary>
        private static SoftwareAsset GetLatestVersionSoftwareAssest(UpdateCortexTools3SWFW.SoftwareAssetList softwareAssetList)
#pragma warning restore IDE0060 // Remove unused parameter
        {
            return softwareAssetList.results.ToList().FirstOrDefault();

        }

        public async Task<bool> DownloadUpdatesFromServer()
        {
            try
            {
                if (string.IsNullOrEmpty(URL) || !Uri.IsWellFormedUriString(URL, UriKind.RelativeOrAbsolute))
                {
                    return false;
                }

                // ResponseHeadersRead lets the call return once the headers arrive, so the body is
                // streamed to disk instead of being buffered in memory.
                using (var client = new HttpClient())
                using (var fileDlResponse = await client.GetAsync(URL, HttpCompletionOption.ResponseHeadersRead))
                {
                    if (!fileDlResponse.IsSuccessStatusCode)
                    {
                        // Throwing here sends a non-success status through the same logging,
                        // message and false result as every other failure.
                        throw new Exception(string.Format("Update file {0} : {1}  Response = {2}", Path.GetFileName(URL), fileDlResponse.StatusCode, fileDlResponse));
                    }
                    using (var streamToReadFrom = await fileDlResponse.Content.ReadAsStreamAsync())
                    {
                        // FileMode.Create overwrites an existing file or creates a new one.
                        using (var streamToWriteTo = File.Open(LocalFilePath, FileMode.Create))
                        {
                            await streamToReadFrom.CopyToAsync(streamToWriteTo);
                            return true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure, from the network or from the file, is tracked, shown to the user
                // and reported as false.
                AnalyticsHelper.AnalyticsHelper.TrackCrash(ex);
                MessageBox.Show(ex.Message + " DownloadUpdatesFromServer");
                return false;
            }
        }

    }

}
