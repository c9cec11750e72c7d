/*
 * Works out which installation steps apply to the running system and carries them out on behalf of
 * Form1, whose IsMach3, mach3hely and Mach4browsed fields it reads and writes as shared state.
 * checkWinversion must run first to fill Oma and Omi. checkOS then builds the myinstalls step
 * table, finds the target folder into mainform.mach3hely and lists the numbered steps in a
 * ListBox. The install, delete, copy and download methods rely on that folder. They launch bundled
 * installers and wait for each one, remove old plugin files, copy bundled or downloaded plugin
 * files into the Plugins subfolder and fetch new versions over HTTPS, reporting progress as
 * ListBox lines.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using Utility.ModifyRegistry;
using System.Net;
using System.Text;
using System.Diagnostics;


using System.Threading;

using System.Net.Security;
using System.Security.Cryptography.X509Certificates;


namespace UC100plugininstaller
{
    /// <summary>
    /// Holds the OS version numbers, the step table and the Form1 reference that every method below
    /// uses, so one instance has to be kept for the whole run.
    /// </summary>
    class OSdetect
    {
        /// <summary>
        /// One installation step: whether it runs and the text shown for it. Being a struct, it is
        /// changed in place only when called through the array element, as in
        /// myinstalls[i].setparams(...); a copy taken into a local variable would not change the
        /// table.
        /// </summary>
        public struct toinstall
        {
            /// <summary>
            /// True when checkOS decides this step must run; checkOS numbers only these entries in
            /// the ListBox.
            /// </summary>
            public bool havetoinstall;
            /// <summary>
            /// Label written into the ListBox after the step number.
            /// </summary>
            public string nameofinstallation;

            /// <summary>
            /// Sets both fields at once; checkOS uses it to reset every step to false with its
            /// label before flagging any of them.
            /// </summary>
            public void setparams(bool havetoinstall, string nameofinstallation)
            {
                this.havetoinstall = havetoinstall;
                this.nameofinstallation = nameofinstallation;
            }

            /// <summary>
            /// Changes only the flag, so the label set earlier by setparams is kept.
            /// </summary>
            public void setifhavetoinstall(bool havetoinstall)
            {
                this.havetoinstall = havetoinstall;
            }
        }

        /// <summary>
        /// Major OS version, filled by checkWinversion; checkOS compares it with 5 and 6 to pick
        /// the OS name.
        /// </summary>
        public int Oma;
        /// <summary>
        /// Minor OS version, filled by checkWinversion; with Oma it picks the name, for example 6
        /// and 1 give "Windows 7".
        /// </summary>
        public int Omi;
        /// <summary>
        /// Compared with 32 to choose 32-bit labels and x86 driver folders; any other value,
        /// including the default 0, picks the 64-bit labels and x64 folders.
        /// </summary>
        public int Oarc;
        /// <summary>
        /// Step table with 11 entries, rebuilt on every call to checkOS; the index of each entry
        /// fixes its step, for example 3 is the USB drivers and 4 to 10 are the plugins.
        /// </summary>
        public toinstall[] myinstalls;

        /// <summary>
        /// Source of the shared state: IsMach3 picks the branch in nearly every method, and
        /// mach3hely is the folder that all copy and delete paths are built on.
        /// </summary>
        private Form1 mainform;

        /// <summary>
        /// Name of the last .m3p file chosen by checknewversion, kept on the instance after the
        /// download.
        /// </summary>
        private string letoltottfajl = "";

        public OSdetect(Form1 mainform)
        {
            this.mainform = mainform;
        }

        /// <summary>
        /// Stores the major and minor numbers from Environment.OSVersion into Oma and Omi; checkOS
        /// reads both, so this call has to come before it or both stay 0 and no OS name is found.
        /// </summary>
        public string checkWinversion()
        {
            System.OperatingSystem osInfo = System.Environment.OSVersion;
            Oma = osInfo.Version.Major;
            Omi = osInfo.Version.Minor;

            return "g";
        }

        /// <summary>
        /// Rebuilds the step table from the OS version and the requested boards, finds the target
        /// folder, and writes the OS line and the numbered steps into lb. The Mach4 branch may show
        /// message boxes and a file dialog, and it can end the application when no Mach4GUI.exe is
        /// chosen.
        /// </summary>
        public void checkOS(ListBox lb, bool UC100, bool UC300, bool UCR200, bool UC400ETH, bool UC300ETH, bool AXBB, bool UCR201)
        {
            // A new array on each call, so flags from an earlier call do not carry over.
            myinstalls = new toinstall[11];
     
            for (int i = 0; i < 8; i++)
            {
                myinstalls[i] = new toinstall();
            }

            // Step 0 gets a different label per branch, matching the two branches of
            // installVC2008.
            if (mainform.IsMach3 == true)
            {
                myinstalls[0].setparams(false, "VC++ redistributable 2008 x86 package");
            }
            else
            {
                myinstalls[0].setparams(false, "VC++ redistributable 2010 x86 and x64 packages");
            }

            myinstalls[1].setparams(false, "Mach3 software");
            myinstalls[2].setparams(false, "Restart computer in testing mode");
            myinstalls[3].setparams(false, "UCX00 USB drivers");
            myinstalls[4].setparams(false, "UC100 plugin");
            myinstalls[5].setparams(false, "UC300 plugin");
            myinstalls[6].setparams(false, "UCR200 plugin");
            myinstalls[7].setparams(false, "UC400ETH plugin");
            myinstalls[8].setparams(false, "UC300ETH plugin");
            myinstalls[9].setparams(false, "AXBB plugin");
            myinstalls[10].setparams(false, "UCR201 plugin");

            // The list is cleared so that repeated calls do not pile up older output.
            lb.Items.Clear();
            lb.Items.Add("Operating system detected:");

            string oprsys = "";

            // In the IsMach3 branch, step 0 is flagged only for major version 5. Versions outside
            // 5.0–5.2 and 6.0–6.2 leave oprsys empty, so the line shows only the bit suffix, for
            // example " -64bit".
            if (mainform.IsMach3 == true)
            {

                if (this.Oma == 6)
                {
                    if (this.Omi == 2)
                    {
                        oprsys += "Windows 8";
                    }

                    if (this.Omi == 1)
                    {
                        oprsys += "Windows 7";
                    }

                    if (this.Omi == 0)
                    {
                        oprsys += "Vista";
                    }
                }


                // For example 5.1 gives "Windows XP" and flags step 0, while 6.1 gives "Windows 7"
                // and leaves step 0 off.
                if (this.Oma == 5)
                {
                    if (this.Omi == 2)
                    {
                        oprsys += "Windows XP";
                        myinstalls[0].setifhavetoinstall(true);
                    }

                    if (this.Omi == 1)
                    {
                        oprsys += "Windows XP";
                        myinstalls[0].setifhavetoinstall(true);
                    }

                    if (this.Omi == 0)
                    {
                        oprsys += "Windows 2000";
                        myinstalls[0].setifhavetoinstall(true);
                    }
                }


                // Only the exact value 32 gives the 32-bit label; any other value of Oarc is shown
                // as 64-bit.
                if (Oarc == 32)
                {
                    oprsys += " -32bit";
                }
                else
                {
                    oprsys += " -64bit";                   
                }

            }
            else //MACH4
            {
                // Same name mapping as above, but here the runtime step is flagged after the
                // checks for every version.
                if (this.Oma == 6)
                {
                    if (this.Omi == 2)
                    {
                        oprsys += "Windows 8";
                    }

                    if (this.Omi == 1)
                    {
                        oprsys += "Windows 7";
                    }

                    if (this.Omi == 0)
                    {
                        oprsys += "Vista";
                    }
                }


                if (this.Oma == 5)
                {
                    if (this.Omi == 2)
                    {
                        oprsys += "Windows XP";
                    }

                    if (this.Omi == 1)
                    {
                        oprsys += "Windows XP";
                    }

                    if (this.Omi == 0)
                    {
                        oprsys += "Windows 2000";
                    }
                }


                if (Oarc == 32)
                {
                    oprsys += " -32bit";
                }
                else
                {
                    oprsys += " -64bit";                
                }

                // In the Mach4 branch step 0 is always flagged, whatever the OS version.
                myinstalls[0].setifhavetoinstall(true);
            }


            lb.Items.Add(oprsys);

            // Each board flag turns on its own plugin step at indexes 4 to 10; index 2 is never
            // flagged in this method.
            if (UC100)
                myinstalls[4].setifhavetoinstall(true);

            if (UC300)
                myinstalls[5].setifhavetoinstall(true);

            if (UCR200)
                myinstalls[6].setifhavetoinstall(true);

            if (UC400ETH)
                myinstalls[7].setifhavetoinstall(true);

            if (UC300ETH)
                myinstalls[8].setifhavetoinstall(true);

            // The shared USB driver step is tied only to UC100 and UC300; UCR201 has its own
            // driver method, installUSBdrivers_UCR201.
            if (UC100 || UC300)
                myinstalls[3].setifhavetoinstall(true);

            if (AXBB)
                myinstalls[9].setifhavetoinstall(true);

            if (UCR201)
                myinstalls[10].setifhavetoinstall(true);


            //Find mach3 files
            bool mach3found = false;

            // Step 1 starts flagged and is cleared only if Mach3.exe is found, first at the path
            // from the registry and then in C:\Mach3.
            if (mainform.IsMach3 == true)
            {
                mainform.mach3hely = "!";
                // konyvtarkeres returns "!" when the registry path is missing or holds no
                // Mach3.exe, so the check below skips a second search of the same place.
                mainform.mach3hely = konyvtarkeres();
                myinstalls[1].setifhavetoinstall(true);

                if ("!" != mainform.mach3hely)
                    mach3found = findmach3exe(mainform.mach3hely);

                // If the fallback also fails, mach3hely is left as "C:\Mach3" and step 1 stays
                // flagged, so the copy methods later aim at that folder.
                if (mach3found == false)
                {
                    mainform.mach3hely = "C:\\Mach3";
                    mach3found = findmach3exe(mainform.mach3hely);
                }

                if (mach3found == true)
                {
                    myinstalls[1].setifhavetoinstall(false);
                }
            }
            else //MACH4
            {
                // Mach4browsed is set before the dialog opens, so later calls skip both the drive
                // scan and the dialog and keep whatever mach3hely already holds.
                if (false == mainform.Mach4browsed)
                {
                    // Drive roots come with a trailing backslash, so the next concatenation gives
                    // paths such as "C:\Mach4Hobby".
                    string[] drivesvec = System.Environment.GetLogicalDrives();

                    bool mach4found = false;
                    for (int i = 0; i < drivesvec.Length; i++)
                    {
                        try
                        {
                            // The loop stops at the first drive whose Mach4Hobby folder holds
                            // Mach4GUI.exe, so later drives are never checked.
                            mach4found = findmach4exe(drivesvec[i] + "Mach4Hobby");

                        }
                        catch (Exception e)
                        {
                        }

                        if (mach4found == true)
                        {
                            mainform.mach3hely = drivesvec[i] + "Mach4Hobby";
                            break;
                        }
                    }

                    // The filter only offers Mach4GUI.exe, but the name is checked again after the
                    // dialog closes; a wrong name or a cancel shows an error and calls
                    // Application.Exit.
                    if (mach4found == false)
                    {
                        MessageBox.Show(mainform, "Mach4 could not be located on any hard drives." + Environment.NewLine + "Please browse the Mach4GUI.exe manually.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Error);

                        OpenFileDialog op = new OpenFileDialog();
                        op.Title = "Open Text File";
                        op.Filter = "Mach4 exe file|Mach4GUI.exe";
                        op.InitialDirectory = "C:\\";

                        mainform.Mach4browsed = true;

                        if (op.ShowDialog() == DialogResult.OK)
                        {
                            if (Path.GetFileName(op.FileName) != "Mach4GUI.exe")
                            {
                                MessageBox.Show(mainform, "Mach4 was not located." + Environment.NewLine + "Please install Mach4 first and run the installer again." + Environment.NewLine + "The installer application will abort now.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                Application.Exit();
                            }

                            // The folder of the chosen exe becomes mach3hely, so the plugin paths
                            // built later point into its Plugins subfolder.
                            mainform.mach3hely = Path.GetDirectoryName(op.FileName);
                        }
                        else
                        {
                            MessageBox.Show(mainform, "Mach4 was not located." + Environment.NewLine + "Please install Mach4 first and run the installer again." + Environment.NewLine + "The installer application will abort now.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            Application.Exit();
                        } 
                    }
                }

                // The Mach4 branch never lists an install step for the host program itself.
                myinstalls[1].setifhavetoinstall(false);
            }

            lb.Items.Add("*********************");
            lb.Items.Add("Steps of installation:");
            lb.Items.Add("---");
            // x counts only the flagged steps, so the numbers have no gaps. For example, a Mach4
            // run with only UC100 lists "1.) VC++ redistributable 2010...", "2.) UCX00 USB
            // drivers" and "3.) UC100 plugin".
            int x = 0;

            for (int i = 0; i < myinstalls.Length; i++)
            {
                if (myinstalls[i].havetoinstall == true)
                {
                    x++;
                    lb.Items.Add(x + ".) " + myinstalls[i].nameofinstallation);
                }
            }
        }


        /// <summary>
        /// Reports whether Mach3.exe lies directly in mach3path, without searching subfolders. Any
        /// exception, such as a missing folder or a null path, gives false.
        /// </summary>
        public bool findmach3exe(string mach3path)
        {
            try
            {
                // GetFiles returns full paths built from mach3path, which is why the comparison
                // below builds the expected path the same way.
                string[] files = Directory.GetFiles(mach3path);

                foreach (string file in files)
                {
                    // Ordinary string equality, so it is case-sensitive: a file listed as
                    // "mach3.exe" would not match.
                    if (file == Path.Combine(mach3path, "Mach3.exe"))
                    {
                        return (true);
                    }
                }

                return (false);

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same test as findmach3exe, but for Mach4GUI.exe. It returns false on any exception, so
        /// the scan in checkOS can call it on drives that cannot be read.
        /// </summary>
        public bool findmach4exe(string mach4path)
        {
            try
            {
                string[] files = Directory.GetFiles(mach4path);

                foreach (string file in files)
                {
                    if (file == Path.Combine(mach4path, "Mach4GUI.exe"))
                    {
                        return (true);
                    }
                }

                return (false);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the Path value under HKLM\SOFTWARE\MACH3\EXE through ModifyRegistry. It returns
        /// that path only when findmach3exe confirms Mach3.exe is there, and "!" in every other
        /// case, including exceptions.
        /// </summary>
        public string konyvtarkeres()
        {
            try
            {
                ModifyRegistry myRegistry = new ModifyRegistry();

                myRegistry.BaseRegistryKey = Microsoft.Win32.Registry.LocalMachine;
                myRegistry.SubKey = "SOFTWARE\\MACH3\\EXE";


                string value = myRegistry.Read("Path");

                // A registry value that points to a folder without the exe is treated the same as
                // a missing value.
                if (findmach3exe(value) == true)
                    return (value);
                else
                    return "!";
            }
            catch (Exception e)
            {
                return "!";
            }
        }

        /// <summary>
        /// Runs the bundled DPInst.exe from the x86 or x64 folder, chosen by Oarc, and waits for
        /// it. An exit code above 1 returns 0. An exit code of 0 or 1, or any exception while
        /// starting, shows a message and ends the process with code -1, so callers only ever see 0
        /// returned.
        /// </summary>
        public int installUSBdrivers(ListBox lb)
        {
            int ret = 0;

            // Each path inside the loop returns or ends the process, so the body runs once.
            while (ret < 1)
            {
                string hiv;

                // Under the application folder, for example: Oarc 32 selects
                // USB_installer\x86\DPInst.exe.
                if (Oarc == 32)
                {
                    hiv = Application.StartupPath + "\\USB_installer\\x86\\DPInst.exe";
                    lb.Items.Add("Installing USB drivers for X86 architecture.");
                    lb.Items.Add("Please wait, this may take some minutes...");
                }
                else
                {
                    hiv = Application.StartupPath + "\\USB_installer\\x64\\DPInst.exe";
                    lb.Items.Add("Installing USB drivers for X64 architecture.");
                    lb.Items.Add("Please wait, this may take some minutes...");
                }

                // Selecting the last item scrolls the list down to it, and -1 then clears the
                // highlight; Refresh repaints before the blocking wait below.
                lb.SelectedIndex = lb.Items.Count - 1;
                lb.SelectedIndex = -1;

                lb.Refresh();
                Process process = new Process();

                // Configure the process using the StartInfo properties.
                process.StartInfo.FileName = hiv;
                // "/LM" is passed to DPInst unchanged.
                process.StartInfo.Arguments = "/LM";

                try
                {
                    process.Close();
                }
                catch
                { }

                try
                {
                    process.Start();

                    process.WaitForExit();

                    ret = process.ExitCode;
                    process.Dispose();

                    // For example, an exit code of 256 returns 0, while 1 takes the abort path.
                    if (ret > 1)
                    {
                        return (0);
                    }
                    else
                    {
                        MessageBox.Show("An error occured in the installation. The application will now abort.");
                        Environment.Exit(-1);
                        return (-1); ;
                    }                  
                }
                catch
                {
                    MessageBox.Show("An error occured in the installation. The application will now abort.");
                    Environment.Exit(-1);
                    return (-1); ;
                }
            }

            return (-1);
        }

        /// <summary>
        /// Same as installUSBdrivers, with the same exit-code rule and the same abort, but it uses
        /// the USB_installer_UCR201 folders and UCR201 messages.
        /// </summary>
        public int installUSBdrivers_UCR201(ListBox lb)
        {
            int ret = 0;

            while (ret < 1)
            {
                string hiv;

                if (Oarc == 32)
                {
                    hiv = Application.StartupPath + "\\USB_installer_UCR201\\x86\\DPInst.exe";
                    lb.Items.Add("Installing UCR201 USB drivers for x86 architecture.");
                    lb.Items.Add("Please wait, this may take some minutes...");
                }
                else
                {
                    hiv = Application.StartupPath + "\\USB_installer_UCR201\\x64\\DPInst.exe";
                    lb.Items.Add("Installing UCR201 USB drivers for x64 architecture.");
                    lb.Items.Add("Please wait, this may take some minutes...");
                }

                lb.SelectedIndex = lb.Items.Count - 1;
                lb.SelectedIndex = -1;

                lb.Refresh();
                Process process = new Process();

                // Configure the process using the StartInfo properties.
                process.StartInfo.FileName = hiv;
                process.StartInfo.Arguments = "/LM";

                try
                {
                    process.Close();
                }
                catch
                { }

                try
                {
                    process.Start();

                    process.WaitForExit();

                    ret = process.ExitCode;
                    process.Dispose();

                    if (ret > 1)
                    {
                        return (0);
                    }
                    else
                    {
                        MessageBox.Show("An error occured in the installation. The application will now abort.");

                        Environment.Exit(-1);
                        return (-1); ;
                    }
                }
                catch
                {
                    MessageBox.Show("An error occured in the installation. The application will now abort.");

                    Environment.Exit(-1);
                    return (-1); ;
                }
            }

            return (-1);
        }

        /// <summary>
        /// Runs the VC++ runtime installers from the Contents folder and waits for each one. The
        /// IsMach3 branch runs the 2008 x86 package with "/q" (quiet). The Mach4 branch runs the
        /// 2010 x86 package and then the x64 package, both with "/passive". Exit codes are not
        /// checked.
        /// </summary>
        public void installVC2008(ListBox lb)
        {
            try
            {
                if (mainform.IsMach3 == true)
                {
                    Process installer = new Process();       // create process (i.e., any process)

                    lb.Items.Add("Installing VC++ 2008 runtime libraries for Windows XP and NT users.");
                    lb.Items.Add("This may take a few minutes, please wait.");

                    installer.StartInfo.FileName = Application.StartupPath + "\\Contents\\vcredist2008_x86.exe";  //set program filepath
                    installer.StartInfo.Arguments = "/q";
                    installer.Start();

                    installer.WaitForExit();
                    installer.Dispose();
                }
                else //MACH4
                {
                    Process installer = new Process();       // create process (i.e., any process)

                    lb.Items.Add("Installing VC++ 2010 x86 runtime libraries.");
                    lb.Items.Add("This may take a few minutes, please wait.");

                    installer.StartInfo.FileName = Application.StartupPath + "\\Contents\\vcredist2010_x86.exe";  //set program filepath
                    installer.StartInfo.Arguments = "/passive";
                    installer.Start();

                    installer.WaitForExit();
                    installer.Dispose();


                    // A new Process is needed because the previous one was disposed.
                    installer = new Process();

                    lb.Items.Add("Installing VC++ 2010 x64 runtime libraries.");
                    lb.Items.Add("This may take a few minutes, please wait.");
                    
                    installer.StartInfo.FileName = Application.StartupPath + "\\Contents\\vcredist2010_x64.exe";  //set program filepath
                    installer.StartInfo.Arguments = "/passive";
                    installer.Start();

                    installer.WaitForExit();
                    installer.Dispose();
                }
            }
            catch
            {
                // Any exception, for example a missing installer, is swallowed after a 2 second
                // pause. In the Mach4 branch, an exception from the x86 run also skips the x64
                // run.
                Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Runs the bundled Mach3 setup program with no arguments, so the user goes through its own
        /// dialogs. This call blocks until that setup exits, and start errors are swallowed after a
        /// 2 second pause.
        /// </summary>
        public void installMach3(ListBox lb)
        {
            try
            {
                Process installer = new Process();       // create process (i.e., any process)

                lb.Items.Add("Installing Mach3 software");

                installer.StartInfo.FileName = Application.StartupPath + "\\Contents\\Mach3Version3.043.066.exe";  //set program filepath
                installer.StartInfo.Arguments = "";
                installer.Start();

                installer.WaitForExit();
                installer.Dispose();

            }
            catch
            {
                Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Scans mach3hely\Plugins for file names containing pluginprename and returns whether any
        /// matched; files are removed only when deletefiles is true, so false turns it into a check
        /// only. The copy methods below call File.Copy without overwrite, which throws when the
        /// target exists, so a delete pass has to come before them.
        /// </summary>
        public bool deleteoldplugins(bool deletefiles, string pluginprename, ListBox lb)
        {
            lb.Items.Add("---");

            if (mainform.IsMach3 == true)
            {
                lb.Items.Add("Deleting old " + pluginprename + " plugins from Mach3 folder.");
            }
            else
            {
                lb.Items.Add("Deleting old " + pluginprename + " plugins from Mach4 folder.");
            }

            bool csinalt = false;

            // Not guarded: a missing Plugins folder or an invalid mach3hely throws to the caller.
            string[] files = Directory.GetFiles(mainform.mach3hely + "\\Plugins");
            foreach (string filename in files)
            {
                // A plain substring match on the name: "UC100" matches "UC100.dll", "UC100.sig"
                // and "UC100.m4pw", and also any other name containing it.
                if (Path.GetFileName(filename).Contains(pluginprename) == true)
                {
                    csinalt = true;

                    if (deletefiles == true)
                    {
                        try
                        {
                            File.Delete(filename);
                        }
                        catch
                        {
                            // A file that cannot be deleted ends the process with code -1 straight
                            // away, without a message.
                            Environment.Exit(-1);
                        }                   
                    }
                }
            }

            // True if at least one name matched, whether or not it was deleted.
            return (csinalt);
        }

        /// <summary>
        /// Puts the UC100 plugin into mach3hely\Plugins. With internetrol false it copies the
        /// bundled files from Contents; otherwise it copies from the temporary folder filled by
        /// checknewversion. In the IsMach3 branch it writes one dll named after fileneve. The Mach4
        /// branch copies the fixed .sig and .m4pw pair, and does so only when fileneve contains
        /// "UC100".
        /// </summary>
        public void copynewUC100plugin(string fileneve, ListBox lb, bool internetrol)
        {
            if (internetrol == false) //prepacked files
            {
                if (mainform.IsMach3 == true)
                {
                    // The source is always UC100.dll while the target takes fileneve as its name,
                    // so the caller decides the name on disk.
                    File.Copy(Application.StartupPath + "\\Contents\\UC100.dll", mainform.mach3hely + "\\Plugins\\" + fileneve);
                    lb.Items.Add("Copying prepacked UC100 plugin: " + fileneve);
                }
                else
                {
                    if (fileneve.Contains("UC100"))
                    {
                        File.Copy(Application.StartupPath + "\\Contents\\Mach4\\UC100.sig", mainform.mach3hely + "\\Plugins\\UC100.sig");
                        File.Copy(Application.StartupPath + "\\Contents\\Mach4\\UC100.m4pw", mainform.mach3hely + "\\Plugins\\UC100.m4pw");

                        lb.Items.Add("Copying prepacked UC100 plugin: UC100.sig and UC100.m4pw");
                    }
                }

            }
            else //internet plugin copy - .m3p to dll!
            {
                // Turns the downloaded name into a dll name. For example, "UC100_2_5.m3p" becomes
                // "UC100_2_5_m3p" and then "UC100_2_5.dll". Names with no ".m3p" ending are left
                // as underscores only.
                StringBuilder sb = new StringBuilder();
                sb.Append(fileneve);
                sb.Replace(".", "_");
                sb.Replace("_m3p", ".dll");
                string dllname = sb.ToString();

                if (mainform.IsMach3 == true)
                {
                    // The source is the .m3p file as downloaded; only the copy in Plugins gets the
                    // .dll name.
                    File.Copy(Application.StartupPath + "\\temporary\\" + fileneve, mainform.mach3hely + "\\Plugins\\" + dllname);
                    lb.Items.Add("Copying downloaded UC100 plugin: " + fileneve);
                }
                else
                {
                    if (fileneve.Contains("UC100"))
                    {
                        File.Copy(Application.StartupPath + "\\temporary\\UC100.sig", mainform.mach3hely + "\\Plugins\\UC100.sig");
                        File.Copy(Application.StartupPath + "\\temporary\\UC100.m4pw", mainform.mach3hely + "\\Plugins\\UC100.m4pw");

                        lb.Items.Add("Copying downloaded UC100 plugin: UC100.sig and UC100.m4pw");
                    }
                }
            }
        }

        /// <summary>
        /// Same as the UC100 copy but with no IsMach3 branch, so the dll named by fileneve, or its
        /// .m3p-to-.dll conversion, is always written to Plugins.
        /// </summary>
        public void copynewUC300plugin(string fileneve, ListBox lb, bool internetrol)
        {
            if (internetrol == false) //prepacked files
            {
                File.Copy(Application.StartupPath + "\\Contents\\UC300.dll", mainform.mach3hely + "\\Plugins\\" + fileneve);
                lb.Items.Add("Copying prepacked UC300 plugin: " + fileneve);
            }
            else //internet plugin copy - .m3p to dll!
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(fileneve);
                sb.Replace(".", "_");
                sb.Replace("_m3p", ".dll");
                string dllname = sb.ToString();

                File.Copy(Application.StartupPath + "\\temporary\\" + fileneve, mainform.mach3hely + "\\Plugins\\" + dllname);
                lb.Items.Add("Copying downloaded UC300 plugin: " + fileneve);
            }
        }

        /// <summary>
        /// Copies the UCR200 dll the same way as copynewUC300plugin, with no separate Mach4
        /// handling.
        /// </summary>
        public void copynewUCR200plugin(string fileneve, ListBox lb, bool internetrol)
        {
            if (internetrol == false) //prepacked files
            {
                File.Copy(Application.StartupPath + "\\Contents\\UCR200.dll", mainform.mach3hely + "\\Plugins\\" + fileneve);
                lb.Items.Add("Copying prepacked UCR200 plugin: " + fileneve);
            }
            else //internet plugin copy - .m3p to dll!
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(fileneve);
                sb.Replace(".", "_");
                sb.Replace("_m3p", ".dll");
                string dllname = sb.ToString();

                File.Copy(Application.StartupPath + "\\temporary\\" + fileneve, mainform.mach3hely + "\\Plugins\\" + dllname);
                lb.Items.Add("Copying downloaded UCR200 plugin: " + fileneve);
            }
        }

        /// <summary>
        /// Copies the UCR201 dll the same way as copynewUC300plugin, with no separate Mach4
        /// handling.
        /// </summary>
        public void copynewUCR201plugin(string fileneve, ListBox lb, bool internetrol)
        {
            if (internetrol == false) //prepacked files
            {
                File.Copy(Application.StartupPath + "\\Contents\\UCR201.dll", mainform.mach3hely + "\\Plugins\\" + fileneve);
                lb.Items.Add("Copying prepacked UCR201 plugin: " + fileneve);
            }
            else //internet plugin copy - .m3p to dll!
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(fileneve);
                sb.Replace(".", "_");
                sb.Replace("_m3p", ".dll");
                string dllname = sb.ToString();

                File.Copy(Application.StartupPath + "\\temporary\\" + fileneve, mainform.mach3hely + "\\Plugins\\" + dllname);
                lb.Items.Add("Copying downloaded UCR201 plugin: " + fileneve);
            }
        }

        /// <summary>
        /// Follows the pattern of copynewUC100plugin for UC400ETH. The Mach4 branch copies the
        /// UC400ETH.sig and UC400ETH.m4pw pair only when fileneve contains "UC400ETH"; otherwise it
        /// copies and logs nothing.
        /// </summary>
        public void copynewUC400ETHplugin(string fileneve, ListBox lb, bool internetrol)
        {
            if (internetrol == false) //prepacked files
            {
                if (mainform.IsMach3 == true)
                {
                    File.Copy(Application.StartupPath + "\\Contents\\UC400ETH.dll", mainform.mach3hely + "\\Plugins\\" + fileneve);
                    lb.Items.Add("Copying prepacked UC400ETH plugin: " + fileneve);
                }
                else
                {
                    if (fileneve.Contains("UC400ETH"))
                    {
                        File.Copy(Application.StartupPath + "\\Contents\\Mach4\\UC400ETH.sig", mainform.mach3hely + "\\Plugins\\UC400ETH.sig");
                        File.Copy(Application.StartupPath + "\\Contents\\Mach4\\UC400ETH.m4pw", mainform.mach3hely + "\\Plugins\\UC400ETH.m4pw");

                        lb.Items.Add("Copying prepacked UC400ETH plugin: UC400ETH.sig and UC400ETH.m4pw");
                    }
                }
            }
            else //internet plugin copy - .m3p to dll!
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(fileneve);
                sb.Replace(".", "_");
                sb.Replace("_m3p", ".dll");
                string dllname = sb.ToString();

                if (mainform.IsMach3 == true)
                {
                    File.Copy(Application.StartupPath + "\\temporary\\" + fileneve, mainform.mach3hely + "\\Plugins\\" + dllname);
                    lb.Items.Add("Copying downloaded UC400ETH plugin: " + fileneve);
                }
                else
                {
                    if (fileneve.Contains("UC400ETH"))
                    {
                        File.Copy(Application.StartupPath + "\\temporary\\UC400ETH.sig", mainform.mach3hely + "\\Plugins\\UC400ETH.sig");
                        File.Copy(Application.StartupPath + "\\temporary\\UC400ETH.m4pw", mainform.mach3hely + "\\Plugins\\UC400ETH.m4pw");

                        lb.Items.Add("Copying downloaded UC400ETH plugin: UC400ETH.sig and UC400ETH.m4pw");
                    }
                }
            }
        }

        /// <summary>
        /// Follows the pattern of copynewUC100plugin for UC300ETH: a dll in the IsMach3 branch, and
        /// in the Mach4 branch the UC300ETH .sig and .m4pw pair when fileneve contains "UC300ETH".
        /// </summary>
        public void copynewUC300ETHplugin(string fileneve, ListBox lb, bool internetrol)
        {
            if (internetrol == false) //prepacked files
            {
                if (mainform.IsMach3 == true)
                {
                    File.Copy(Application.StartupPath + "\\Contents\\UC300ETH.dll", mainform.mach3hely + "\\Plugins\\" + fileneve);
                    lb.Items.Add("Copying prepacked UC300ETH plugin: " + fileneve);
                }
                else
                {
                    if (fileneve.Contains("UC300ETH"))
                    {
                        File.Copy(Application.StartupPath + "\\Contents\\Mach4\\UC300ETH.sig", mainform.mach3hely + "\\Plugins\\UC300ETH.sig");
                        File.Copy(Application.StartupPath + "\\Contents\\Mach4\\UC300ETH.m4pw", mainform.mach3hely + "\\Plugins\\UC300ETH.m4pw");

                        lb.Items.Add("Copying prepacked UC300ETH plugin: UC300ETH.sig and UC300ETH.m4pw");
                    }
                }
            }
            else //internet plugin copy - .m3p to dll!
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(fileneve);
                sb.Replace(".", "_");
                sb.Replace("_m3p", ".dll");
                string dllname = sb.ToString();

                if (mainform.IsMach3 == true)
                {
                    File.Copy(Application.StartupPath + "\\temporary\\" + fileneve, mainform.mach3hely + "\\Plugins\\" + dllname);
                    lb.Items.Add("Copying downloaded UC300ETH plugin: " + fileneve);
                }
                else
                {
                    if (fileneve.Contains("UC300ETH"))
                    {
                        File.Copy(Application.StartupPath + "\\temporary\\UC300ETH.sig", mainform.mach3hely + "\\Plugins\\UC300ETH.sig");
                        File.Copy(Application.StartupPath + "\\temporary\\UC300ETH.m4pw", mainform.mach3hely + "\\Plugins\\UC300ETH.m4pw");

                        lb.Items.Add("Copying downloaded UC300ETH plugin: UC300ETH.sig and UC300ETH.m4pw");
                    }
                }
            }
        }

        /// <summary>
        /// Follows the pattern of copynewUC100plugin for AXBB: a dll in the IsMach3 branch, and in
        /// the Mach4 branch the AXBB .sig and .m4pw pair when fileneve contains "AXBB".
        /// </summary>
        public void copynewAXBBplugin(string fileneve, ListBox lb, bool internetrol)
        {
            if (internetrol == false) //prepacked files
            {
                if (mainform.IsMach3 == true)
                {
                    File.Copy(Application.StartupPath + "\\Contents\\AXBB.dll", mainform.mach3hely + "\\Plugins\\" + fileneve);
                    lb.Items.Add("Copying prepacked AXBB plugin: " + fileneve);
                }
                else
                {
                    if (fileneve.Contains("AXBB"))
                    {
                        File.Copy(Application.StartupPath + "\\Contents\\Mach4\\AXBB.sig", mainform.mach3hely + "\\Plugins\\AXBB.sig");
                        File.Copy(Application.StartupPath + "\\Contents\\Mach4\\AXBB.m4pw", mainform.mach3hely + "\\Plugins\\AXBB.m4pw");

                        lb.Items.Add("Copying prepacked AXBB plugin: AXBB.sig and AXBB.m4pw");
                    }
                }
            }
            else //internet plugin copy - .m3p to dll!
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(fileneve);
                sb.Replace(".", "_");
                sb.Replace("_m3p", ".dll");
                string dllname = sb.ToString();

                if (mainform.IsMach3 == true)
                {
                    File.Copy(Application.StartupPath + "\\temporary\\" + fileneve, mainform.mach3hely + "\\Plugins\\" + dllname);
                    lb.Items.Add("Copying downloaded AXBB plugin: " + fileneve);
                }
                else
                {
                    if (fileneve.Contains("AXBB"))
                    {
                        File.Copy(Application.StartupPath + "\\temporary\\AXBB.sig", mainform.mach3hely + "\\Plugins\\AXBB.sig");
                        File.Copy(Application.StartupPath + "\\temporary\\AXBB.m4pw", mainform.mach3hely + "\\Plugins\\AXBB.m4pw");

                        lb.Items.Add("Copying downloaded AXBB plugin: AXBB.sig and AXBB.m4pw");
                    }
                }
            }
        }

        /// <summary>
        /// Installs UCxxx_utility.exe and ftd2xx.dll into Plugins\ValbeFen_Util, clearing old
        /// copies first because File.Copy here does not overwrite. Failures only add a ListBox line
        /// and never stop the installer.
        /// </summary>
        public void CopyUtility(ListBox lb)
        {
            try
            {
                // CreateDirectory does nothing when the folder already exists, and File.Delete
                // does not throw for a missing file, so a first install passes through this block.
                Directory.CreateDirectory(mainform.mach3hely + "\\Plugins\\ValbeFen_Util");
                File.Delete(mainform.mach3hely + "\\Plugins\\ValbeFen_Util\\UCxxx_utility.exe");
                File.Delete(mainform.mach3hely + "\\Plugins\\ValbeFen_Util\\ftd2xx.dll");
            }
            catch
            {
                //do nothing
            }


            // If the first copy fails, the second is skipped and only the failure line is added.
            try
            {
                File.Copy(Application.StartupPath + "\\Contents\\UCxxx_utility.exe", mainform.mach3hely + "\\Plugins\\ValbeFen_Util\\UCxxx_utility.exe");
                File.Copy(Application.StartupPath + "\\Contents\\ftd2xx.dll", mainform.mach3hely + "\\Plugins\\ValbeFen_Util\\ftd2xx.dll");
                lb.Items.Add("Copying UCxxx_utility.exe application.");
            }
            catch
            {
                lb.Items.Add("Failed to copy UCxxx_utility.exe application.");
            }
        }

        /// <summary>
        /// Downloads version.txt, takes line number `lines` as the plugin version, and downloads
        /// that plugin. It returns the built .m3p name on success and "!" followed by the exception
        /// message on any failure, adding "No internet connection found!" to lb each time. Callers
        /// can tell the two results apart by the leading "!".
        /// </summary>
        public string checknewversion(int lines, ListBox lb)
        {
            // The temporary folder under the application folder is the shared drop point that the
            // copy methods read from when internetrol is true.
            string hol = Application.StartupPath + "\\temporary\\version.txt";
            string ujverzio = "";

            // The old file is removed first; an IOException here is reported through the same
            // message and "!" return as a failed download.
            if (File.Exists(hol))
            {
                try
                {
                    File.Delete(hol);
                }
                catch (System.IO.IOException ex)
                {
                    lb.Items.Add("No internet connection found!");
                    return "!" + ex.Message;
                }
            }


            try
            {
                WebClient myWebClient = new System.Net.WebClient();
                // A null proxy makes WebClient connect directly instead of using the system proxy
                // settings.
                myWebClient.Proxy = null;
                myWebClient.DownloadFile("https://www.plugin-downloads.example/download/version.txt", hol);
            }
            catch (Exception ex)
            {
                lb.Items.Add("No internet connection found!");
                return "!" + ex.Message;
            }

            try
            {
                using (StreamReader reader = new StreamReader(Application.StartupPath + "\\temporary\\version.txt"))
                {
                    // Each ReadLine replaces the last, so only line `lines` is kept. For example,
                    // lines = 3 keeps the third line. If lines is 0, or the file is shorter, the
                    // value is empty or null and the name built below is just ".m3p".
                    for (int i = 0; i < lines; i++)
                    {
                        ujverzio = reader.ReadLine();
                    }
                }
            }
            catch (Exception ex)
            {
                lb.Items.Add("No internet connection found!");
                return "!" + ex.Message;
            }

            // Dots become underscores and ".m3p" is added, so a line such as "UC300.2.5" gives
            // "UC300_2_5.m3p", which the copy methods later turn into "UC300_2_5.dll".
            StringBuilder sb = new StringBuilder();
            sb.Append(ujverzio);
            sb.Replace(".", "_");
            sb.Append(".m3p");

            // The name is kept on the instance as well as returned.
            letoltottfajl = sb.ToString();


            try
            {
                WebClient myWebClient = new System.Net.WebClient();
                myWebClient.Proxy = null;

                // The IsMach3 branch downloads the .m3p named above. The Mach4 branch downloads
                // only fixed .sig and .m4pw pairs, chosen by which board name the .m3p name
                // contains, and never the .m3p itself.
                if (mainform.IsMach3 == true)
                {
                    myWebClient.DownloadFile("https://www.plugin-downloads.example/download/" + sb.ToString(), Application.StartupPath + "\\temporary\\" + sb.ToString());
                }
                else //Mach4
                {
                    //UC100.m3p = UC100.sig + UC100.m4pw

                    if (sb.ToString().Contains("UC100") == true)
                    {
                        // These fixed file names are the ones the Mach4 branches of the copy
                        // methods read from the temporary folder.
                        myWebClient.DownloadFile("https://www.plugin-downloads.example/download/UC100.sig", Application.StartupPath + "\\temporary\\UC100.sig");
                        myWebClient.DownloadFile("https://www.plugin-downloads.example/download/UC100.m4pw", Application.StartupPath + "\\temporary\\UC100.m4pw");
                    }

                    if (sb.ToString().Contains("UC400ETH") == true)
                    {
                        myWebClient.DownloadFile("https://www.plugin-downloads.example/download/UC400ETH.sig", Application.StartupPath + "\\temporary\\UC400ETH.sig");
                        myWebClient.DownloadFile("https://www.plugin-downloads.example/download/UC400ETH.m4pw", Application.StartupPath + "\\temporary\\UC400ETH.m4pw");
                    }

                    if (sb.ToString().Contains("UC300ETH") == true)
                    {
                        myWebClient.DownloadFile("https://www.plugin-downloads.example/download/UC300ETH.sig", Application.StartupPath + "\\temporary\\UC300ETH.sig");
                        myWebClient.DownloadFile("https://www.plugin-downloads.example/download/UC300ETH.m4pw", Application.StartupPath + "\\temporary\\UC300ETH.m4pw");
                    }

                    if (sb.ToString().Contains("AXBB") == true)
                    {
                        myWebClient.DownloadFile("https://www.plugin-downloads.example/download/AXBB.sig", Application.StartupPath + "\\temporary\\AXBB.sig");
                        myWebClient.DownloadFile("https://www.plugin-downloads.example/download/AXBB.m4pw", Application.StartupPath + "\\temporary\\AXBB.m4pw");
                    }                    
                }
            }
            catch (Exception ex)
            {
                // A failure on any one download, including the second file of a pair, takes this
                // path, and the files already downloaded stay in the temporary folder.
                lb.Items.Add("No internet connection found!");
                return "!" + ex.Message;
            }

            // This line is added only after all downloads have finished.
            lb.Items.Add("Downloading new plugin from internet...");

            // Callers pass this name back as fileneve with internetrol true, so that the copy
            // methods find the file in the temporary folder.
            return sb.ToString();
        }
    }

}
