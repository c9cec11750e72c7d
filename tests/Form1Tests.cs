/*
 * These xUnit tests drive Form1 through its controls and check the step list, the files left in
 * temporary host folders, and the commands recorded in installers.log. Each test starts clean: the
 * constructor deletes the test folder, the MACH3 registry key and the log, and Dispose closes the
 * form and removes the key again. Parallel runs are turned off because all tests share that
 * folder, key and log. Downloads are exercised by a bash script from the stubs folder that listens
 * on local port 443.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UC100plugininstaller.Tests
{
    public class Form1Tests : IDisposable
    {
        private static readonly string testdir = Path.Combine(Path.GetTempPath(), "installer-tests");
        /// <summary>
        /// This is four levels up from the test binary's folder; served files are read from its
        /// plugin-downloads/download subfolder.
        /// </summary>
        private static readonly string stubs = Path.GetFullPath(Path.Combine(Application.StartupPath, "../../../../stubs"));
        private Form1 form;

        public Form1Tests()
        {
            if (Directory.Exists(testdir))
            {
                Directory.Delete(testdir, true);
            }

            // With false, the delete does nothing when the key is absent, so setup does not fail
            // on a clean machine.
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\MACH3", false);
            File.Delete(Path.Combine(Application.StartupPath, "installers.log"));
        }

        public void Dispose()
        {
            if (form != null)
            {
                form.Dispose();
            }

            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\MACH3", false);
        }

        /// <summary>
        /// Creates name under testdir with an empty Plugins folder and the given exe file inside,
        /// and returns the host folder; each test names the exe to match the target it expects to
        /// be detected.
        /// </summary>
        private static string makehost(string name, string exe)
        {
            string dir = Path.Combine(testdir, name);
            Directory.CreateDirectory(Path.Combine(dir, "Plugins"));
            File.WriteAllText(Path.Combine(dir, exe), "host stand-in");
            return dir;
        }

        /// <summary>
        /// Writes the Path value that Mach3 detection reads back into mach3hely. CreateSubKey also
        /// creates the parent keys, which Dispose removes as one tree.
        /// </summary>
        private static void setmach3path(string dir)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\MACH3\\EXE"))
            {
                key.SetValue("Path", dir);
            }
        }

        private void start()
        {
            form = new Form1();
            form.Show();
        }

        // in Mach4, with the fields as the browse dialog leaves them; gives its Plugins folder
        private string startinmach4()
        {
            start();
            // Both fields are set before the radio switch, so the rebuild that the switch triggers
            // already sees them.
            form.Mach4browsed = true;
            form.mach3hely = makehost("Mach4", "Mach4GUI.exe");
            control<RadioButton>("radioButtonMach4").Checked = true;
            return Path.Combine(form.mach3hely, "Plugins");
        }

        private T control<T>(string name) where T : Control
        {
            // Searches nested controls as well. It throws when the name is unknown, because index
            // 0 of an empty result is out of range.
            return (T)form.Controls.Find(name, true)[0];
        }

        private string[] lines()
        {
            return control<ListBox>("listBox1").Items.Cast<object>().Select(x => x.ToString()).ToArray();
        }

        private static string installerslog()
        {
            string log = Path.Combine(Application.StartupPath, "installers.log");
            return File.Exists(log) ? File.ReadAllText(log) : "";
        }

        private static string[] filesin(string dir)
        {
            // Ordinal ordering sorts uppercase before lowercase, so UCxxx_utility.exe comes before
            // ftd2xx.dll.
            return Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal).ToArray();
        }

        // presses Install with stubs/plugin-downloads.sh up, and stops it after
        private void installwithdownloadserver()
        {
            // With UseShellExecute false, bash runs directly as a child process that Kill can
            // stop.
            Process server = Process.Start(new ProcessStartInfo("bash", Path.Combine(stubs, "plugin-downloads.sh")) { UseShellExecute = false });

            try
            {
                // Polls for the listener up to 100 times at 100 ms, about 10 s in all. If it never
                // answers, the install still runs, as it would offline.
                for (int i = 0; i < 100; i++)
                {
                    try
                    {
                        new TcpClient("127.0.0.1", 443).Close();
                        break;
                    }
                    catch (SocketException)
                    {
                        Thread.Sleep(100);
                    }
                }

                control<Button>("buttonInstall").PerformClick();
            }
            finally
            {
                // Runs even when the click throws, so the next test does not find the port still
                // taken.
                server.Kill();
            }
        }

        private static string served(string name)
        {
            return File.ReadAllText(Path.Combine(stubs, "plugin-downloads", "download", name));
        }

        private string[] steps()
        {
            // Keeps only the lines after the first "---", which are the numbered steps; the result
            // is empty if no separator appears.
            return lines().SkipWhile(x => x != "---").Skip(1).ToArray();
        }

        [Fact]
        public void Start_lists_the_system_and_the_numbered_steps()
        {
            start();

            string[] list = lines();
            Assert.Equal("Operating system detected:", list[0]);
            // The second line ends with the architecture that Form1_Load took from
            // Environment.Is64BitOperatingSystem.
            Assert.Matches("-(32|64)bit$", list[1]);
            Assert.Contains("Steps of installation:", list);
            string[] numbered = steps();
            Assert.NotEmpty(numbered);
            for (int i = 0; i < numbered.Length; i++)
            {
                // Numbering starts at 1 with no gaps; for example, the third step begins "3.) ".
                Assert.StartsWith((i + 1) + ".) ", numbered[i]);
            }
        }

        [Fact]
        public void Mach3_is_found_from_the_registry_and_listed_when_not()
        {
            setmach3path(makehost("Mach3", "Mach3.exe"));
            start();
            Assert.DoesNotContain(steps(), x => x.EndsWith("Mach3 software"));
            Assert.Equal(Path.Combine(testdir, "Mach3"), form.mach3hely);

            // Once the key is deleted, a device change rebuilds the list, and the Mach3 install
            // step is listed again.
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\MACH3", false);
            control<CheckBox>("checkBoxAXBB").Checked = true;
            Assert.Contains(steps(), x => x.EndsWith("Mach3 software"));
        }

        [Fact]
        public void Choice_of_target_and_devices_rebuilds_the_steps()
        {
            setmach3path(makehost("Mach3", "Mach3.exe"));
            start();
            control<CheckBox>("checkBoxUC300").Checked = true;
            control<CheckBox>("checkBoxUC400ETH").Checked = true;
            Assert.Equal(new[] { "1.) UCX00 USB drivers", "2.) UC300 plugin", "3.) UC400ETH plugin" }, steps());

            // as the browse dialog leaves them
            form.Mach4browsed = true;
            form.mach3hely = makehost("Mach4", "Mach4GUI.exe");
            control<RadioButton>("radioButtonMach4").Checked = true;

            Assert.False(form.IsMach3);
            Assert.Equal(Path.Combine(testdir, "Mach4"), form.mach3hely);
            Assert.False(control<CheckBox>("checkBoxUC300").Checked);
            Assert.False(control<CheckBox>("checkBoxUC300").Enabled);
            Assert.False(control<CheckBox>("checkBoxUCR200").Enabled);
            Assert.False(control<CheckBox>("checkBoxUCR201").Enabled);
            // Switching to Mach4 unchecks UC300, so only UC400ETH remains, with a VC++ step first.
            // Checking UC100 afterwards brings back the USB drivers step.
            Assert.Equal(new[] { "1.) VC++ redistributable 2010 x86 and x64 packages", "2.) UC400ETH plugin" }, steps());

            control<CheckBox>("checkBoxUC100").Checked = true;
            Assert.Equal(new[] { "1.) VC++ redistributable 2010 x86 and x64 packages", "2.) UCX00 USB drivers", "3.) UC100 plugin", "4.) UC400ETH plugin" }, steps());
        }

        [Fact]
        public void Mach4_is_found_on_a_drive()
        {
            string drive = Environment.GetLogicalDrives()[0];
            string hobby = drive + "Mach4Hobby";
            // made and madeexe record what this test created, so the finally block removes only
            // that and leaves an existing folder or exe in place.
            bool made = !Directory.Exists(hobby);
            Directory.CreateDirectory(hobby);
            string exe = Path.Combine(hobby, "Mach4GUI.exe");
            bool madeexe = !File.Exists(exe);

            try
            {
                if (madeexe)
                {
                    File.WriteAllText(exe, "host stand-in");
                }

                start();
                control<RadioButton>("radioButtonMach4").Checked = true;

                Assert.Equal(hobby, form.mach3hely);
                // The folder was found on the drive rather than browsed, so the flag stays false.
                Assert.False(form.Mach4browsed);
                Assert.DoesNotContain(steps(), x => x.EndsWith("Mach3 software"));
            }
            finally
            {
                if (madeexe)
                {
                    File.Delete(exe);
                }

                if (made)
                {
                    Directory.Delete(hobby);
                }
            }
        }

        [Fact]
        public void Mach3_install_replaces_the_plugins_and_runs_the_USB_installers()
        {
            // a plugin name in the folder's path leaves the other plugins be
            string mach3 = makehost("UC100 Mach3", "Mach3.exe");
            string plugins = Path.Combine(mach3, "Plugins");
            // UC100_1_0.dll is an older UC100 copy that the install must remove, while Other.dll
            // must stay.
            File.WriteAllText(Path.Combine(plugins, "UC100_1_0.dll"), "old plugin");
            File.WriteAllText(Path.Combine(plugins, "Other.dll"), "another maker's plugin");
            setmach3path(mach3);
            start();
            control<CheckBox>("checkBoxUC100").Checked = true;
            control<CheckBox>("checkBoxUC400ETH").Checked = true;
            control<CheckBox>("checkBoxUCR201").Checked = true;
            control<Button>("buttonInstall").PerformClick();

            Assert.Equal(new[] { "Other.dll", "UC100.dll", "UC400ETH.dll", "UCR201.dll" }, filesin(plugins));
            Assert.Equal(File.ReadAllText(Path.Combine(Application.StartupPath, "Contents", "UC100.dll")), File.ReadAllText(Path.Combine(plugins, "UC100.dll")));
            // The utility files land in the ValbeFen_Util subfolder, listed here in ordinal order.
            Assert.Equal(new[] { "UCxxx_utility.exe", "ftd2xx.dll" }, filesin(Path.Combine(plugins, "ValbeFen_Util")));
            // The general driver installer runs before the UCR201 one, each with /LM, from
            // whichever architecture folder matches the machine.
            Assert.Matches("USB_installer/x(86|64)/DPInst.exe /LM\nUSB_installer_UCR201/x(86|64)/DPInst.exe /LM\n$", installerslog());
            // No download server is running, so the bundled plugins are the ones copied.
            Assert.Contains("No internet connection found!", lines());
        }

        [Fact]
        public void Mach4_install_copies_the_plugin_files_and_runs_the_VC2010_installers()
        {
            string plugins = startinmach4();
            control<CheckBox>("checkBoxAXBB").Checked = true;
            control<Button>("buttonInstall").PerformClick();

            Assert.Equal(new[] { "AXBB.m4pw", "AXBB.sig" }, filesin(plugins));
            // Both VC++ 2010 packages run with /passive, x86 first.
            Assert.Equal("Contents/vcredist2010_x86.exe /passive\nContents/vcredist2010_x64.exe /passive\n", installerslog());
        }

        [Fact]
        public void Mach3_not_found_runs_the_Mach3_installer()
        {
            // With no registry key set, Install runs the bundled Mach3 installer, which must be
            // the last command logged.
            start();
            control<Button>("buttonInstall").PerformClick();

            Assert.Matches("Contents/Mach3Version3.043.066.exe \n$", installerslog());
        }

        [Fact]
        public void Mach3_install_takes_the_newest_plugin_from_the_download_server()
        {
            string mach3 = makehost("Mach3", "Mach3.exe");
            setmach3path(mach3);
            start();
            control<CheckBox>("checkBoxUC100").Checked = true;
            installwithdownloadserver();

            // The server offers UC100_2_1, so that name replaces UC100.dll, and its content comes
            // from the served .m3p file.
            Assert.Equal(new[] { "UC100_2_1.dll" }, filesin(Path.Combine(mach3, "Plugins")));
            Assert.Equal(served("UC100_2_1.m3p"), File.ReadAllText(Path.Combine(mach3, "Plugins", "UC100_2_1.dll")));
            Assert.Contains("Downloading new plugin from internet...", lines());
        }

        [Fact]
        public void Mach4_install_takes_the_newest_plugin_files_from_the_download_server()
        {
            string plugins = startinmach4();
            control<CheckBox>("checkBoxUC400ETH").Checked = true;
            installwithdownloadserver();

            // For Mach4, both the .m4pw and the .sig file come from the server.
            Assert.Equal(new[] { "UC400ETH.m4pw", "UC400ETH.sig" }, filesin(plugins));
            Assert.Equal(served("UC400ETH.sig"), File.ReadAllText(Path.Combine(plugins, "UC400ETH.sig")));
            Assert.Equal(served("UC400ETH.m4pw"), File.ReadAllText(Path.Combine(plugins, "UC400ETH.m4pw")));
        }
    }
}
