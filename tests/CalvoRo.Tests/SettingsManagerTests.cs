/*
 * Round-trips a SyncSettings through SettingsManager's JSON file in the exe directory. A missing
 * file loads as null, and a save followed by a load gives back the fields that were set.
 */
using CalvoRo.Helpers;
using CalvoRo.Models;
using CalvoRo.Services;
using Xunit;

namespace CalvoRo.Tests
{
    public class SettingsManagerTests
    {
        [Fact]
        public void GivesNullForAMissingFileAndBackWhatItSaved()
        {
            const string fileName = "SettingsManagerTests.json";
            // Removes a file left by an earlier run so that the null case holds. File.Delete does
            // not throw when the file is absent.
            File.Delete(DirectoryHelper.GetExeDirSubPath(fileName));
            var manager = new SettingsManager<SyncSettings>(fileName);

            Assert.Null(manager.LoadSettings());

            var lastSync = new DateTime(2026, 12, 1, 8, 30, 0);
            manager.SaveSettings(new SyncSettings { ApiRoute = "V2/MarkSold/UpdateItemSerials", LastSync = lastSync, BatchSize = 2 });
            var loaded = manager.LoadSettings();

            Assert.Equal("V2/MarkSold/UpdateItemSerials", loaded.ApiRoute);
            Assert.Equal(lastSync, loaded.LastSync);
            Assert.Equal(2, loaded.BatchSize);
            // SyncInterval was never set, yet it loads as 30.
            Assert.Equal(30, loaded.SyncInterval);
        }
    }
}
