/*
 * Lets an operator pick a user ID, capture that user's fingerprint from the first attached Suprema
 * scanner, and save it to or delete it from the FingerprintTemplates table. Form1_Load must run
 * first: it sets connectionString, creates the scanner manager and matcher, initialises the
 * scanner, fills the grid and fills the ID list. Enroll_Click keeps the accepted scan in the
 * *_save fields, and Button6_Click later writes those fields to the database. Every database
 * change then reloads the shared dataTable, which reaches the grid through bindingSource.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Suprema;
using System.Data.SqlClient;
using System.Data;

namespace smartfinger
{
    public partial class savefinger : System.Windows.Forms.Form
    {

  

        /// <summary>
        /// Created in Form1_Load; every scanner lookup reads entry 0 of its Scanners list.
        /// </summary>
        private UFScannerManager m_ScannerManager;
        private UFMatcher m_Matcher;
        private string m_strError;
        /// <summary>
        /// Minimum accepted extraction quality, set to 40 in Form1_Load; a scan scoring 39 is
        /// rejected and the capture loop runs again.
        /// </summary>
        private int m_quality;
        /// <summary>
        /// The next three fields hold the last accepted scan until Button6_Click stores it; a later
        /// successful scan overwrites them.
        /// </summary>
        private long userId_save = 0;
        private byte[] template_save;
        private int templateSize_save = 0;
        private string connectionString = "";
         /// <summary>
         /// Byte size of the buffer given to ExtractEx; the actual template length comes back
         /// separately as iTemplateSize.
         /// </summary>
         const int MAX_TEMPLATE_SIZE = 384;
        /// <summary>
        /// Sits between dataTable and the grid, so reloading dataTable only needs DataSource to be
        /// set again, not the grid to be rebound.
        /// </summary>
        BindingSource bindingSource = new BindingSource();
        DataTable dataTable = new DataTable();

        public savefinger()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Always returns the first scanner in the manager's list, not one chosen by the user; a
        /// null entry is reported as not connected and gives false.
        /// </summary>
        private  bool GetCurrentScanner(out UFScanner Scanner)
        {
            Scanner = m_ScannerManager.Scanners[0];
            if (Scanner == null)
            {
                tbxMessage.AppendText("Selected Scanner is not connected\r\n");
                return false;
            }            
            return true;
        }
        /// <summary>
        /// Init must succeed before ScannerEvent is subscribed and the scanner count is read; on
        /// failure the error text is logged and the method returns without subscribing.
        /// </summary>
        private void connect()
        {
            Cursor.Current = Cursors.WaitCursor;
            UFS_STATUS m_eStatus = m_ScannerManager.Init();
            if (m_eStatus == UFS_STATUS.OK)
                tbxMessage.AppendText("UFScanner Init: OK\r\n");
            else
            {
                UFScanner.GetErrorString(m_eStatus, out m_strError);
                tbxMessage.AppendText("UFScanner Init: " + m_strError + "\r\n");
                Cursor.Current = this.Cursor;
                return;
            }

            m_ScannerManager.ScannerEvent += new UFS_SCANNER_PROC(ScannerEvent);

            int nScannerNumber = m_ScannerManager.Scanners.Count;
            tbxMessage.AppendText("UFScanner GetScannerNumber: " + nScannerNumber + "\r\n");
            UpdateScannerList();
            Cursor.Current = this.Cursor;
        }
        /// <summary>
        /// Only checks that a scanner is present and reads no settings; a missing scanner is logged
        /// by GetCurrentScanner.
        /// </summary>
        private void GetCurrentScannerSettings()
        {
            UFScanner Scanner;
            if (!GetCurrentScanner(out Scanner))
            {
                return;
            }
        }
     
        /// <summary>
        /// Fills the ID drop-down with every fID in login, whether or not it has a template; any
        /// exception is caught and ignored, so the list keeps whatever was added before the
        /// failure.
        /// </summary>
        private void combo()
        {

            string sqlQuery = "SELECT fID FROM [dbo].[login]";
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    SqlCommand command = new SqlCommand(sqlQuery, connection);
                    SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        tfinger.Items.Add(reader["fID"].ToString());
                    }
                    reader.Close();
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Clears both rows and columns so that Load rebuilds the schema from the query; the
        /// aliases fullname, fID and TemplateSize match the DataPropertyName of the grid columns.
        /// </summary>
        private void UpdateFingerDataList()
        {
            dataTable.Clear();
            dataTable.Columns.Clear();
            
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                // The inner join lists only users with at least one stored template, and a user
                // with several stored rows appears once per row.
                string query = "SELECT        (dbo.login.nam + dbo.login.family) AS fullname, dbo.login.fID, dbo.FingerprintTemplates.TemplateSize   FROM dbo.login INNER JOIN  dbo.FingerprintTemplates ON dbo.login.fID = dbo.FingerprintTemplates.UserId";
                using (SqlCommand command = new SqlCommand(query, connection))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        dataTable.Load(reader);
                    }
                }
            }
            bindingSource.DataSource = dataTable;


        }
        private void Form1_Load(object sender, EventArgs e)
        {
            // Must run before connectionString is copied, since the connection string is read from
            // classes.Connection afterwards.
            classes.Connection.Connecttodb();
            connectionString = classes.Connection.txtConnectionString;
            m_quality = 40;
            m_ScannerManager = new UFScannerManager(this);
     
            m_Matcher = new UFMatcher();
            if (m_Matcher.InitResult == UFM_STATUS.OK)
                tbxMessage.AppendText("UFMatcher Init: OK\r\n");
            else
            {
                UFMatcher.GetErrorString(m_Matcher.InitResult, out m_strError);
                tbxMessage.AppendText("UFMatcher Init: " + m_strError + "\r\n");
            }
            UpdateScannerList();
            connect();

            // Loaded before the grid is bound, because the grid needs the table's columns to be in
            // place first.
            UpdateFingerDataList();
            // Bound only once the table has its columns: Mono's grid binds its columns to them
            // when the data source is set, not when the binding source's list changes later.
            gridViewFingerprint.DataSource = bindingSource;
            combo();
            
        }

        /// <summary>
        /// Removes the scanner callback and then uninitialises; if no scanner is found, the method
        /// returns before btnUninit_Click and Uninit is skipped.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            UFScanner Scanner;
            if (!GetCurrentScanner(out Scanner))
            {
                return;
            }
            UFS_STATUS m_eStatus = Scanner.RemoveScannerCallback();
            if (m_eStatus == UFS_STATUS.OK)
                tbxMessage.AppendText("UFScanner RemoveScannerCallback: OK\r\n");
            else
            {
                UFScanner.GetErrorString(m_eStatus, out m_strError);
                tbxMessage.AppendText("UFScanner RemoveScannerCallback: " + m_strError + "\r\n");
            }
            btnUninit_Click(sender, e);
        }

        /// <summary>
        /// ScannerEvent is unsubscribed only when Uninit succeeds; the picture box is cleared in
        /// either case.
        /// </summary>
        private void btnUninit_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            UFS_STATUS m_eStatus = m_ScannerManager.Uninit();
            Cursor.Current = this.Cursor;
            if (m_eStatus == UFS_STATUS.OK)
            {
                tbxMessage.AppendText("UFScanner Uninit: OK\r\n");
                m_ScannerManager.ScannerEvent -= new UFS_SCANNER_PROC(ScannerEvent);
               
            }
            else
            {
                UFScanner.GetErrorString(m_eStatus, out m_strError);
                tbxMessage.AppendText("UFScanner Uninit: " + m_strError + "\r\n");
            }
            pbImageFrame.Image = null;
        }

        private void UpdateScannerList()
        {
        

            UFScanner Scanner = m_ScannerManager.Scanners[0];

            if (Scanner != null)
            {
                GetCurrentScannerSettings();
 
            }
        }

        /// <summary>
        /// Both sensor states take the same action and refresh the scanner check.
        /// </summary>
        public void ScannerEvent(object sender, UFScannerManagerScannerEventArgs e)
        {
            if (e.SensorOn)
            {
                UpdateScannerList();
            }
            else
            {
                UpdateScannerList();

            }
        }


        /// <summary>
        /// Paints the capture buffer straight onto the picture box surface, scaled to its full
        /// width and height; the Graphics object is released in finally even if drawing throws.
        /// </summary>
        private void DrawCapturedImage(UFScanner Scanner)
        {
            Graphics g = pbImageFrame.CreateGraphics();
            Rectangle rect = new Rectangle(0, 0, pbImageFrame.Width, pbImageFrame.Height);
            try
            {
                Scanner.DrawCaptureImageBuffer(g, rect, false);
            }
            finally
            {
                g.Dispose();
            }
        }

        private void Enroll_Click(object sender, EventArgs e)
        {
            UFScanner Scanner;
            if (!GetCurrentScanner(out Scanner))
            {
                return;
            }
            // An empty ID field stops the scan before anything is captured, because the accepted
            // template must be tied to a user ID.
            if (tfinger.Text == "" )
            {
                tbxMessage.AppendText("Place Select User\r\n");
                tfinger.Focus();
                return;
            }
 
            
             // The template type is set before capture so that ExtractEx produces Suprema-format
             // templates; Refresh repaints the form before the blocking loop starts.
             Scanner.nTemplateType =  (int)UFS_TEMPLATE_TYPE.SUPREMA;
                this.Refresh();
                   Scanner.ClearCaptureImageBuffer();
            tbxMessage.AppendText("Place Finger\r\n");
           
            
            Cursor.Current = Cursors.WaitCursor;

            // The loop is left when CaptureSingleImage fails or a scan is good enough to keep. Every
            // other pass captures, extracts, draws and reports, and the finger is placed again.
            while (true)
            {
                UFS_STATUS eStatus = Scanner.CaptureSingleImage();
                if (eStatus != UFS_STATUS.OK)
                {
                    UFScanner.GetErrorString(eStatus, out m_strError);
                    tbxMessage.AppendText("UFScanner CaptureSingleImage: " + m_strError + "\r\n");
                    return;
                }

                int quality;
                byte[] template = new byte[MAX_TEMPLATE_SIZE];
                int iTemplateSize;

                // The image is drawn even when extraction fails, so the operator can see why a
                // scan was poor.
                eStatus = Scanner.ExtractEx(MAX_TEMPLATE_SIZE, template, out iTemplateSize, out quality);
                DrawCapturedImage(Scanner);
                if (eStatus == UFS_STATUS.OK)
                {
                    // The quality value is shown on a progress bar with the default 0 to 100
                    // range, and the same number is shown as a percentage label.
                    progressBar1.Value = quality;
                    label2.Text = quality.ToString() + "%";
                    if (quality < m_quality)
                    {
                        tbxMessage.AppendText("Too low quality [Q:" + quality + "]\r\n");
                    }
                    else
                    {
                       long userId =long.Parse( tfinger.Text);

                        userId_save = userId;
                        // The full MAX_TEMPLATE_SIZE array is kept, not just the bytes in use;
                        // templateSize_save records how many of them are meaningful.
                        template_save = template;
                        templateSize_save = iTemplateSize;
                        tbxMessage.AppendText("Enrollment success [Q:" + quality + "]\r\n");
                        return;
                    }
                }
                else
                {
                    UFScanner.GetErrorString(eStatus, out m_strError);
                    tbxMessage.AppendText("UFScanner Extract: " + m_strError + "\r\n");
                }
            }
        }










        /// <summary>
        /// Adds a new row on each call without checking for existing rows, so saving twice for one
        /// user gives two rows in the table and in the grid.
        /// </summary>
        private void StoreTemplateInDatabase(long userId, byte[] template, int templateSize)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                string insertQuery = "INSERT INTO FingerprintTemplates (UserId, Template, TemplateSize) VALUES (@UserId, @Template, @TemplateSize)";

                using (SqlCommand command = new SqlCommand(insertQuery, connection))
                {
                    command.Parameters.AddWithValue("@UserId", userId);
                    command.Parameters.AddWithValue("@Template", template);
                    command.Parameters.AddWithValue("@TemplateSize", templateSize);

                    command.ExecuteNonQuery();

                }
            }
        }
        /// <summary>
        /// Ends the whole application, not just this form.
        /// </summary>
        private void Button4_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
        /// <summary>
        /// Stores whatever the last accepted scan left in the *_save fields; the grid is reloaded
        /// only when the insert succeeds, and any exception is logged as a failed save.
        /// </summary>
        private void Button6_Click(object sender, EventArgs e)
        {
            try
            {
                StoreTemplateInDatabase(userId_save, template_save, templateSize_save);
                UpdateFingerDataList();
                tbxMessage.AppendText("Save Success UserID: " + (userId_save) + "\r\n");
            }
            catch
            {
                tbxMessage.AppendText("Save Failed UserID: " + (userId_save) + "\r\n");
            }
        }

        /// <summary>
        /// Non-numeric text is ignored. Otherwise the login row for the ID fills tkarbar with the
        /// name and family joined together, with null parts treated as empty, and fills tuser with
        /// userpass.
        /// </summary>
        private void Tfinger_SelectedValueChanged(object sender, EventArgs e)
        {
                long fingerId;
                if (!long.TryParse(tfinger.Text, out fingerId))
                {
                    return;
                }
            
                System.Data.DataSet ds = classes.select.show_ALL_fld("ISNULL(nam, '') + ISNULL(family, '') AS DoubledNam,userpass", "login where fID ='" + tfinger.Text + "'");
                // Reads the first returned row without checking that one exists.
                tkarbar.Text = ds.Tables[0].Rows[0]["DoubledNam"].ToString();
                tuser.Text = ds.Tables[0].Rows[0]["userpass"].ToString();
            

        }
        /// <summary>
        /// Removes every template row for the user; returns false when none existed, so deleting a
        /// user with no templates is reported as a failure.
        /// </summary>
        private bool DeleteTemplateFromDatabase(long userId)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                string deleteQuery = "DELETE FROM FingerprintTemplates WHERE UserId = @UserId";

                using (SqlCommand command = new SqlCommand(deleteQuery, connection))
                {
                    command.Parameters.AddWithValue("@UserId", userId);

                    int rowsAffected = command.ExecuteNonQuery();
                    return rowsAffected > 0;
                   
                }
            }
        }
        /// <summary>
        /// The grid must have rows and the user must confirm; the user deleted is the one in the ID
        /// drop-down, not the row selected in the grid.
        /// </summary>
        private void Button5_Click(object sender, EventArgs e)
        {
            if (gridViewFingerprint.Rows.Count != 0)
            {
                DialogResult result = MessageBox.Show(" تمام اثرانگشت های کاربر انتخاب شده حذف می گردد،مطمئن هستید؟", "!اخطار", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                //If no selected exit the method
                if (result == DialogResult.No) { return; }

                if (result== DialogResult.Yes )
                {

                    try
                    {
                        if (DeleteTemplateFromDatabase(long.Parse(tfinger.Text)))
                        {
                            UpdateFingerDataList();

                            tbxMessage.AppendText("Deleted Success UserID: " + (tfinger.Text) + "\r\n");
                        }
                        else
                            tbxMessage.AppendText("Deleted Failed UserID: " + (tfinger.Text) + "\r\n");
                    }
                    catch
                    {
                        tbxMessage.AppendText("Deleted Failed UserID: " + (tfinger.Text) + "\r\n");
                    }
                }

            }
            else
                MessageBox.Show(".رکوردی برای حذف شدن وجود ندارد", "!توجه", MessageBoxButtons.OK, MessageBoxIcon.Warning);

        }

        /// <summary>
        /// Control fields that InitializeComponent creates, lays out and wires to the handlers
        /// above.
        /// </summary>
        private System.Windows.Forms.PictureBox pbImageFrame;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.TextBox tbxMessage;
        private System.Windows.Forms.DataGridView gridViewFingerprint;
        private System.Windows.Forms.ComboBox tfinger;
        private System.Windows.Forms.TextBox tkarbar;
        private System.Windows.Forms.TextBox tuser;
        internal System.Windows.Forms.Label label6;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.Label label12;
        internal System.Windows.Forms.Button button5;
        internal System.Windows.Forms.Button button4;
        internal System.Windows.Forms.Button button6;
        private System.Windows.Forms.Label label2;
        internal System.Windows.Forms.Label label13;
        private System.Windows.Forms.ProgressBar progressBar1;
        private DataGridViewTextBoxColumn fullname;
        private DataGridViewTextBoxColumn fID;
        private DataGridViewTextBoxColumn TemplateSize;
    }
}
