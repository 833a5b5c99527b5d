/*
 * Lets the user choose one communicator type from a fixed list and then connect or disconnect it.
 * Setting SelectedType runs SelectCmd, which disconnects the current communicator and creates a
 * new instance of the chosen type through SimpleIoc. ConnectCmd and DisconnectCmd act on whatever
 * Communicator holds at that moment, and do nothing when it is null. The constructor validates the
 * list and selects its first entry, so a selection is made during construction. Members marked
 * JsonIgnore are left out of JSON serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using SoldeNia.Core.Desktop.IOC;
using SoldeNia.Core.Desktop.Logging.Interfaces;
using SoldeNia.Core.Desktop.Messaging.Interfaces;
using SymeBex.Communicators.Interfaces;

namespace SymeBex.NorreTro.ViewModels
{
    public class DataSelectionVM : ObservableObject
    {
        readonly IDialogService dialogService;

        ICommunicator communicator;
        [JsonIgnore]
        public ICommunicator Communicator { get => communicator; set => this.Set(() => Communicator, ref communicator, value); }

        RelayCommand connectCmd;
        public RelayCommand ConnectCmd
        {
            get
            {
                // Built once on first access. A false result from ConnectAsync shows a dialog; a
                // true result does nothing further.
                return connectCmd ?? (connectCmd = new RelayCommand( async () =>
                {
                    if (this.Communicator==null)return;

                    var result=await Communicator.ConnectAsync();
                    if(!result)
                    {
                        dialogService.Show(@"Failed to connect to the device. Is the port open in another application?", "SoldeNia");
                    }
                }));
            }
        }

        RelayCommand disconnectCmd;
        public RelayCommand DisconnectCmd
        {
            get
            {
                return disconnectCmd ?? (disconnectCmd = new RelayCommand( async () =>
                {
                    if (this.Communicator==null)return;

                    await Communicator.DisconnectAsync();
                }));
            }
        }


        [JsonIgnore]
        public IEnumerable<Tuple<Type,string>> InputTypes { get; }

        RelayCommand<Tuple<Type,string>> selectCmd;
        [JsonIgnore]
        public RelayCommand<Tuple<Type,string>> SelectCmd
        {
            get
            {
                return selectCmd ?? (selectCmd = new RelayCommand<Tuple<Type, string>>(async t =>
                {
                    // Each selection creates a new instance. A type that is not an ICommunicator
                    // gives null, which clears Communicator. The one replaced is disconnected
                    // first, so its port or connection is not left open.
                    if (this.Communicator!=null) await this.Communicator.DisconnectAsync();
                    this.Communicator=SimpleIoc.Default.CreateInstance(t.Item1) as ICommunicator;
                }));
            }
        }

        Tuple<Type,string> selectedType;
        [JsonIgnore]
        public Tuple<Type,string> SelectedType 
        { 
            get => selectedType; 
            set 
            { 
                // Set runs first, and SelectCmd runs whether or not the value changed, so
                // assigning the same type again still disconnects the current communicator and
                // replaces it with a fresh one.
                this.Set(() => this.SelectedType, ref this.selectedType, value);
                SelectCmd.Execute(value);
            } 
        }

        public DataSelectionVM(IEnumerable<Tuple<Type,string,ICommunicator>> dataTypes, IDialogService dialogService)
        {
            if(dataTypes==null)
            {
                throw new ArgumentNullException(nameof(dataTypes));
            }

            // Only Item1 is checked, and Item3 is never read. A single type that is not an
            // ICommunicator throws before any state is set.
            if(dataTypes.Any(i=>!typeof(ICommunicator).IsAssignableFrom(i.Item1)))
            {
                throw new ArgumentException(@"All types must be ICommunicator");
            }
            
            // This is a lazy Select over dataTypes, so each enumeration builds new tuples. Tuple
            // compares by value, so those tuples still equal the earlier ones.
            this.InputTypes = dataTypes.Select(i=>new Tuple<Type,string>(i.Item1,i.Item2));
            // First throws InvalidOperationException on an empty list, so at least one type is
            // required. Communicator is still null at this point, so no disconnect is awaited
            // before the first instance is created.
            this.SelectedType = this.InputTypes.First();
            this.dialogService=dialogService;
        }
    }
}
