/*
 * Starts a LightingServer from the assembly aliased "service" on a free loopback port, and points
 * both LightingServiceApi's process-wide base URL and the ConstConfig address list at it. Dispose
 * restores both. xUnit makes a new instance for each test, so each test gets a fresh server loaded
 * from devices.json. The tests call the API and then read what the server kept (Lighting,
 * AtmosSync, Started), which checks that parameters survive their Base64 JSON encoding in both
 * directions.
 */
extern alias service;

using Newtonsoft.Json;
using nordeTia.DynamikLight;
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace DynamikLight.Tests
{
    /// <summary>
    /// LightingServiceApi as the program calls it, against the lighting service stand-in on a free
    /// 127.0.0.1 port. One collection: the API's address and URL list are process-wide.
    /// </summary>
    [Collection("LightingService")]
    public class LightingServiceTests : IDisposable
    {
        /// <summary>
        /// The same file seeds the server and gives the expected list in FileDevices, so the device
        /// assertions below follow whatever the file holds.
        /// </summary>
        private static readonly string DevicesFile = Path.Combine(AppContext.BaseDirectory, "devices.json");
        /// <summary>
        /// Field initializers run before the constructor body, so these capture the process-wide
        /// values before the constructor overwrites them; Dispose puts them back.
        /// </summary>
        private readonly string[] savedUrls = ConstConfig.LightingServiceBaseUrls;
        private readonly string savedBaseUrl = LightingServiceApi.baseHttp.BaseUrl;
        /// <summary>
        /// Ends in /api/ and serves as both the server's prefix and the base URL the client is
        /// expected to finish on.
        /// </summary>
        private readonly string live = "http://127.0.0.1:" + FreePort() + "/api/";
        private readonly service::nordeTia.LightingService.LightingServer server;

        public LightingServiceTests()
        {
            server = new service::nordeTia.LightingService.LightingServer(live, DevicesFile);
            server.Start();
            // Taken while the service holds its port, so nothing answers there.
            ConstConfig.LightingServiceBaseUrls = new[] { "http://127.0.0.1:" + FreePort() + "/api/", live };
            // Every test starts on the live address; only the Validate test moves the client back
            // to the dead first entry.
            LightingServiceApi.baseHttp.BaseUrl = live;
        }

        public void Dispose()
        {
            server.Stop();
            ConstConfig.LightingServiceBaseUrls = savedUrls;
            LightingServiceApi.baseHttp.BaseUrl = savedBaseUrl;
        }

        /// <summary>
        /// Binding port 0 lets the OS pick an unused loopback port; the probe reads that port and
        /// releases it for the caller to bind.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static List<LightingDeviceInfo> FileDevices()
        {
            return JsonConvert.DeserializeObject<List<LightingDeviceInfo>>(File.ReadAllText(DevicesFile));
        }

        [Fact]
        public void ValidateSkipsTheDeadAddressAndSettlesOnTheLiveOne()
        {
            // At start-up the client points at the first address.
            LightingServiceApi.baseHttp.BaseUrl = ConstConfig.LightingServiceBaseUrls[0];

            // The test expects Validate to try the list in order, fail on the first address where
            // nothing listens, and leave baseHttp on the second, live one.
            Assert.True(LightingServiceApi.Validate());
            Assert.Equal(live, LightingServiceApi.baseHttp.BaseUrl);
        }

        [Fact]
        public void DeviceInfoListsTheFilesDevices()
        {
            var result = LightingServiceApi.GetDeviceInfo();

            Assert.Equal(ErrorCode.Success, result.Code);
            // Equal on two lists compares them element by element, so the order and every member
            // that LightingDeviceInfo's equality checks must match the file.
            Assert.Equal(FileDevices(), result.LightingDevices);
            // These counts come from devices.json: exactly two DRAM entries and at least one
            // GCard_V card. Editing the file changes what passes.
            Assert.Equal(2, result.LightingDevices.Count(x => x.DeviceType == LightingDeviceType.DRAM));
            Assert.Contains(result.LightingDevices, x => x.DeviceType == LightingDeviceType.GraphicsCard && x.LightingVersion == LightingVersion.GCard_V);
        }

        [Fact]
        public void VCardBackEffectReachesTheService()
        {
            var card = FileDevices().First(x => x.LightingVersion == LightingVersion.GCard_V);
            // As VViewModel.Save(isBack) builds it.
            var back = new BaseLightingParam { LightingEffect = LightingEffect.Effect4, ColorDef = ColorDef.CusColor, Speed = 3, Dir = 0 };
            back.Colors[0] = new CusColor { R = 10, G = 20, B = 30 };
            back.Colors[7] = new CusColor { B = 255 };
            // Param carries the LightingParam as JSON in Base64, and the server is expected to
            // decode it into its Lighting map under this card's Id.
            var excute = new ExcuteParam { Id = card.Id, Method = DeviceMethod.V_SetBack_NormalEffect };
            excute.Param = new LightingParam { Param = back }.LightingParamToJsonToBase64String();

            var result = LightingServiceApi.Excute(excute);

            Assert.Equal(ErrorCode.Success, result.Code);
            // Lighting maps a device id to the JSON the server kept, and ToObject turns that JSON
            // back into a LightingParam.
            var kept = server.Lighting[card.Id].ToObject<LightingParam>().Param;
            Assert.Equal(LightingEffect.Effect4, kept.LightingEffect);
            Assert.Equal(ColorDef.CusColor, kept.ColorDef);
            // This compares every color slot, including the ones never set, so slot 0 (10, 20, 30)
            // and slot 7 (blue 255) must come back in place with all the others unchanged.
            Assert.Equal(back.Colors, kept.Colors);
        }

        [Fact]
        public void UnknownDeviceIdIsRefused()
        {
            var result = LightingServiceApi.Excute(new ExcuteParam { Id = "NO_SUCH_DEVICE", Method = DeviceMethod.Start });

            Assert.NotEqual(ErrorCode.Success, result.Code);
            // The refused call must start nothing; because each test has its own server, no other
            // test's Start can show up here.
            Assert.Empty(server.Started);
        }

        [Fact]
        public void AtmosSyncParamIsKeptAsTheSyncState()
        {
            var board = FileDevices().First(x => x.LightingVersion == LightingVersion.MBoard_Z390);
            // As AtmosSyncViewModel.Save builds it.
            var sync = new AtmosSyncLightingParam { LightingEffect = LightingEffect.Effect2, ColorDef = ColorDef.Gradient, ConnectedDevices = LightingDeviceType.MotherBoard | LightingDeviceType.DRAM };
            sync.DeviceSequence.AddRange(new[] { LightingDeviceType.DRAM, LightingDeviceType.MotherBoard });
            // Colors is keyed first by device id, then by an int index; here only index 3 of the
            // board is set.
            sync.Colors[board.Id] = new Dictionary<int, CusColor> { [3] = new CusColor { G = 128 } };

            // The same Base64 JSON helper is called here as a static method on the atmos-sync
            // parameter.
            var result = LightingServiceApi.ExcuteAtmosSync(new ExcuteParamAtmosSync { Method = DeviceMethod.AtmosSync_SetParam, Param = Utils.LightingParamToJsonToBase64String(sync) });

            Assert.Equal(ErrorCode.Success, result.Code);
            var kept = server.AtmosSync.ToObject<AtmosSyncLightingParam>();
            Assert.Equal(LightingEffect.Effect2, kept.LightingEffect);
            Assert.Equal(sync.ConnectedDevices, kept.ConnectedDevices);
            // Sequence equality, so DRAM must still come before MotherBoard exactly as listed.
            Assert.Equal(sync.DeviceSequence, kept.DeviceSequence);
            Assert.Equal(128, kept.Colors[board.Id][3].G);
        }
    }
}
