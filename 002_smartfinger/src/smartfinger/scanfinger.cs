/*
 * Identifies one fingerprint and hands the result to another process through a file. On load, the
 * form reads the database settings, sets up the scanner manager and matcher, and initialises the
 * scanner. It then captures and extracts a single template and identifies it against every
 * template stored in the FingerprintTemplates table. updatefinger writes the matching row's user
 * id, "0" for no match, or "error" to finger.Dll in the working directory, and also ends the
 * application. Closing the form by any other route writes "0", then releases the scanner callback
 * and the scanner manager.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Suprema;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace smartfinger
{
    public class scanfinger : Form
    {
        /// <summary>
        /// Created in Form1_Load with this form as owner; connect initialises it and
        /// btnUninit_Click uninitialises it.
        /// </summary>
        private UFScannerManager m_ScannerManager;
        private UFMatcher m_Matcher;
        /// <summary>
        /// Receives the text for the last failed scanner or matcher status; nothing in this class
        /// displays it.
        /// </summary>
        private string m_strError;
        private int m_quality;
        /// <summary>
        /// Size in bytes of the buffer the extracted template is written into, passed to ExtractEx
        /// as the largest size it may use.
        /// </summary>
        private const int MAX_TEMPLATE_SIZE = 384;
        private System.Windows.Forms.PictureBox pbImageFrame;
        /// <summary>
        /// Copied from classes.Connection in Form1_Load; both database lookups open a new
        /// connection with it.
        /// </summary>
        private string connectionString = "";
        private System.ComponentModel.IContainer components = null;

        public scanfinger()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Always takes the first entry of the manager's scanner list and reports whether it is
        /// non-null.
        /// </summary>
        private bool GetCurrentScanner(out UFScanner Scanner)
        {
            Scanner = m_ScannerManager.Scanners[0];
            if (Scanner != null)
                return true;

            return false;
        }

        private void GetCurrentScannerSettings()
        {
            UFScanner Scanner;

            if (!GetCurrentScanner(out Scanner))
            {
                return;
            }
        }


        /// <summary>
        /// The order matters: the connection string is read before any query, and the manager and
        /// matcher exist before connect and matching use them.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {

            /////////////////dataaccess
            classes.Connection.Connecttodb();
            connectionString = classes.Connection.txtConnectionString;
            m_quality = 40;
            m_ScannerManager = new UFScannerManager(this);

            m_Matcher = new UFMatcher();
            if (m_Matcher.InitResult != UFM_STATUS.OK)
            {
                UFMatcher.GetErrorString(m_Matcher.InitResult, out m_strError);
            }

            UpdateScannerList();
            connect();

             // Matching runs inside Load, before the form is shown, so the capture blocks the UI
             // thread. If capture or extraction fails, "error" is written and the program exits.
             matching();
        }
        /// <summary>
        /// Init must succeed before the scanner event is subscribed; on failure the error text is
        /// stored, the cursor is restored and the event stays unhooked.
        /// </summary>
        private void connect()
        {
            Cursor.Current = Cursors.WaitCursor;
             
            UFS_STATUS Status = m_ScannerManager.Init();
            if (Status != UFS_STATUS.OK)
            {
                UFScanner.GetErrorString(Status, out m_strError);
                Cursor.Current = this.Cursor;
                return;
            }

            m_ScannerManager.ScannerEvent += new UFS_SCANNER_PROC(ScannerEvent);
            UpdateScannerList();


            Cursor.Current = this.Cursor;
        }
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The exit that updatefinger itself asks for keeps the id it has just written.
            if (e.CloseReason != CloseReason.ApplicationExitCall)
                updatefinger("0");
            // Callback removal and Uninit run only when a first scanner is present; otherwise the
            // manager is left initialised.
            UFScanner Scanner;
            if (!GetCurrentScanner(out Scanner))
                return;

            UFS_STATUS Status = Scanner.RemoveScannerCallback();
            if (Status != UFS_STATUS.OK)
                UFScanner.GetErrorString(Status, out m_strError);


            btnUninit_Click(sender, e);
        }

        private void btnUninit_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            UFS_STATUS Status = m_ScannerManager.Uninit();

            Cursor.Current = this.Cursor;

            if (Status == UFS_STATUS.OK)
            {
                // A new delegate for the same target and method compares equal, so this removes
                // the handler added in connect; after a failed Uninit the handler stays attached.
                m_ScannerManager.ScannerEvent -= new UFS_SCANNER_PROC(ScannerEvent);
            }
            else
            {
                UFScanner.GetErrorString(Status, out m_strError);
            }
        }
        /// <summary>
        /// Only checks that a first scanner exists; GetCurrentScannerSettings changes no state.
        /// </summary>
        private void UpdateScannerList()
        {
            UFScanner Scanner = m_ScannerManager.Scanners[0];
            if (Scanner != null)
            {
                GetCurrentScannerSettings();
            }
        }
        /// <summary>
        /// Both sensor states refresh the same way, so any attach or detach event just re-reads the
        /// first scanner.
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
        /// Paints the scanner's last captured image over the picture box's full client rectangle;
        /// the Graphics is disposed even if drawing throws.
        /// </summary>
        private void DrawCapturedImage(UFScanner Scanner)
        {
            
            Graphics graphics = pbImageFrame.CreateGraphics();
            Rectangle rect = new Rectangle(0, 0, pbImageFrame.Width, pbImageFrame.Height);

            try
            {
                Scanner.DrawCaptureImageBuffer(graphics, rect, false);
            }
            finally
            {
                graphics.Dispose();
            }
        }

        /// <summary>
        /// The steps run in a fixed order: clear buffer, capture, extract, draw, load templates,
        /// identify, look up the user. Every outcome ends in updatefinger, which exits the
        /// application, except when no first scanner is found.
        /// </summary>
        void matching()
        {
            Cursor.Current = Cursors.WaitCursor;
            UFScanner Scanner;
            if (!GetCurrentScanner(out Scanner))
                return;

            Scanner.ClearCaptureImageBuffer();
            UFS_STATUS Status = Scanner.CaptureSingleImage();
            if (Status != UFS_STATUS.OK)
            {
                UFScanner.GetErrorString(Status, out m_strError);
                updatefinger("error");
                return;
            }

            // Scanner and matcher are both set to the SUPREMA type so the probe template and the
            // stored ones share one format.
            Scanner.nTemplateType = UFM_TEMPLATE_TYPE.SUPREMA;
            byte[] tempFP = new byte[MAX_TEMPLATE_SIZE];
            int ret_quality, tempsize;
            // tempsize receives the real template length, which is what Identify is given; the
            // trailing bytes of tempFP are ignored.
            Status = Scanner.ExtractEx(MAX_TEMPLATE_SIZE, tempFP, out tempsize, out ret_quality);

            if (Status == UFS_STATUS.OK)
            {
                DrawCapturedImage(Scanner);
            }
            else
            {
                UFScanner.GetErrorString(Status, out m_strError);
                updatefinger("error");
                return;
            }

            // Start matching
            m_Matcher.nTemplateType = UFM_TEMPLATE_TYPE.SUPREMA;
            List<byte[]> templates = GetTemplatesFromDatabase();
            UFM_STATUS matchingStatus;
            int score = -1;
            // Each stored template is passed with its own trimmed length, and 5000 is given as the
            // timeout argument. The code treats the returned score as an index into templates,
            // with -1 meaning no match.
            matchingStatus = m_Matcher.Identify(tempFP, tempsize, templates.ToArray(), templates.Select(t => t.Length).ToArray(), templates.Count, 5000, out score);

            if (matchingStatus != UFM_STATUS.OK)
            {
                UFMatcher.GetErrorString(matchingStatus, out m_strError);
                updatefinger("error");
                return;
            }
            if (score != -1)
            {
                // Score 2, for example, selects the third template read. The user is then found by
                // those exact bytes, so if two rows hold identical templates, the id from
                // whichever row the query returns first is used.
                string userId = GetUserIdFromDatabase(templates[score]);
                updatefinger(userId);
            }
            else
            {
                updatefinger("0");
            }
            Cursor.Current = this.Cursor;
        }

        /// <summary>
        /// Overwrites the result file with fid, so only the latest result is kept, and exits
        /// whether or not the write succeeded.
        /// </summary>
        void updatefinger(string fid)
        {

            string fileName = ".\\finger.Dll";
            try
            {
                File.WriteAllText(fileName, fid);

                Application.Exit();
            }
            catch
            {
                Application.Exit();
            }
        }



        /// <summary>
        /// Reads every row with no filter; an empty table gives an empty list, and Identify is then
        /// called with zero templates.
        /// </summary>
        private List<byte[]> GetTemplatesFromDatabase()
        {
            List<byte[]> templates = new List<byte[]>();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();

                string query = "SELECT Template, TemplateSize FROM FingerprintTemplates";
                using (SqlCommand command = new SqlCommand(query, connection))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            byte[] template = (byte[])reader["Template"];
                            int templateSize = (int)reader["TemplateSize"];

                            // Ensure that the template is trimmed to its actual size
                            byte[] trimmedTemplate = new byte[templateSize];
                            // If TemplateSize is larger than the stored array, Array.Copy throws,
                            // and matching does not catch the exception.
                            Array.Copy(template, trimmedTemplate, templateSize);

                            templates.Add(trimmedTemplate);
                        }
                    }
                }
            }

            return templates;
        }

        /// <summary>
        /// Returns an empty string when no row matches; a null UserId also becomes an empty string,
        /// since DBNull.ToString returns one.
        /// </summary>
        private string GetUserIdFromDatabase(byte[] template)
        {
            string userId = string.Empty;

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();

                string query = "SELECT UserId FROM FingerprintTemplates WHERE Template = @Template";
                using (SqlCommand command = new SqlCommand(query, connection))
                {
                    command.Parameters.AddWithValue("@Template", template);
                    object result = command.ExecuteScalar();
                    // ExecuteScalar gives null when the query returns no rows.
                    if (result != null)
                    {
                        userId = result.ToString();
                    }
                }
            }

            return userId;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a fixed, centred window with no taskbar entry whose single picture box fills the
        /// client area, and wires Load and FormClosing to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(scanfinger));
            this.pbImageFrame = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbImageFrame)).BeginInit();
            this.SuspendLayout();
            // 
            // pbImageFrame
            // 
            this.pbImageFrame.BackColor = System.Drawing.SystemColors.Control;
            this.pbImageFrame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbImageFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbImageFrame.Image = ((System.Drawing.Image)(resources.GetObject("pbImageFrame.Image")));
            this.pbImageFrame.Location = new System.Drawing.Point(0, 0);
            this.pbImageFrame.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pbImageFrame.Name = "pbImageFrame";
            this.pbImageFrame.Size = new System.Drawing.Size(307, 356);
            this.pbImageFrame.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbImageFrame.TabIndex = 6;
            this.pbImageFrame.TabStop = false;
            // 
            // scanfinger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(307, 356);
            this.Controls.Add(this.pbImageFrame);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "scanfinger";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "اسمارت هال _ اسکن اثر انگشت کاربران";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbImageFrame)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
