extern alias update;
using nordeTia.DynamikLight;
using nordeTia.DynamikLight.Models.Result.Update;
using System;
using System.IO;
using Xunit;
using Release = update::UpdateService.Release;
using UpdateServer = update::UpdateService.UpdateServer;

namespace DynamikLight.Tests
{
    /// <summary>
    /// Settings' "check for updates" (Update.ManualUpdate) against the update server stand-in. One
    /// collection, so no other update test runs while the server variable points elsewhere.
    /// </summary>
    [Collection("Update server")]
    public class UpdateTests
    {
        private static Release NewerRelease() => new Release { AppId = ConstConfig.UpdateSetting._APPID_, Version = "1.0.6.0", CanUpdate = true, AppWebSite = "https://vendor.example/" };

        private static string ManualUpdateMessage(Release release)
        {
            using (var server = new UpdateServer(release))
            {
                var before = Environment.GetEnvironmentVariable("DYNAMIKLIGHT_UPDATE_SERVER");
                // The environment variable is process-wide, which is why the collection exists;
                // finally restores the old value even when the assertion fails.
                Environment.SetEnvironmentVariable("DYNAMIKLIGHT_UPDATE_SERVER", server.BaseUrl);
                try
                {
                    // Assert.Throws accepts only the exact type Exception, not a subclass, so
                    // every outcome checked here, even "already current", is expected as a plain
                    // Exception.
                    return Assert.Throws<Exception>(() => nordeTia.DynamikLight.Update.Update.ManualUpdate()).Message;
                }
                finally
                {
                    Environment.SetEnvironmentVariable("DYNAMIKLIGHT_UPDATE_SERVER", before);
                }
            }
        }

        [Fact]
        public void TheNewestVersionIsSaidToBeCurrent()
        {
            var release = NewerRelease();
            // With equal versions, the server's Version.Parse(release.Version) > current is false,
            // so HaseNewVersion comes back false.
            release.Version = ConstConfig.AppVersion;

            Assert.Equal(Language.Update_MS0005, ManualUpdateMessage(release));
        }

        [Fact]
        public void ANewerVersionThatCannotUpdateSendsToTheWebSite()
        {
            var release = NewerRelease();
            release.CanUpdate = false;

            Assert.Equal(Language.Update_MS0003 + "https://vendor.example/" + Language.Update_MS0004, ManualUpdateMessage(release));
        }

        [Fact]
        public void AFailedReplyGivesItsCode()
        {
            var release = NewerRelease();
            // A mismatched AppId makes the server answer with Code = Failed. Concatenating the
            // enum into a string gives its name, "Failed".
            release.AppId = "OTHER_APP_ID";

            Assert.Equal(Language.Update_MS0006 + UpdateCode.Failed, ManualUpdateMessage(release));
        }

        [Fact]
        public void AnUpdateWithoutTheUpdaterSaysItIsMissing()
        {
            // RunUpdateExe looks for the updater in the current folder.
            Assert.False(File.Exists("VendorUpdate.exe"));

            // With CanUpdate true and a newer version, ManualUpdate goes on to start the updater,
            // so the expected message wraps the updater's file name between MS0001 and MS0002 and
            // then adds MS0007.
            Assert.Equal(Language.Update_MS0001 + "VendorUpdate.exe" + Language.Update_MS0002 + Language.Update_MS0007, ManualUpdateMessage(NewerRelease()));
        }
    }
}
