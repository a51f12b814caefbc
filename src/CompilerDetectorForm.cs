/*
 * Builds the main window and drives the whole detection. The static constructor routes each
 * message source's MsgEvent into ShowMessage, which writes to both the tree (through MsgWdw) and
 * the log. When the window is shown, Run loads the catalog and runs each detector through Detect,
 * GetConflicts and Display in a fixed order. It then writes the product list and the compatibility
 * file. Closing the window cleans up the log and detaches the tree.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace UtilityCommon
{
    /// <summary>
    /// The main window: a message tree that shows the report of the detection run, which starts
    /// once the window is shown. Every message also goes to the log file.
    /// </summary>
    public class CompilerDetectorForm : Form
    {
        public static int ExitCode { get; set; }

        public static readonly string CatalogFileName = "Released_Software.xml";

        private readonly TreeView Messages = new TreeView();
        private static readonly FileLogLocal Log = new FileLogLocal
        {
            UserSubFolder = "CompilerDetector",
            UserFileName = "CompilerDetector.txt",
        };

        static CompilerDetectorForm()
        {
            // Runs once, before the first instance, so these subscriptions are never doubled
            // however many windows are created.
            BaseInfo.MsgEvent += ShowMessage;
            BaseMessaging.MsgEvent += ShowMessage;
            InstalledPrograms.MsgEvent += ShowMessage;
            PyManager.MsgEvent += ShowMessage;
            VisualStudioMasterMgr.MsgEvent += ShowMessage;
            VisualStudioMgr.MsgEvent += ShowMessage;
            VisualStudio20xxMgr.MsgEvent += ShowMessage;
            IntelFortranClassicMgr.MsgEvent += ShowMessage;
            IntelFortranIfxMgr.MsgEvent += ShowMessage;
            GFortranMgr.MsgEvent += ShowMessage;
            MatlabMgr.MsgEvent += ShowMessage;
            ProductsList.MsgEvent += ShowMessage;
            BaseDataTable.MsgEvent += ShowMessage;
        }

        public CompilerDetectorForm(string[] args)
        {
            Text = "Compiler Detector";
            Width = 900;
            Height = 700;

            Messages.Dock = DockStyle.Fill;
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&Save messages...", null, SaveMessages_Click);
            menu.Items.Add(file);
            // The tree is added before the menu so the menu docks at the top first and the
            // fill-docked tree takes the rest.
            Controls.Add(Messages);
            Controls.Add(menu);
            MainMenuStrip = menu;
            MsgWdw.ConnectTo(Messages);

            // Initialized here so the log exists before Run sends its first message.
            Log.Initialize();

            // Run executes on the UI thread once the window has appeared, so the window is visible
            // while detection blocks it; detectors call Refresh to let it repaint.
            Shown += delegate { Run(); };
        }

        /// <summary>
        /// Each message goes to the tree and to the log.
        /// </summary>
        private static void ShowMessage(object sender, MsgEventArgs args)
        {
            MsgWdw.Add(sender, args);
            Log.Add(sender, args);
        }

        private void Run()
        {
            ShowMessage(this, new MsgEventArgs(MsgCategory.Info, "Development tools installed on " + Environment.MachineName, true));
            // Loaded first because MatlabInfo takes its release names, and CompatibilityInfo its
            // compatibility lists, from these catalogs.
            LoadCatalog();

            InstalledPrograms.AutoDetectPrograms();
            IMedic[] medics =
            {
                new PowerShellInfo(), new PyManager(), new VisualStudioMasterMgr(),
                new IntelFortranClassicMgr(), new IntelFortranIfxMgr(), new GFortranMgr(), new MatlabMgr(),
            };
            // Each detector finishes all three steps before the next starts, so its messages stay
            // grouped in the report.
            foreach (IMedic medic in medics)
            {
                medic.Detect();
                medic.GetConflicts();
                medic.Display();
            }

            // The program file's last write time, as local text, is passed to
            // ProductsList.Generate. A failure here is not caught in Run.
            ProductsList.Save(ProductsList.Generate(File.GetLastWriteTime(Application.ExecutablePath).ToString()));
            // Any failure building or writing the compatibility file becomes an error message
            // instead of ending the run.
            try
            {
                CompatibilityInfo.Save(CompatibilityInfo.Generate());
            }
            catch (Exception ex)
            {
                ShowMessage(this, new MsgEventArgs(MsgCategory.Error, "Unable to save " + CompatibilityInfo.FILENAME + ". " + ex.Message));
            }
        }

        /// <summary>
        /// Loads the release catalog that ships beside the program. A missing or broken file is
        /// reported; MATLAB then keeps its built-in list.
        /// </summary>
        private void LoadCatalog()
        {
            string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CatalogFileName);
            // Each catalog loads in its own try, so a failure in the Intel part still lets MATLAB
            // load.
            try
            {
                IntelReleases.Initialize(fileName);
            }
            catch (Exception ex)
            {
                ShowMessage(this, new MsgEventArgs(MsgCategory.Error, ex.Message));
            }
            try
            {
                MatlabReleases.Initialize(fileName);
            }
            catch (Exception ex)
            {
                ShowMessage(this, new MsgEventArgs(MsgCategory.Error, ex.Message));
            }
        }

        private void SaveMessages_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    MsgWdw.Save(dialog.FileName, false);
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Cleans up the log and detaches the tree from MsgWdw; ExitCode is set to 0 on every
            // close.
            Log.Cleanup();
            MsgWdw.Disconnect();
            ExitCode = 0;
            base.OnFormClosed(e);
        }
    }
}
