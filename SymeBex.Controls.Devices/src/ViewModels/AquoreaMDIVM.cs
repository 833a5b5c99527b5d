using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Threading;
using SymeBex.Command;
using SymeBex.Controls.Devices.Views;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;
using SymeBex.Settings.Interfaces;
using SymeBex.Underwater;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System;
using SymeBex.Messaging;

namespace SymeBex.Controls.Devices.ViewModels
{
    /// <summary>
    /// Class for AquoreaMDIVM to facilitate using multiple Aquoreas.
    /// </summary>
    public class AquoreaMDIVM : SoldeNiaBaseVM
    {
        /// <summary>
        /// The master light is registered before the saved lights are recreated, so a global dim
        /// can reach the device even when no individual lights exist.
        /// </summary>
        public AquoreaMDIVM(IDialogService dialog, ISettingsService settings, IHelpService helpService)
            : base(dialog, settings, helpService, true)
        {
            MessageRouter.Instance.Add(masterAquorea);
            CreateAquoreas();
            // The light count is saved on every add or remove, as the finalizer may never run.
            Aquoreas.CollectionChanged += (s, e) => settings.Update("AquoreaAmountToCreate", Aquoreas.Count.ToString());
        }

        /// <summary>
        /// This light is used only while the collection is empty; it sends the global dim on behalf
        /// of all lights.
        /// </summary>
        private Underwater.Auxiliary.Aquorea masterAquorea = new Underwater.Auxiliary.Aquorea();

        /// <summary>
        /// The light count, saved on every change, is saved once more if the finalizer runs.
        /// CreateAquoreas reads it back on the next start.
        /// </summary>
        ~AquoreaMDIVM()
        {
            settings.Update("AquoreaAmountToCreate", Aquoreas.Count.ToString());
        }

        #region Properties

        /// <summary>
        /// The <see cref="GlobalDim" /> property's name.
        /// </summary>
        public const string GlobalDimPropertyName = "GlobalDim";

        ObservableCollection<Aquorea> aquoreas = new ObservableCollection<Aquorea>();
        public ObservableCollection<Aquorea> Aquoreas
        {
            get
            {
                return aquoreas;
            }
            set
            {
                aquoreas = value;
            }
        }

        RelayCommand addAquoreaCmd;
        public RelayCommand AddAquoreaCmd
        {
            get
            {
                return addAquoreaCmd ?? (addAquoreaCmd = new RelayCommand(() =>
                {
                    AddAquorea();
                }));
            }
        }

        int globalDim;
        /// <summary>
        /// Sets and gets the GlobalDim property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public int GlobalDim
        {
            get
            {
                return globalDim;
            }
            set
            {
                if (Set(GlobalDimPropertyName, ref globalDim, value))
                {
                    // With no individual lights, the dim goes out once through the master light.
                    if (Aquoreas.Count == 0)
                    {
                        SendCommand(masterAquorea.RetrieveCommand("Dim", Underwater.Helpers.PercentToStep(GlobalDim).ToString("000")));
                    }
                    // set the property value
                    foreach (Aquorea a in Aquoreas)
                    {
                        // Each light view model receives the same percentage, and its own
                        // DimAmount setter sends the command. Every item must carry an AquoreaVM
                        // as its DataContext.
                        var avm = a.DataContext as AquoreaVM;
                        avm.DimAmount = globalDim;
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Creates aquoreas for one to multiple Aquoreas. Each one needs to have it's
        ///     Address/ID set for differentiation.
        /// </summary>
        void CreateAquoreas()
        {
            // The loop runs "AquoreaAmountToCreate" times from settings. Zero creates no lights.
            for (int i = 0; i < settings.Load<int>("AquoreaAmountToCreate"); i++)
            {
                AddAquorea();
            }
        }

        /// <summary>
        /// Returns the first address that does not match its position after sorting by number. For
        /// addresses "0", "1", "3" it returns "2". With no gap it returns the count, and with no
        /// lights it returns "0".
        /// </summary>
        string GetID()
        {
            var sortedAquoreas = Aquoreas.OrderBy(
               a => int.Parse((a.DataContext as AquoreaVM).Address)).ToList();
            string newID = sortedAquoreas.Count().ToString();
            for (int x = 0; x < sortedAquoreas.Count(); x++)
            {
                if (x.ToString() != (sortedAquoreas[x].DataContext as AquoreaVM).Address)
                {
                    newID = x.ToString();
                    break;
                }
            }
            return newID;
        }

        /// <summary>
        /// Adds a new aquorea to the aquoreas.
        /// </summary>
        void AddAquorea()
        {
            Underwater.Auxiliary.Aquorea a = new Underwater.Auxiliary.Aquorea();
            // The address is computed before the new light is added, so GetID sees only the
            // existing lights.
            AquoreaVM avm = new AquoreaVM(a, 
                SimpleIoc.Default.GetInstance<IDialogService>(), 
                SimpleIoc.Default.GetInstance<ISettingsService>(), 
                SimpleIoc.Default.GetInstance<IHelpService>()){ Address = GetID()};
            avm.Remove += avm_Remove;
            // Each light is registered with the router so it can receive messages. avm_Remove
            // unregisters it.
            MessageRouter.Instance.Add(a);
            Aquoreas.Add(new Aquorea
            {
                DataContext = avm
            });
        }

        /// <summary>
        /// Removal runs in order: unregister from the router, unhook this handler, drop the view,
        /// then dispose the view model.
        /// </summary>
        void avm_Remove(object sender, EventArgs e)
        {
            var avm = sender as AquoreaVM;
            MessageRouter.Instance.Remove(avm.Aquorea);
            (sender as AquoreaVM).Remove -= avm_Remove;

            Aquoreas.Remove(Aquoreas.First(a => a.DataContext == sender));
            avm.Dispose();
        }

        #endregion
    }
}
