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

        private void radioButtonMach3_CheckedChanged(object sender, EventArgs e)
        {
            IsMach3 = radioButtonMach3.Checked;

            //Mach4 files are only for UC100, UC400ETH, UC300ETH and AXBB
            if (IsMach3 == false)
            {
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
    }
}
