/*
 * Lists the files in the failed-uploads folder and lets the user upload them all again. When the
 * form is shown, columns are added and fillList fills the list, storing each file's FileInfo in
 * its item's Tag. The upload button reads those Tags, posts each file with Program.EQServer's API
 * access token, and deletes the file once the post returns. It logs any failure and then refills
 * the list, so only files still on disk stay listed.
 */
using System;
using System.Windows.Forms;
using System.IO;
using log4net;
using ImageServer.Classes;
using System.Globalization;
using Common;

namespace ImageServer
{
    public partial class FailedFiles : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FailedFiles));

        public FailedFiles()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shown runs before any listing, so the button starts disabled and fillList enables it
        /// only when it finds at least one file.
        /// </summary>
        private void FailedFiles_Shown(object sender, EventArgs e)
        {
            // Add in lvFailedFiles all the current files in the failed directory
            lvFailedFiles.Columns.Add("Filename", 350, HorizontalAlignment.Left);
            lvFailedFiles.Columns.Add("Size", 70, HorizontalAlignment.Right);
            lvFailedFiles.Columns.Add("Time", 150, HorizontalAlignment.Left);
            btnFailedUpload.Enabled = false;

            fillList();
        }

        private void fillList()
        {
            lvFailedFiles.Items.Clear();

            // Without a "faileduploads" setting this falls back to a "failed" subfolder of the
            // current working directory.
            string directory = Config.GetAppSetting("faileduploads", System.IO.Directory.GetCurrentDirectory() + @"\failed");
            txtDirectory.Text = directory;

            // The folder is created when missing so that GetFiles below has a folder to read; a
            // new folder yields an empty list.
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            DirectoryInfo di = new DirectoryInfo(directory);
            FileInfo[] files = di.GetFiles("*.*");
            foreach (FileInfo fi in files)
            {
                string filename = fi.Name;
                string size = fi.Length.ToString();
                string date = fi.CreationTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

                var item = new ListViewItem(new string[] { filename, size, date });
                // The upload handler reads the FileInfo back from Tag, so every listed item must
                // carry one.
                item.Tag = fi;
                lvFailedFiles.Items.Add(item);
            }

            // With no files the button stays disabled, as set in the Shown handler or in the
            // upload handler before the refill.
            if (files.Length > 0)
            {
                btnFailedUpload.Enabled = true;
            }
        }

        private void btnFailedUpload_Click(object sender, EventArgs e)
        {
            btnFailedUpload.Enabled = false;
            foreach (ListViewItem i in lvFailedFiles.Items)
            {
                try
                {
                    FileInfo fi = (FileInfo)i.Tag;

                    var img = new Image();
                    img.Name = fi.Name;
                    img.Data = File.ReadAllBytes(fi.FullName);
                    var imageUpload = new ImageUpload();

                    imageUpload.Post(img, Program.EQServer.ApiAccessToken);
                    log.DebugFormat("Uploaded " + fi.Name);
                    // The delete runs only after Post returns without throwing, so a file whose
                    // upload fails stays on disk and shows again after the refill.
                    fi.Delete();
                }
                catch (Exception ee)
                {
                    log.Error(ee);
                }
                    
            }
            // Refilling rebuilds the list from disk, dropping files deleted above and enabling the
            // button again if any are left.
            fillList();
        }
    }
}
