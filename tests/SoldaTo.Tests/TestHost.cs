using System;
using System.IO;
using System.Threading;

namespace SoldaTo.Tests
{
    /// <summary>What the tests need of this machine: the emulated registry and a fresh GUI thread.</summary>
    public static class TestHost
    {
        public static readonly string RepoRoot = FindRepoRoot();

        /// <summary>A copy of stubs/registry's USB key (no dongle plugged in) that Mono's registry reads.</summary>
        public static readonly string RegistryPath = CopyRegistry();

        private static string FindRepoRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }

        private static string CopyRegistry()
        {
            const string usb = "LocalMachine/system/currentcontrolset/enum/usb/values.xml";
            string target = Path.Combine(Path.GetTempPath(), "soldato-registry-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(target, usb)));
            File.Copy(Path.Combine(RepoRoot, "stubs", "registry", usb), Path.Combine(target, usb));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", target);
            return target;
        }

        /// <summary>Runs the action on a new thread, as frmMain names its thread once.</summary>
        public static void OnNewThread(Action action)
        {
            Exception error = null;
            string registry = RegistryPath; // sets MONO_REGISTRY_PATH before the registry is read
            var thread = new Thread(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                throw new Exception(error.Message, error);
        }
    }
}
