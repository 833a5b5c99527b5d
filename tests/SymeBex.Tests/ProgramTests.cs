using System.Collections.Generic;
using System.Threading;
using SymeBex.Communicators;
using SymeBex.Controls.Devices.ViewModels;
using SymeBex.NorreTro.Resources.Enums;
using SymeBex.Settings;
using SymeBex.Underwater.Auxiliary;
using SymeBex.Underwater.Cameras;
using Xunit;

namespace SymeBex.Tests
{
    /// <summary>
    /// The program's (005) view models where no WPF type is on the path.
    /// </summary>
    public class ProgramTests
    {
        [Fact]
        public void StateReactiveVM_StateChange_RequeriesTheRecordButton()
        {
            using (var folder = new TempFolder())
            {
                var vm = new StateReactiveVM(null, null, null, new SubCXDoc(folder.File("Settings.xml")), null);
                var requeried = 0;
                vm.RecordCmd.CanExecuteChanged += (s, e) => requeried++;
                Assert.False(vm.RecordCmd.CanExecute(null));

                vm.State = CameraStates.Standby;
                Assert.Equal(1, requeried);
                Assert.True(vm.RecordCmd.CanExecute(null));

                vm.State = CameraStates.Standby;
                Assert.Equal(1, requeried);

                // Saves nothing from the finalizer into the removed folder.
                ((SoldeNiaBaseVM)vm).Dispose();
            }
        }

        [Fact]
        public void EthernetVM_SavedAddressAndPortReachItsLinkOnEveryStart()
        {
            using (var folder = new TempFolder())
            {
                var settings = new SubCXDoc(folder.File("Settings.xml"));
                settings.Update(EthernetVM.IPAddressPropertyName, "127.0.0.1", new Dictionary<string, string> { { "type", "System.String" } });
                settings.Update(EthernetVM.PortPropertyName, "5005", new Dictionary<string, string> { { "type", "System.Int32" } });

                for (int start = 0; start < 30; start++)
                {
                    var link = new SubCUDP();
                    var vm = new EthernetVM(link, null, settings, null);
                    Assert.True(SpinWait.SpinUntil(() => link.Port == 5005, 2000), "start " + start);
                    Assert.Equal("127.0.0.1", link.Address);
                    vm.Dispose();
                }
            }
        }

        [Fact]
        public void AquoreaAndSculpinAtOneAddressKeepTheirOwnSerialNumbers()
        {
            using (var folder = new TempFolder())
            {
                var file = folder.File("Settings.xml");
                var settings = new SubCXDoc(file);
                var light = new AquoreaVM(new Aquorea(), null, settings, null) { Address = "0" };
                var camera = new SculpinVM(new Gen2("Sculpin"), null, settings, null) { Address = "0" };
                light.SerialNumber = "A7";
                camera.SerialNumber = "S5";
                light.Dispose();
                camera.Dispose();

                settings = new SubCXDoc(file);
                light = new AquoreaVM(new Aquorea(), null, settings, null) { Address = "0" };
                camera = new SculpinVM(new Gen2("Sculpin"), null, settings, null) { Address = "0" };
                Assert.Equal("A7", light.SerialNumber);
                Assert.Equal("S5", camera.SerialNumber);
                light.Dispose();
                camera.Dispose();
            }
        }
    }
}
