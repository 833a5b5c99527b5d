using SymeBex.Controls.Devices.ViewModels;
using SymeBex.NorreTro.Resources.Enums;
using SymeBex.Settings;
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
    }
}
