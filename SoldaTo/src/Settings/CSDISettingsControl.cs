/*
 * Binds a CSDI parser's settings to three pairs of radio buttons. SetupParser must run first; then
 * UpdateUI copies values into the buttons, and UpdateParser copies the user's choices back.
 */
using System.Windows.Forms;

namespace SoldaTo.Settings
{
    public partial class CSDISettingsControl : UserControl, ISettingsControl
    {
        private CSDISettingsParser Parser { get; set; }

        public CSDISettingsControl()
        {
            InitializeComponent();
        }

        public void SetupParser(SettingsParser parser)
        {
            // The as cast gives null for any parser that is not a CSDISettingsParser.
            Parser = parser as CSDISettingsParser;
        }

        public void UpdateUI()
        {
            // Both buttons of each pair are set explicitly, so each pair shows the value whatever
            // was checked before.
            radioModeSlave.Checked = Parser.Info.SlaveMode;
            radioModeMaster.Checked = !Parser.Info.SlaveMode;
            
            radioEsbOn.Checked = Parser.Info.ESB;
            radioEsbOff.Checked = !Parser.Info.ESB;

            radioAddOn.Checked = Parser.Info.AdditionalParam;
            radioAddOff.Checked = !Parser.Info.AdditionalParam;
        }

        public void UpdateParser()
        {
            Parser.Info.SlaveMode = radioModeSlave.Checked;
            Parser.Info.ESB = radioEsbOn.Checked;
            Parser.Info.AdditionalParam = radioAddOn.Checked;
        }     
    }
}
