/*
 * Lets the user pick the Mach3 or Mach4 target and the devices, lists the resulting installation
 * steps, and runs them on Install. Load creates the OSdetect helper, which every handler shares
 * through myOS, so Load must run before any handler. Every change of target or device rebuilds the
 * list through refreshsteps. The Install click then runs each step whose myinstalls entry is
 * flagged.
 */
using System;
using System.Windows.Forms;

namespace UC100plugininstaller
{
    public partial class Form1 : Form
    {
        public bool IsMach3 = true;
        public string mach3hely = "!";
        public bool Mach4browsed = false;

        private OSdetect myOS;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // The Windows version is checked and Oarc is set before refreshsteps runs, so the
            // first step list is built with both already known.
            myOS = new OSdetect(this);
            myOS.checkWinversion();

            if (Environment.Is64BitOperatingSystem == true)
            {
                myOS.Oarc = 64;
            }
            else
            {
                myOS.Oarc = 32;
            }

            refreshsteps();
        }

        private void refreshsteps()
        {
            myOS.checkOS(listBox1, checkBoxUC100.Checked, checkBoxUC300.Checked, checkBoxUCR200.Checked, checkBoxUC400ETH.Checked, checkBoxUC300ETH.Checked, checkBoxAXBB.Checked, checkBoxUCR201.Checked);
        }

        /// <summary>
        /// Only the Mach3 button is wired to this handler, but choosing Mach4 unchecks Mach3, so it
        /// runs on both switches.
        /// </summary>
        private void radioButtonMach3_CheckedChanged(object sender, EventArgs e)
        {
            IsMach3 = radioButtonMach3.Checked;

            //Mach4 files are only for UC100, UC400ETH, UC300ETH and AXBB
            if (IsMach3 == false)
            {
                // Each uncheck fires checkBox_CheckedChanged, so the list may be rebuilt several
                // times; the final refreshsteps below still runs when none of these boxes was
                // checked.
                checkBoxUC300.Checked = false;
                checkBoxUCR200.Checked = false;
                checkBoxUCR201.Checked = false;
            }

            checkBoxUC300.Enabled = IsMach3;
            checkBoxUCR200.Enabled = IsMach3;
            checkBoxUCR201.Enabled = IsMach3;

            refreshsteps();
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            refreshsteps();
        }

        private void buttonInstall_Click(object sender, EventArgs e)
        {
            // Steps run in this fixed order. Indices 4 to 10 follow the device checkboxes, and the
            // utility copy at the end runs on every click.
            if (myOS.myinstalls[0].havetoinstall == true)
            {
                myOS.installVC2008(listBox1);
            }

            if (myOS.myinstalls[1].havetoinstall == true)
            {
                myOS.installMach3(listBox1);
            }

            if (myOS.myinstalls[3].havetoinstall == true)
            {
                myOS.installUSBdrivers(listBox1);
            }

            if (myOS.myinstalls[4].havetoinstall == true)
            {
                installplugin("UC100", 1, myOS.copynewUC100plugin);
            }

            if (myOS.myinstalls[5].havetoinstall == true)
            {
                installplugin("UC300", 2, myOS.copynewUC300plugin);
            }

            if (myOS.myinstalls[6].havetoinstall == true)
            {
                installplugin("UCR200", 3, myOS.copynewUCR200plugin);
            }

            if (myOS.myinstalls[7].havetoinstall == true)
            {
                installplugin("UC400ETH", 4, myOS.copynewUC400ETHplugin);
            }

            if (myOS.myinstalls[8].havetoinstall == true)
            {
                installplugin("UC300ETH", 5, myOS.copynewUC300ETHplugin);
            }

            if (myOS.myinstalls[9].havetoinstall == true)
            {
                installplugin("AXBB", 6, myOS.copynewAXBBplugin);
            }

            if (myOS.myinstalls[10].havetoinstall == true)
            {
                installplugin("UCR201", 7, myOS.copynewUCR201plugin);
                myOS.installUSBdrivers_UCR201(listBox1);
            }

            myOS.CopyUtility(listBox1);
        }

        //line: the plugin's line in version.txt, in the device order of checkOS
        private void installplugin(string name, int line, Action<string, ListBox, bool> copynew)
        {
            myOS.deleteoldplugins(true, name, listBox1);

            string answer = myOS.checknewversion(line, listBox1);

            // An answer starting with "!" copies the bundled name + ".dll" with the flag false, as
            // in the offline test. Any other answer is a newer file name, which is copied with the
            // flag true.
            if (answer.StartsWith("!"))
            {
                copynew(name + ".dll", listBox1, false);
            }
            else
            {
                copynew(answer, listBox1, true);
            }
        }
    }
}
