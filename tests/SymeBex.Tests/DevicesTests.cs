using System;
using System.Linq;
using SymeBex.Devices;
using Xunit;

namespace SymeBex.Tests
{
    /// <summary>
    /// The tests that change the current directory, run apart from the others.
    /// </summary>
    [CollectionDefinition("CurrentDirectory", DisableParallelization = true)]
    public class CurrentDirectoryCollection
    {
    }

    [Collection("CurrentDirectory")]
    public class DevicesTests
    {
        [Fact]
        public void Chimaera_LooksUpItsAlternativesWithArgsFromTheFirstCall()
        {
            using (var folder = new TempFolder())
            {
                folder.File("Gen2Commands.xml",
                    "<SoldeNia><DefaultWait>100</DefaultWait>" +
                    "<Dim cmd=\"DIM\" altCmd=\"[1CamAlpha]ADIM,[Chimaera]LD:20\" />" +
                    "<Bright seq=\"Dim,(command)GO\" /></SoldeNia>");
                var previous = Environment.CurrentDirectory;
                SoldeNiaDevice chimaera;
                try
                {
                    // The factory's device reads Gen2Commands.xml from the current directory.
                    Environment.CurrentDirectory = folder.Path;
                    chimaera = DeviceFactory.GetDevice("Chimaera");
                }
                finally
                {
                    Environment.CurrentDirectory = previous;
                }

                Assert.Equal(new[] { Tuple.Create("LD5", 20) }, chimaera.RetrieveCommand("Dim", "5"));
                Assert.Equal(Tuple.Create("LD7", 20), chimaera.RetrieveCommand("Bright", "7").First());
                Assert.Equal(new[] { Tuple.Create("LD", 20), Tuple.Create("GO", 100) }, chimaera.RetrieveCommand("Bright"));
            }
        }
    }
}
