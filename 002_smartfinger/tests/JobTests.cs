/*
 * All tests share one AppFixture, so the database, the scanner folder and the working folder carry
 * over from test to test. For that reason the tests compare template counts before and after
 * instead of expecting fixed numbers, and they delete any image they leave on the scanner. The
 * helpers drive the savefinger form through its controls and pump messages after each step.
 * Identify runs the program as a separate Mono process and reads the id it writes to finger.Dll.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static smartfinger.tests.AppFixture;

namespace smartfinger.tests
{
    /// <summary>
    /// The jobs of the enrolment form, driven through its own controls as a user would, and the
    /// identification as a "smartfinger.exe scan" process, against the two stand-ins.
    /// </summary>
    public class JobTests : IClassFixture<AppFixture>
    {
        readonly AppFixture app;

        public JobTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Show queues window messages; DoEvents handles them so the form has settled before the
        /// test reads or sets its controls.
        /// </summary>
        static savefinger OpenEnrolment()
        {
            var form = new savefinger();
            form.Show();
            Application.DoEvents();
            return form;
        }

        static void Choose(Form form, string id)
        {
            var ids = Find<ComboBox>(form, "tfinger");
            ids.SelectedIndex = ids.Items.IndexOf(id);
            Application.DoEvents();
        }

        static void Click(Form form, string button)
        {
            Find<Button>(form, button).PerformClick();
            Application.DoEvents();
        }

        static string Messages(Form form) => Find<TextBox>(form, "tbxMessage").Text;

        static IEnumerable<object> GridIds(Form form) => Find<DataGridView>(form, "gridViewFingerprint").Rows.Cast<DataGridViewRow>().Select(row => row.Cells["fID"].Value);

        /// <summary>
        /// Reads every template row of the user, checks that the stored TemplateSize equals the
        /// byte length of Template, and returns the sizes in the order the reader gives them.
        /// </summary>
        List<int> TemplateSizes(long userId)
        {
            var sizes = new List<int>();
            using (var connection = new SqlConnection(app.ConnectionString))
            {
                connection.Open();
                var command = new SqlCommand("SELECT Template, TemplateSize FROM FingerprintTemplates WHERE UserId = @UserId", connection);
                command.Parameters.AddWithValue("@UserId", userId);
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        Assert.Equal(reader.GetInt32(1), ((byte[])reader["Template"]).Length);
                        sizes.Add(reader.GetInt32(1));
                    }
            }
            return sizes;
        }

        /// <summary>
        /// Order matters: the user is chosen before the image is placed and button3 is clicked,
        /// since a scan with no user chosen captures nothing.
        /// </summary>
        void Enroll(Form form, string id, int finger)
        {
            Choose(form, id);
            app.PlaceFinger(finger);
            Click(form, "button3");
        }

        string Identify()
        {
            // Deleting the old result first keeps an answer from an earlier run from passing. If
            // the process writes nothing, ReadAllText throws FileNotFoundException.
            string result = Path.Combine(app.WorkFolder, "finger.Dll");
            File.Delete(result);
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "smartfinger.exe") + "\" scan") { UseShellExecute = false, WorkingDirectory = app.WorkFolder };
            // MONO_IOMAP=all makes Mono match file paths without regard to case. UFSCANNER_DIR
            // reaches the process because it inherits this process's environment.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                bool ended = process.WaitForExit(60000);
                if (!ended)
                    process.Kill();
                Assert.True(ended, "the identification did not end by itself");
            }
            return File.ReadAllText(result);
        }

        [Fact]
        public void PickUser_ShowsTheChosenUsersNameAndUsername() => OnUiThread(() =>
        {
            using (var form = OpenEnrolment())
            {
                Choose(form, "1");
                Assert.Equal("AliRezaei", Find<TextBox>(form, "tkarbar").Text);
                Assert.Equal("ali", Find<TextBox>(form, "tuser").Text);
                Choose(form, "2");
                Assert.Equal("Sara", Find<TextBox>(form, "tkarbar").Text);
                Assert.Equal("sara", Find<TextBox>(form, "tuser").Text);
            }
        });

        [Fact]
        public void Scan_GoodPrint_ShowsQualityReportsSuccessAndStops() => OnUiThread(() =>
        {
            using (var form = OpenEnrolment())
            {
                // Two images are on the scanner before the scan: seed 15 placed here and seed 11
                // placed by Enroll.
                app.PlaceFinger(15);
                Enroll(form, "1", 11);
                int quality = Find<ProgressBar>(form, "progressBar1").Value;
                // The quality read from the bar must match the label and the message; for example
                // 57 gives "57%" and "[Q:57]".
                Assert.InRange(quality, 40, 100);
                Assert.Equal(quality + "%", Find<Label>(form, "label2").Text);
                Assert.Contains("Enrollment success [Q:" + quality + "]", Messages(form));
                // The scan stops at the first good print: the other finger stays on the scanner.
                Assert.Equal(1, app.FingerCount);
                // Removes the leftover image so that later tests start with an empty scanner.
                foreach (string finger in Directory.GetFiles(app.ScannerFolder))
                    File.Delete(finger);
            }
        });

        [Fact]
        public void Scan_BlankImage_TooLowQuality_SoSaveFails() => OnUiThread(() =>
        {
            using (var form = OpenEnrolment())
            {
                int saved = TemplateSizes(1).Count;
                // Seed 0 is the all-white image, which scores quality 0. The save that follows
                // fails with user id 0 and leaves the count unchanged.
                Enroll(form, "1", 0);
                Assert.Contains("Too low quality [Q:0]", Messages(form));
                Click(form, "button6");
                Assert.Contains("Save Failed UserID: 0", Messages(form));
                Assert.Equal(saved, TemplateSizes(1).Count);
            }
        });

        [Fact]
        public void Scan_WithoutChosenUser_AsksForOneAndCapturesNothing() => OnUiThread(() =>
        {
            using (var form = OpenEnrolment())
            {
                app.PlaceFinger(12);
                Click(form, "button3");
                Assert.Contains("Place Select User", Messages(form));
                Assert.Equal(1, app.FingerCount);
                foreach (string finger in Directory.GetFiles(app.ScannerFolder))
                    File.Delete(finger);
            }
        });

        [Fact]
        public void Save_AfterGoodScan_StoresTemplateAndListsUser() => OnUiThread(() =>
        {
            using (var form = OpenEnrolment())
            {
                int saved = TemplateSizes(1).Count;
                Enroll(form, "1", 13);
                Click(form, "button6");
                Assert.Contains("Save Success UserID: 1", Messages(form));
                var sizes = TemplateSizes(1);
                // Exactly one more template for user 1, and the test expects the one read last to
                // be 384 bytes.
                Assert.Equal(saved + 1, sizes.Count);
                Assert.Equal(384, sizes.Last());
                Assert.Contains(1, GridIds(form));
            }
        });

        [Fact]
        public void Delete_Confirmed_RemovesEveryTemplateOfUser() => OnUiThread(() =>
        {
            using (var form = OpenEnrolment())
            {
                Enroll(form, "1", 14);
                // Saving twice gives user 1 at least two templates, so the delete is shown to
                // remove all of them.
                Click(form, "button6");
                Click(form, "button6");
                Assert.True(TemplateSizes(1).Count >= 2);
                // button5 opens a modal confirmation whose own message loop keeps this WinForms
                // timer ticking every 200 ms. Each tick answers Yes for every open modal form,
                // which closes it and lets PerformClick return.
                var confirm = new Timer { Interval = 200 };
                confirm.Tick += (sender, e) =>
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        dialog.DialogResult = DialogResult.Yes;
                };
                confirm.Start();
                Click(form, "button5");
                confirm.Stop();
                Assert.Contains("Deleted Success UserID: 1", Messages(form));
                Assert.Empty(TemplateSizes(1));
                Assert.DoesNotContain(1, GridIds(form));
            }
        });

        [Fact]
        public void Exit_ClosesTheProgramAndReleasesTheScanner() => OnUiThread(() =>
        {
            // There is no using block because button4 closes the form. The message box is found
            // before the click because closing a shown non-modal form disposes it.
            var form = OpenEnrolment();
            var messages = Find<TextBox>(form, "tbxMessage");
            Click(form, "button4");
            Assert.False(form.Visible);
            Assert.Contains("UFScanner Uninit: OK", messages.Text);
        });

        [Fact]
        public void Identify_EnrolledPrint_WritesTheUsersIdAndEnds()
        {
            // Enrolment runs on a UI thread and disposes its form before the separate process
            // starts; seed 21 then places an image identical to the one enrolled.
            OnUiThread(() =>
            {
                using (var form = OpenEnrolment())
                {
                    Enroll(form, "2", 21);
                    Click(form, "button6");
                }
            });
            app.PlaceFinger(21);
            Assert.Equal("2", Identify());
        }

        [Fact]
        public void Identify_UnknownPrint_WritesZero()
        {
            app.PlaceFinger(99);
            Assert.Equal("0", Identify());
        }
    }
}
