/*
 * Saves and restores AvalonDock docking-manager layouts as XML files. A loader keeps its managers
 * in constructor order, and LoadLayout pairs each one with a path by index. Each docking manager
 * gets one XmlLayoutSerializer on first use, cached in a static dictionary shared by every loader.
 * On load, a missing file is created empty instead of read, and errors while reading are
 * swallowed, so the current layout stays as it is.
 */
using AvalonDock;
using AvalonDock.Layout.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace SymeBex.NorreTro.Models
{
    public class TabLayoutLoader
    {
        /// <summary>
        /// Static, so the cache is shared by all loader instances. Entries are never removed.
        /// </summary>
        public static Dictionary<DockingManager, XmlLayoutSerializer> serializers = new Dictionary<DockingManager, XmlLayoutSerializer>();
        public List<DockingManager> dockingManagers = new List<DockingManager>();
        public TabLayoutLoader(params DockingManager[] dms)
        {
            foreach (var dm in dms)
            {
                dockingManagers.Add(dm);
            }
        }

        public void DockingManagerDeserialize(DockingManager dm, string path)
        {
            if (dm is null)
            {
                return;
            }

            // With no file, an empty one is created and nothing is loaded this time. If a later
            // load then fails on that empty file, the error is caught below.
            if (!File.Exists(path))
            {
                File.Create(path).Dispose();
                return;
            }

            var serializer = GetLayoutSerializer(dm);
            if (serializer is null)
            {
                return;
            }

            try
            {
                serializer.Deserialize(path);

            }
            catch (Exception)
            {
            }
        }

        public void DockingManagerSerialize(DockingManager dm, string path)
        {
            var serializer = GetLayoutSerializer(dm);
            if (serializer is null)
            {
                return;
            }

            // The old file is removed first. If Serialize then throws, only the message is written
            // to the console and no layout file remains.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            try
            {
                serializer.Serialize(path);
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// Loads layout for specified dockingmanagers from path.
        /// </summary>
        /// <param name="paths">Array of paths; default paths are used for missing entries</param>
        /// <returns></returns>
        public async Task LoadLayout(params string[] paths)
        {
            // Awaiting the delay returns control to the caller before any layout is read.
            await Task.Delay(2);
            for (int i = 0; i < dockingManagers.Count; i++)
            {
                // With three managers and paths { "a.config" }, manager 0 reads a.config, and
                // managers 1 and 2 read Settings\TabLayout1.config and Settings\TabLayout2.config.
                // Extra paths are ignored.
                var path = paths.Length > i ? paths[i] : $"Settings\\TabLayout{i}.config";
                DockingManagerDeserialize(dockingManagers[i], path);
            }
        }

        private XmlLayoutSerializer GetLayoutSerializer(DockingManager dm)
        {
            if (dm is null)
            {
                return null;
            }
            // Reusing the cached serializer means repeated saves and loads of one manager share a
            // single instance.
            if (serializers.Keys.Contains(dm))
            {
                return serializers[dm];
            }
            else
            {
                var serializer = new XmlLayoutSerializer(dm);
                serializer.LayoutSerializationCallback += (s, args) => { };
                serializers.Add(dm, serializer);
                return serializer;
            }
        }
    }
}
