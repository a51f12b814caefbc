/*
 * Shows program messages as flat rows in a WinForms TreeView. Initialize builds fonts, and
 * ConnectTo binds a control and its key and mouse handlers. Add(MsgEventArgs) either runs a
 * command (clear, update batching, visibility) or splits message text into coloured rows,
 * re-posting itself with BeginInvoke when called off the UI thread. A nesting counter shared by
 * BeginUpdate and EndUpdate holds off redraws during batches. Bold rows go to BookmarkMgr for the
 * F1 menu, F3 cycles through error-coloured rows, and a right-clicked row hands its link to
 * ActionMgr. Most failures are swallowed, with the first kept in SavedException, while Initialize
 * and Save let exceptions reach the caller.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

namespace UtilityCommon
{
    public class MsgWdw
    {
        // Private members of the message window class
        private static char[] LineSeparators = new [] { '\n', '\r' };
        /// <summary>
        /// The control that every display method works on. It is set only by ConnectTo and stays
        /// set after Disconnect. Methods that read Viewer.InvokeRequired outside a try block, such
        /// as Add and Clear, need ConnectTo to have run first.
        /// </summary>
        private static TreeView Viewer = null;
        /// <summary>
        /// Bold node made in Initialize and returned by GetHeader for every message class.
        /// </summary>
        private static TreeNode MiscMsgs = null;
        private static Font HeaderFont = null;
        private static Font NormalFont = null;
        /// <summary>
        /// Replaced in ConnectTo by the control's own ForeColor. The private Add compares row
        /// colours with it when choosing the info icon.
        /// </summary>
        private static Color NormalColor = Color.Black;
        private static readonly Color HintColor = Color.MediumBlue;
        private static readonly Color DebugColor = Color.Gray;
        private static readonly Color CautionColor = Color.Orange;
        private static readonly Color ErrorColor = Color.Red;
        private static readonly Color CategoryColor = Color.Magenta;
        /// <summary>
        /// Set once by Initialize. Most methods return early while it is false.
        /// </summary>
        private static bool IsInitialized = false;
        /// <summary>
        /// Cleared by Disconnect, which turns BeginUpdate, EndUpdate and Visible into no-ops and
        /// lets ConnectTo bind a control again.
        /// </summary>
        private static bool IsConnected = false;
        /// <summary>
        /// True while the outermost BeginUpdate is open. Add(MsgEventArgs) then skips its
        /// per-message Update, so a batch repaints once at the end.
        /// </summary>
        private static bool UpdateBlocked = false;
        /// <summary>
        /// Image count from the last accepted SetImages call. Icon indexes 1, 2 and 3 are used only
        /// when the list holds at least 2, 3 and 4 images respectively.
        /// </summary>
        private static int nImages = 0;
        public static bool EnableImages = false;
        /// <summary>
        /// Prefix put before every row of a message when AutoTimeStamp is on: the date, a 24-hour
        /// time and two spaces. The Ms form adds one fractional digit, tenths of a second.
        /// </summary>
        private static readonly string TimeStampFormat = "yyyy.MM.dd HH:mm:ss  ";
        private static readonly string TimeStampFormatMs = "yyyy.MM.dd HH:mm:ss.f  ";
        /// <summary>
        /// Row index of the last error found by F3; the next search starts one row after it. It is
        /// reset to 0 by Ctrl+Home and by a ClearAll command.
        /// </summary>
        private static int LastSearchIndex = 0;
        /// <summary>
        /// Menu from the latest F1 press, held so the next press can dispose it.
        /// </summary>
        private static ContextMenu BookmarkMenu = null;
        /// <summary>
        /// Only the first exception is kept; later ones do not replace it.
        /// </summary>
        private static void SaveException(Exception e)
        {
            if (SavedException == null)
            {
                SavedException = e;
            }
        }
        /// <summary>
        /// Written only through SaveException, so it keeps the earliest swallowed failure.
        /// </summary>
        private static Exception SavedException = null;
        /// <summary>
        /// When on, the private Add pads continuation lines of a multi-line message to the first
        /// line's indent.
        /// </summary>
        public static bool AutoIndent = true;
        public static bool AutoTimeStamp = false;
        public static bool ShowTimeStampMs = false;
        /// <summary>
        /// When on, rows of bold messages are registered as bookmarks, and clicking an F1 menu item
        /// scrolls to its bookmark.
        /// </summary>
        public static bool AutoBookmarks = true;
        /// <summary>
        /// Set when rows are added and cleared by a Save that finished writing, so callers can tell
        /// whether unsaved rows exist.
        /// </summary>
        public static bool HasNewContent { get; private set; } = false;

        /// <summary>
        /// Win32 SendMessage, used only to send a horizontal scroll to the control's window handle.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);
        /// <summary>
        /// Win32 horizontal-scroll message and its scroll-to-left-edge code.
        /// </summary>
        private const int WM_HSCROLL = 276;
        private const int SB_LEFT = 6;
        /// <summary>
        /// Nesting depth of BeginUpdate calls. The control's own BeginUpdate and EndUpdate run only
        /// when the depth moves between 0 and 1. The field is public, so outside code can change
        /// it, and BeginUpdate treats a negative value as 0.
        /// </summary>
        public static int nBeginUpdatesCount = 0; // Begin/End Update count

        // ========================
        // Public member functions
        // ========================

        //
        // Initialize -- This does one-time initialization
        //
        public static void Initialize()
        {
            // Repeated calls do nothing once IsInitialized is set. A failure while building fonts
            // is saved and rethrown as a new Exception whose text starts with a fixed sentence and
            // ends with the original message.
            try
            {
                if (!IsInitialized)
                {
                    HeaderFont = new Font(Control.DefaultFont, FontStyle.Bold);
                    NormalFont = new Font(Control.DefaultFont, FontStyle.Regular);
                    MiscMsgs = new TreeNode("Miscellaneous Information");
                    MiscMsgs.NodeFont = HeaderFont;
                    IsInitialized = true;
                }
            }
            catch (Exception e)
            {
                SaveException(e);
                throw new Exception("Unable to initialize the message window.\n\n" + e.Message);
            }
        }

        //
        // ConnectTo -- This attaches the message window to a TreeView control
        //
        public static void ConnectTo(TreeView TreeViewCtl)
        {
            // Runs first so HeaderFont exists before it is assigned to the control.
            Initialize();
            try
            {
                // A second ConnectTo is ignored while connected. Disconnect detaches the event
                // handlers, so reconnecting adds them once.
                if ((TreeViewCtl != null) && !IsConnected)
                {
                    Viewer = TreeViewCtl;

                    // The setup runs between the control's own BeginUpdate and EndUpdate rather
                    // than through the counter, because the counter methods return early until
                    // IsConnected is set.
                    Viewer.BeginUpdate();
                    // The bold font becomes the control's default; each row overrides it with its
                    // own NodeFont.
                    Viewer.Font = HeaderFont;
                    NormalColor = Viewer.ForeColor;
                    Viewer.CheckBoxes = false;
                    Viewer.Scrollable = true;
                    Viewer.Sorted = false;
                    Viewer.LabelEdit = false;
                    Viewer.Name = "Name";
                    Viewer.Text = "Text";
                    Viewer.ShowLines = false;
                    Viewer.ExpandAll();
                    Viewer.EndUpdate();

                    // Handlers are attached once per connection, and Disconnect removes them.
                    Viewer.KeyUp += new KeyEventHandler(Viewer_KeyUp);
                    Viewer.NodeMouseClick += new TreeNodeMouseClickEventHandler(TreeViewCtl_NodeMouseClick);
                    IsConnected = true;
                }
            }
            catch
            {

            }
        }

        //
        // Disconnect -- This detaches the message window from the TreeView control
        //
        public static void Disconnect()
        {
            // Removal works with new delegate instances because delegates compare equal when they
            // wrap the same static method. Viewer stays set, so adding, clearing and scrolling
            // still reach the old control.
            if (Viewer != null)
            {
                Viewer.KeyUp -= new KeyEventHandler(Viewer_KeyUp);
                Viewer.NodeMouseClick -= new TreeNodeMouseClickEventHandler(TreeViewCtl_NodeMouseClick);
            }
            IsConnected = false;
        }

        //
        // SetImages -- Remembers to ImageList control to use for links
        //
        public static void SetImages(ImageList list)
        {
            // Accepts only a list with at least one image. A null or empty list leaves the earlier
            // images and EnableImages as they were. If Viewer is not set, the assignment throws,
            // the error is swallowed, and nothing changes.
            try
            {
                if (list != null)
                {
                    if (list.Images != null)
                    {
                        if (list.Images.Count > 0)
                        {
                            Viewer.ImageList = list;
                            nImages = list.Images.Count;
                            EnableImages = true;
                        }
                    }
                }
            }
            catch
            {

            }
        }

        //
        // TreeViewCtl_NodeMouseClick
        //
        internal static void TreeViewCtl_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only right clicks act. The tag is the message's link, copied onto every row of that
            // message. After a successful action only the clicked row becomes -1, so the sibling
            // rows can still run the action.
            if (e.Button == MouseButtons.Right)
            {
                TreeNode node = e.Node;
                if (node != null)
                {
                    if (node.Tag != null)
                    {
                        if (ActionMgr.Execute(node.Tag))
                        {
                            // Replacing the tag with -1 marks the link as used once the action
                            // reports success. ActionMgr.Execute runs nothing for -1, so a later
                            // right-click on the line does nothing.
                            node.Tag = -1;
                        }
                    }
                }
            }
        }

        //
        // ClearSearchIndex
        //
        public static void ClearSearchIndex()
        {
            // Makes the next F3 search begin at row 1 and reach row 0 last.
            LastSearchIndex = 0;
        }

        //
        // Viewer_KeyUp -- Handle key-up messages
        //
        private static void Viewer_KeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+C asks for confirmation, showing the full row text, before copying. Clipboard
            // errors are swallowed.
            if (e.Control && (e.KeyCode == Keys.C))
            {
                try
                {
                    TreeNode node = Viewer.SelectedNode;
                    if (node != null)
                    {
                        string text = node.Text;
                        if (!string.IsNullOrEmpty(text))
                        {
                            if (MessageBox.Show("Copy text to clipboard?\n\nText:\n\n" + text, "Confirm Action", MessageBoxButtons.OKCancel) == DialogResult.OK)
                            {
                                Clipboard.SetText(text);
                            }
                        }
                    }
                }
                catch
                {

                }
            }
            else if (e.KeyCode == Keys.F1)
            {
                // An empty bookmark list shows no menu.
                ArrayList list = BookmarkMgr.GetNames();
                if (list != null)
                {
                    if (list.Count > 0)
                    {
                        ContextMenu cm = new ContextMenu();
                        // The menu of an earlier F1 is released when a new one is made.
                        if (BookmarkMenu != null) { BookmarkMenu.Dispose(); }
                        BookmarkMenu = cm;
                        // Each item's text is a bookmark name, which Bookmark_Click looks up again
                        // when the item is clicked.
                        foreach (object oName in list)
                        {
                            MenuItem item = new MenuItem((string)oName);
                            item.Click += new EventHandler(Bookmark_Click);
                            cm.MenuItems.Add(item);
                        }
                        // The menu appears at the fixed point 10,10 in the control's client
                        // coordinates.
                        cm.Show(Viewer, new Point(10, 10));

                        ToolStripDropDownMenu menu = new ToolStripDropDownMenu();
                        menu.AutoSize = true;
                        menu.Enabled = true;
                    }
                }
            }
            else if (e.Control && (e.KeyCode == Keys.Home))
            {
                try
                {
                    // Ctrl+Home scrolls to the first row and restarts the error search.
                    LastSearchIndex = 0;
                    ScrollToTop();
                }
                catch
                {

                }
            }
            else if (!e.Control && (e.KeyCode == Keys.F3))
            {
                try
                {
                    // The search begins one past the last hit and wraps, so the last hit itself is
                    // checked last. Example: with 5 rows and LastSearchIndex 3, k runs 4, 0, 1, 2,
                    // 3, so a lone error row is found again on each press.
                    int nStart = LastSearchIndex + 1;
                    // With no rows the loop does not run, and the message box below appears.
                    for (int i = 0; i < nNodes; i++)
                    {
                        // Look from start-to-finish, wrapping the search pointer around the nNodes size
                        int k = (nStart + i) % nNodes;

                        // Look for a node with the error color
                        if (Viewer.Nodes[k].ForeColor == ErrorColor)
                        {
                            LastSearchIndex = k;
                            ScrollToIndex(k);
                            return;
                        }
                    }
                }
                catch
                {

                }
                // Reached when no row has the error colour, and also when the search threw, since
                // the empty catch falls through to here.
                MessageBox.Show("No errors detected", "Search for next error", MessageBoxButtons.OK);
            }
        }

        //
        // Bookmark_Click
        //
        private static void Bookmark_Click(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    if (AutoBookmarks)
                    {
                        BookmarkInfo info = BookmarkMgr.Find(((MenuItem)sender).Text);
                        if (info != null)
                        {
                            if (info.Line >= 0)
                            {
                                int k = info.Line + Viewer.VisibleCount - 1;
                                // k falls below Line when VisibleCount is 0.
                                if (k < info.Line)
                                {
                                    k = info.Line;
                                }
                                else if (k >= nNodes)
                                {
                                    k = nNodes - 1;
                                }
                                // This happens only when nNodes is 0; the indexing below then
                                // throws into the empty catch.
                                if (k < 0)
                                {
                                    k = 0;
                                }
                                Viewer.Nodes[info.Line].EnsureVisible();
                                Viewer.Nodes[k].EnsureVisible();
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        //
        // nNodes -- Returns the current number of nodes
        //
        private static int nNodes
        {
            // Zero when no control is connected, so loops bounded by nNodes simply skip.
            get { if ((Viewer != null) && (Viewer.Nodes != null)) { return Viewer.Nodes.Count; } else { return 0; } }
        }

        // ==========================
        // Utility functions
        // ==========================

        //
        // Add -- This adds a simple message to the window
        //
        public static void Add(object sender, MsgEventArgs args)
        {
            // Event-handler form of Add. The sender is ignored, and any exception is saved instead
            // of raised.
            try
            {
                Add(args);
            }

            catch (Exception e)
            {
                SaveException(e);
            }
        }

        private static void UpdateHistory(MsgEventArgs args)
        {
        }

        public static void Add(MsgEventArgs o)
        {
            // Off the UI thread the call is re-posted and returns at once, and posted messages run
            // in the order they were posted. The caller's MsgEventArgs is held by reference until
            // the UI thread runs it.
            if (Viewer.InvokeRequired)
            {
                Viewer.BeginInvoke(new AddWorker_Delegate(Add), new object[] { o });
                return;
            }

            // Check whether we should ignore this message
            if (!IsInitialized)
            {
                return;
            }

            if (o == null)
            {
                return;
            }

            // Check whether need to update in-memory history of messages
            UpdateHistory(o);

            // Check for a command message
            if (o.cmd == MsgCmd.ClearAll)
            {
                // A ClearAll command also resets the F3 search position, then clears rows and
                // bookmarks inside an update batch.
                ClearSearchIndex();
                ClearAll();
                return;
            }
            else if (o.cmd == MsgCmd.BeginUpdate)
            {
                BeginUpdate();
                return;
            }
            else if (o.cmd == MsgCmd.EndUpdate)
            {
                EndUpdate();
                return;
            }
            else if (o.cmd == MsgCmd.Update)
            {
                // An Update command forces a refresh at once, whatever the batch state.
                Update();
                return;
            }
            else if ((o.cmd == MsgCmd.NonVisible) || (o.cmd == MsgCmd.Visible))
            {
                Visible(o.cmd);
                return;
            }

            // Check for a message to display
            if (string.IsNullOrEmpty(o.msg))
            {
                return;
            }

            // Add a new message to our tree
            try
            {
                // The node is a template: the private Add splits its text into rows and copies its
                // colour, font choice and tag onto each.
                TreeNode node = new TreeNode(o.msg);
                // The tag holds the link that a right click later hands to ActionMgr. A null link
                // gives the rows no icon, and right clicks on them do nothing.
                node.Tag = o.link;

                // Check for bold-face
                if (o.bold)
                {
                    // A non-null NodeFont is what the private Add reads as a header: such rows use
                    // HeaderFont and become bookmarks.
                    node.NodeFont = HeaderFont;
                }

                // Choose different display colors for different categories
                switch (o.mct)
                {
                    // Categories without a case keep the default ForeColor and are drawn in the
                    // control's colour.
                    case MsgCategory.Category:
                        node.ForeColor = CategoryColor;
                        break;
                    case MsgCategory.Error:
                        node.ForeColor = ErrorColor;
                        break;
                    case MsgCategory.Caution:
                        node.ForeColor = CautionColor;
                        break;
                    // Gray and Debug share a colour, but only Gray rows are shown.
                    case MsgCategory.Gray:
                        node.ForeColor = DebugColor;
                        break;
                    case MsgCategory.Debug:
                        node.ForeColor = DebugColor;
                        return; // Suppress DEBUG messages in the UI
                    case MsgCategory.Hint:
                        node.ForeColor = HintColor;
                        break;
                }

                // Generate a timestamp prefix
                string TimeStamp = "";
                // The stamp comes from the message's own time, not the moment of display, and is
                // prefixed to every row of the message.
                if (AutoTimeStamp)
                {
                    if (ShowTimeStampMs)
                    {
                        TimeStamp = o.time.ToString(TimeStampFormatMs);
                    }
                    else
                    {
                        TimeStamp = o.time.ToString(TimeStampFormat);
                    }
                }

                // Add this message to the tree
                Add(node, TimeStamp);

                // Refresh the control (if not in-update mode)
                if (!UpdateBlocked)
                {
                    Update();
                }
            }
            catch (Exception e)
            {
                SaveException(e);
            }
        }

        //
        // Add -- This adds a multi-line messages to the window (private)
        //
        private static void Add(TreeNode Msg, string TimeStamp)
        {
            // Splits the template's text into one top-level row per line. Each row carries the
            // template's colour, tag, header or normal font, and the timestamp prefix.
            if (Msg == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(Msg.Text))
            {
                return;
            }
            // A call from another thread is re-posted to the UI thread.
            if (Viewer.InvokeRequired)
            {
                Viewer.BeginInvoke(new Add_Delegate(Add), new object[] { Msg, TimeStamp });
                return;
            }
            try
            {
                // Remember that we have new content in the tree
                HasNewContent = true;

                // Save the color to be used on all new nodes in this multi-line block of text
                Color NodeColor = Msg.ForeColor;

                // Build the list of lines in the message
                string[] msgs = Msg.Text.Split(LineSeparators, StringSplitOptions.RemoveEmptyEntries);
                // Both separators split the text, and empty pieces are dropped. For example,
                // "A\r\n\r\nB" gives two rows, "A" and "B", and text made only of line breaks adds
                // nothing.
                if (msgs.Length == 0)
                {
                    return;
                }

                // Generate increased whitespace for all but the first line in a multiple-line block of text
                string Increased_Whitespace = "";
                // The continuation indent equals the first line's leading whitespace, cut to the
                // filler's length. Example: a first line with 4 leading spaces gives 4 spaces, so
                // a later line "x" becomes "    x", while a line already indented by 4 or more
                // stays as it is.
                if (msgs.Length > 1)
                {
                    string Filler = "                  ";
                    int nWhitespace = NumLeadingWhitespace(msgs[0]);
                    if (nWhitespace > 0)
                    {
                        if (nWhitespace < Filler.Length)
                        {
                            Increased_Whitespace = Filler.Substring(0, nWhitespace);
                        }
                        else
                        {
                            Increased_Whitespace = Filler;
                        }
                    }
                }
                int nIncreased_Whitespace = Increased_Whitespace.Length;
                TreeNode LastNode = null;

                // Display each line of the multi-line message in its own control row
                int k = 0;
                // k ends as the number of rows added; below, it shows that LastNode was set.
                for ( ; msgs != null && k < msgs.Length; k++)
                {
                    string NewText = msgs[k];
                    if (AutoIndent && (k > 0))
                    {
                        if (NumLeadingWhitespace(NewText) < nIncreased_Whitespace)
                        {
                            NewText = Increased_Whitespace + NewText;
                        }
                    }

                    // Make a new node on the tree
                    TreeNode node = new TreeNode();
                    node.Tag = Msg.Tag;
                    node.ForeColor = NodeColor;
                    // Any non-null template font, not only HeaderFont, selects HeaderFont here.
                    if (Msg.NodeFont != null)
                    {
                        node.NodeFont = HeaderFont;
                    }
                    else
                    {
                        node.NodeFont = NormalFont;
                    }

                    // Add the new code to the window
                    node.Text = TimeStamp + NewText;
                    // Icons go only on rows that carry a link, and only when images are on. The
                    // error colour uses index 3, caution uses 2, and every other colour uses 1,
                    // each only when enough images exist. With a single image, no index is set.
                    if (Msg.Tag != null)
                    {
                        if (EnableImages)
                        {
                            if (nImages > 0)
                            {
                                if ((node.ForeColor == ErrorColor) && (nImages >= 4))
                                {
                                    node.SelectedImageIndex = node.ImageIndex = 3; // Show error icon
                                }
                                else if ((node.ForeColor == CautionColor) && (nImages >= 3))
                                {
                                    node.SelectedImageIndex = node.ImageIndex = 2; // Show warning icon
                                }
                                else if ((node.ForeColor == NormalColor) && (nImages >= 2))
                                {
                                    node.SelectedImageIndex = node.ImageIndex = 1; // Show info icon
                                }
                                else if (nImages >= 2)
                                {
                                    node.SelectedImageIndex = node.ImageIndex = 1; // Show info icon
                                }
                            }
                        }
                    }

                    // Append this node to the tree
                    int nIndex = Viewer.Nodes.Add(node);

                    //
                    // NOTE: We assume here that any boldface nodes are headers
                    // They are offered as bookmarks when the F1 key is pressed
                    //
                    if ((node.NodeFont == HeaderFont) && (nIndex >= 0))
                    {
                        // Every row of a bold message is offered under the whole message text, but
                        // BookmarkMgr rejects names already present. So only the first row gets a
                        // bookmark, and only the first message with that text, until the next
                        // clear.
                        if (AutoBookmarks)
                        {
                            BookmarkMgr.Add(new BookmarkInfo(Msg.Text, nIndex));
                        }
                    }

                    LastNode = node;
                }

                // Ensure that the last line is visible in the viewing area
                if (k > 0)
                {
                    EnsureVisibleWithoutScrolling(LastNode);
                }
            }
            catch (Exception e)
            {
                SaveException(e);
            }
        }

        //
        // EnsureVisibleWithoutScrolling
        //
        private static void EnsureVisibleWithoutScrolling(TreeNode node)
        {
            try
            {
                node.EnsureVisible();
                if (EnableImages)
                {
                    if (nImages > 0)
                    {
                        // Hack to workaround the TreeView Control's limitations
                        // This message forces the treeview back to the far left
                        // Otherwise, using node.EnsureVisible will always shift all
                        // visible nodes last message is displayed
                        SendMessage(Viewer.Handle, WM_HSCROLL, SB_LEFT, 0);
                    }
                }
            }
            catch (Exception e)
            {
                SaveException(e);
            }
        }

        //
        // NumLeadingWhitespace
        //
        private static int NumLeadingWhitespace(string s)
        {
            // Counts the characters removed by TrimStart, so each tab counts as one: "  \tx" gives
            // 3. A null string throws inside the try and yields 0.
            try
            {
                string s0 = s.TrimStart();
                return s.Length - s0.Length;
            }
            catch
            {

            }
            return 0;
        }

        //
        // ClearAll
        //
        public static void ClearAll()
        {
            // Wrapping Clear in the counter keeps the control from repainting for each removed
            // row.
            BeginUpdate();
            Clear();
            EndUpdate();
        }

        //
        // Clear -- This clears all nodes from the tree view
        //
        public static void Clear()
        {
            // Bookmarks are cleared at once, before the init check and before any re-post, so a
            // call from another thread removes them before the rows.
            BookmarkMgr.Clear();
            if (!IsInitialized)
            {
                return;
            }
            if (Viewer.InvokeRequired)
            {
                Viewer.BeginInvoke(new Clear_Delegate(Clear));
                return;
            }
            Viewer.Nodes.Clear();
        }

        //
        // CollapseAll
        //
        public static void CollapseAll()
        {
            // Errors from Collapse are swallowed so EndUpdate still runs. The refresh comes after
            // the batch closes so the collapsed state is drawn.
            BeginUpdate();
            try { Collapse(); } catch { }
            EndUpdate();
            Update();
        }

        //
        // Collapse
        //
        private static void Collapse()
        {
            if (!IsInitialized)
            {
                return;
            }
            if (Viewer.InvokeRequired)
            {
                Viewer.BeginInvoke(new Collapse_Delegate(Collapse));
                return;
            }
            Viewer.CollapseAll();
        }

        //
        // ScrollToTop() -- Scroll viewer to the first node
        //
        public static void ScrollToTop()
        {
            try
            {
                if (!IsInitialized)
                {
                    return;
                }
                if (Viewer.InvokeRequired)
                {
                    Viewer.BeginInvoke(new ScrollToTop_Delegate(ScrollToTop));
                    return;
                }

                // Also selects the first row; an empty control is left untouched.
                TreeNode node = null;
                int n = Viewer.Nodes.Count;
                if (n > 0)
                {
                    node = Viewer.Nodes[0];
                    node.EnsureVisible();
                    Viewer.SelectedNode = node;
                }
            }
            catch (Exception e)
            {
                SaveException(e);
            }
        }

        //
        // ScrollToIndex() -- Scroll viewer to a specific node
        //
        public static void ScrollToIndex(int index)
        {
            try
            {
                if (!IsInitialized)
                {
                    return;
                }
                if (Viewer.InvokeRequired)
                {
                    Viewer.BeginInvoke(new ScrollToIndex_Delegate(ScrollToIndex), new object[] { index });
                    return;
                }

                TreeNode node = null;
                int n = Viewer.Nodes.Count;
                // An out-of-range index does nothing.
                if ((0 <= index) && (index < n))
                {
                    node = Viewer.Nodes[index];
                    node.EnsureVisible();
                    Viewer.SelectedNode = node;
                }
            }
            catch (Exception e)
            {
                SaveException(e);
            }
        }

        //
        // ScrollToLast() -- Scroll viewer to the last node
        //
        public static void ScrollToLast()
        {
            try
            {
                if (!IsInitialized)
                {
                    return;
                }
                if (Viewer.InvokeRequired)
                {
                    Viewer.BeginInvoke(new ScrollToLast_Delegate(ScrollToLast));
                    return;
                }

                // Unlike the other scroll methods, this one leaves the selection unchanged.
                int n = Viewer.Nodes.Count;
                if (n > 0)
                {
                    Viewer.Nodes[n - 1].EnsureVisible();
                }
            }
            catch (Exception e)
            {
                SaveException(e);
            }
        }

        //
        // Expand() -- Expand a specific set of messages
        //
        public static void Expand(MsgClass mClass)
        {
            // Same batch-then-refresh pattern as CollapseAll.
            BeginUpdate();
            try { _ExpandMsgs(mClass); } catch { }
            EndUpdate();
            Update();
        }

        //
        // _ExpandMsgs
        //
        private static void _ExpandMsgs(MsgClass mClass)
        {
            if (!IsInitialized)
            {
                return;
            }
            if (Viewer.InvokeRequired)
            {
                Viewer.BeginInvoke(new Expand_Delegate(_ExpandMsgs), new object[] { mClass });
                return;
            }

            TreeNode header = GetHeader(mClass);
            if (header != null)
            {
                header.Expand();
            }
        }
        // ==========================
        // Internal stuff
        // ==========================

        //
        // Update
        //
        public static void Update()
        {
            try
            {
                if (!IsInitialized)
                {
                    return;
                }
                if (Viewer.InvokeRequired)
                {
                    try
                    {
                        // Force a synchronous refresh, to prevent data races, and async access to the window handle after it is destroyed.
                        IAsyncResult ar = Viewer.BeginInvoke(new Update_Delegate(Update));
                        // EndInvoke blocks the calling thread until the posted refresh has run; a
                        // failure there is saved rather than rethrown.
                        Viewer.EndInvoke(ar);
                    }
                    catch (Exception e)
                    {
                        SaveException(e);
                    }
                    return;
                }
                // Control.Update repaints the areas already invalidated without invalidating new
                // ones.
                Viewer.Update();
            }
            catch (Exception e)
            {
                SaveException(e);
            }
        }

        //
        // BeginUpdate
        //
        public static void BeginUpdate()
        {
            try
            {
                if (!IsInitialized)
                {
                    return;
                }
                if (!IsConnected)
                {
                    return;
                }
                if (Viewer.InvokeRequired)
                {
                    // Off-thread calls are posted, so the count changes later, in order with the
                    // other posted calls.
                    Viewer.BeginInvoke(new BeginUpdate_Delegate(BeginUpdate));
                    return;
                }
                if (nBeginUpdatesCount < 0)
                {
                    nBeginUpdatesCount = 0;
                }
                // Only the outermost call suspends drawing. Example: BeginUpdate, BeginUpdate,
                // EndUpdate, EndUpdate calls the control's BeginUpdate once on the first call and
                // its EndUpdate once on the last.
                if (nBeginUpdatesCount == 0)
                {
                    Viewer.BeginUpdate();
                    UpdateBlocked = true;
                }
                nBeginUpdatesCount++;
            }
            catch (Exception e)
            {
                SaveException(e);
            }
        }

        //
        // EndUpdate
        //
        public static void EndUpdate()
        {
            try
            {
                if (!IsInitialized)
                {
                    return;
                }
                if (!IsConnected)
                {
                    return;
                }
                if (Viewer.InvokeRequired)
                {
                    Viewer.BeginInvoke(new EndUpdate_Delegate(EndUpdate));
                    return;
                }
                // An EndUpdate with no open batch does nothing, so extra calls cannot push the
                // count below 0.
                if (nBeginUpdatesCount > 0)
                {
                    nBeginUpdatesCount--;
                    if (nBeginUpdatesCount == 0)
                    {
                        Viewer.EndUpdate();
                        UpdateBlocked = false;
                    }
                }
            }
            catch (Exception e)
            {
                SaveException(e);
            }
        }

        //
        // Visible
        //
        private static void Visible(MsgCmd mCmd)
        {
            // Handles the NonVisible and Visible command messages; a disconnected window ignores
            // them.
            if (!IsInitialized)
            {
                return;
            }
            if (!IsConnected)
            {
                return;
            }
            if (Viewer.InvokeRequired)
            {
                Viewer.BeginInvoke(new Visible_Delegate(Visible), new object[] { mCmd });
                return;
            }
            if (mCmd == MsgCmd.NonVisible)
            {
                Viewer.Visible = false;
            }
            else if (mCmd == MsgCmd.Visible)
            {
                Viewer.Visible = true;
            }
        }

        //
        // GetHeader
        //
        public static TreeNode GetHeader(MsgClass mClass)
        {
            TreeNode header = null;
            try
            {
                // Both branches return the same node, which is never added to the tree, so
                // expanding it does not change the visible list.
                if (mClass == MsgClass.Misc)
                {
                    header = MiscMsgs;
                }
                else
                {
                    header = MiscMsgs;
                }
            }
            catch (Exception e)
            {
                SaveException(e);
            }
            return header;
        }

        //
        // Save -- This saves text output to the file
        //
        public static void Save(string FileName)
        {
            // This overload appends to the file.
            Save(FileName, true);
        }

        //
        // Save -- This saves text output to the file
        //
        public static void Save(string FileName, bool bAppend)
        {
            // On the UI thread, DoEvents runs pending window messages, including rows posted with
            // BeginInvoke, before the rows are read.
            System.Threading.Thread.Sleep(10);
            Application.DoEvents();

            FileStream fsOut = null;
            StreamWriter oWriter = null;
            try
            {
                // Open a file stream
                FileMode fm = (bAppend)
                    ? FileMode.Append
                    : FileMode.Create;

                // FileShare.ReadWrite lets other readers and writers open the file during the
                // write. Create truncates an existing file, and Append writes at its end.
                fsOut = new FileStream(FileName, fm, FileAccess.Write, FileShare.ReadWrite);
                oWriter = new StreamWriter(fsOut);

                // Reads the control's rows directly with no re-post, so Save must run on the UI
                // thread. Nothing catches errors here, so an unconnected window makes this throw
                // to the caller.
                foreach (TreeNode node in Viewer.Nodes)
                {
                    oWriter.WriteLine(node.Text);
                }
                // A line holding one space ends each saved run, separating runs appended to the
                // same file.
                oWriter.WriteLine(" ");
                oWriter.Flush();
                // Cleared only after every row has been written and flushed.
                HasNewContent = false;
            }
            finally
            {
                // Cleanup errors are swallowed so they do not hide an exception from the write.
                try { if (oWriter != null) { oWriter.Flush(); oWriter.Close(); } } catch { }
                try { if (fsOut != null) { fsOut.Close(); } } catch { }
            }
        }

        // =============================
        // Internal delegates
        // =============================
        private delegate void AddWorker_Delegate(MsgEventArgs o);
        /// <summary>
        /// Each signature matches the method it wraps, because BeginInvoke needs a typed delegate
        /// and an argument array of matching length.
        /// </summary>
        private delegate void Add_Delegate(TreeNode Msg, string TimeStamp);
        private delegate void BeginUpdate_Delegate();
        private delegate void Clear_Delegate();
        private delegate void Collapse_Delegate();
        private delegate void EndUpdate_Delegate();
        private delegate void Expand_Delegate(MsgClass mClass);
        private delegate void ScrollToIndex_Delegate(int index);
        private delegate void ScrollToLast_Delegate();
        private delegate void ScrollToTop_Delegate();
        private delegate void Update_Delegate();
        private delegate void Visible_Delegate(MsgCmd mCmd);
    }
}
