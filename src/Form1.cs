/*
 * Renames a folder's files by tags found for each one online. The form first reads the preferred
 * tags from tags.cfg and the client id from clientID.cfg in the working directory. Browse lists
 * the folder's files, Thumb writes a 100x100 thumbnail of each, and Upload posts each thumbnail to
 * the configured upload URL and builds a tag lookup URL from the returned link. Tag downloads each
 * lookup page, keeps only the preferred tags, and copies the original into a Tagged subfolder
 * under a name built from them. Each step reads arrays the previous step fills, so the buttons
 * must be used in that order.
 */
using System.IO;
using System.Net;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace AutoTagz
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Sent as the Client-ID authorization header on uploads; read at load only if still empty,
        /// from the first line of clientID.cfg.
        /// </summary>
        private string clientId;

        private string folder;

        /// <summary>
        /// Full paths in ordinal order. Index i in every array below refers to the same original
        /// file.
        /// </summary>
        private string[] images;
        private string[] imageThumbnails;
        private string[] imageLinks;
        private string[] tagLinks;
        private string[] tagList;
        private string log;

        /// <summary>
        /// Lines of tags.cfg. Only these tags can appear in output names, and they appear in this
        /// list's order.
        /// </summary>
        private string[] preferredTags;
        /// <summary>
        /// Shared by getTagsIQDB, while UploadImage creates its own client per call.
        /// </summary>
        private WebClient webclient = new WebClient();

        public Form1()
        {
            InitializeComponent();
        }
        private void Form1_Load(object sender, EventArgs e)
        {
            preferredTags = File.ReadAllLines(Directory.GetCurrentDirectory() + "/tags.cfg");
            if (String.IsNullOrEmpty(clientId))
            {
                clientId = File.ReadAllLines(Directory.GetCurrentDirectory() + "/clientID.cfg")[0];
            }

        }

        public string UploadImage(string image)
        {
            WebClient client = new WebClient();
            client.Headers.Add("Authorization", "Client-ID " + clientId);
            NameValueCollection parameters = new NameValueCollection();
            try
            {
                // The whole file is sent as a base64 form field named image.
                parameters.Add("image", Convert.ToBase64String(File.ReadAllBytes(image)));
                byte[] response =
                    client.UploadValues(System.Configuration.ConfigurationManager.AppSettings["imageUploadUrl"], parameters);
                // Takes the first link field in the reply; the lazy group stops at the next quote.
                // The prefix and quotes are then removed and escaped slashes undone, so a match of
                // link":"a\/b.png" becomes a/b.png. With no match the result is an empty string.
                string result = System.Text.Encoding.ASCII.GetString(response);
                string pattern = "link\":\"(.*?)\"";
                Regex findLink = new Regex(pattern);
                Match match = findLink.Match(result);

                string link = match.ToString();
                return link.Replace("link\":\"", "").Replace("\"", "").Replace("\\/", "/");

            }
            catch (Exception except)
            {
                // Any failure shows a message and returns "Failed!", which Upload appends to the
                // lookup URL like a real link.
                MessageBox.Show("Something went wrong. " + except.Message);
                return "Failed!";
            }
        }
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            textBoxFolder.Text = folderBrowserDialog1.SelectedPath;
            folder = folderBrowserDialog1.SelectedPath;
            // Every file is listed, with no filter on type. Ordinal order sorts by character code,
            // so "B.png" comes before "a.png".
            images = Directory.GetFiles(folderBrowserDialog1.SelectedPath).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        private void buttonThumb_Click(object sender, EventArgs e)
        {
            Directory.CreateDirectory(folderBrowserDialog1.SelectedPath + "/thumb");
            string thumbPath = folderBrowserDialog1.SelectedPath + "/thumb";
            int count = 0;
            progressBarThumb.Maximum = images.Length;
            progressBarThumb.Value = 0;
            imageThumbnails = new string[images.Length];

            foreach (string image in images)
            {
                System.Drawing.Image imgPhoto = System.Drawing.Image.FromFile(image);
                System.Drawing.Image.GetThumbnailImageAbort myCallback = delegate { return false; };
                // The size is exactly 100x100, whatever the aspect ratio; the callback returns
                // false so generation is never cancelled.
                System.Drawing.Image imgPhotoThumb = imgPhoto.GetThumbnailImage(100, 100, myCallback, new IntPtr());
                // The thumbnail is named after the whole original name with ".jpg" added, so no two
                // originals share one, and is listed at the original's index.
                imageThumbnails[count] = thumbPath + "/thumb-" + Path.GetFileName(image) + ".jpg";
                imgPhotoThumb.Save(imageThumbnails[count]);
                imgPhotoThumb.Dispose();
                imgPhoto.Dispose();
                progressBarThumb.Value += 1;
                count++;
            }
        }

        private void buttonUpload_Click(object sender, EventArgs e)
        {
            int count = 0;
            imageLinks = new string[imageThumbnails.Length];
            tagLinks = new string[imageThumbnails.Length];
            progressBarUpload.Maximum = imageThumbnails.Length;
            progressBarUpload.Value = 0;
            foreach (string image in imageThumbnails)
            {
                imageLinks[count] = UploadImage(image);
                // The lookup URL is the configured prefix with the image link appended directly.
                tagLinks[count] = System.Configuration.ConfigurationManager.AppSettings["tagLookupUrl"] + imageLinks[count];
                progressBarUpload.Value += 1;
                // The loop runs on the UI thread, so the bar is repainted explicitly after each
                // upload.
                progressBarUpload.Update();
                count++;
            }
        }

        private void buttonTag_Click(object sender, EventArgs e)
        {
            tagLoop();
        }

        public string[] getTagsIQDB(string link)
        {
            string tags;
            try
            {
                tags = webclient.DownloadString(link);
                if (tags.Contains("No relevant matches"))
                {
                    tags = "NO_TAGS_FOUND";
                }
                else
                {
                    // Takes the text from the first "Tags:" to the next quote and puts each
                    // space-separated tag on its own line. Example: Tags: a b" becomes a newline,
                    // a, newline, b, which splits into "", "a", "b". With no match the result is
                    // one empty entry.
                    tags = Regex.Match(tags, "Tags:.*?\"").Value.Replace("Tags:", "").Replace(" ", Environment.NewLine).Replace("\"", "");
                }
            }
            catch (Exception)
            {
                // The sentinel strings reach a file name only if tags.cfg lists them.
                tags = "ERROR FETCHING TAGS";
            }
            return tags.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
        }

        public void tagLoop()
        {
            Directory.CreateDirectory(folderBrowserDialog1.SelectedPath + "/Tagged");
            int count = 0;
            progressBarTag.Maximum = images.Length;
            progressBarTag.Value = 0;
            // Links are matched to originals by position, so tagLinks[i] must come from the i-th
            // thumbnail, which must come from images[i]. Thumb lists each thumbnail at its original's
            // index, so the positions line up.
            foreach (string tagLink in tagLinks)
            {
                string tmpName = "";
                List<string> compareTags = new List<string>();
                // Null slots from compareArrays and empty split entries are skipped below.
                foreach (string item in compareArrays(getTagsIQDB(tagLink), preferredTags))
                {
                    compareTags.Add(item);
                }

                foreach (string tag in compareTags)
                {
                    if (!(tag == null || tag == "" || tag == " "))
                    {
                        tmpName += tag + "_";
                    }
                }
                // The index keeps names unique. Example: tags cat and dog for the fourth file
                // (count 3), a .png, give cat_dog_3.png; no tags give 3.png.
                tmpName += count + Path.GetExtension(images[count]);
                // Overwrite is enabled, so running Tag again replaces earlier copies.
                File.Copy(images[count], folderBrowserDialog1.SelectedPath + "/Tagged/" + tmpName, true);
                progressBarTag.Value += 1;
                count++;
            }
        }
        private string[] compareArrays(string[] refArray, string[] compArray)
        {
            // The result has one slot per found tag, and a preferred tag listed twice is kept once,
            // so at most every found tag can match. Matches fill from the start in preferred-list
            // order, and unused slots stay null. Example: found {a,b}, preferred {b,c,a} gives {b,a}.
            string[] ret = new string[refArray.Length];
            int index = 0;
            foreach (string item in compArray)
            {
                if (refArray.Contains(item) && !ret.Contains(item))
                {
                    ret[index] = item;
                    index++;
                }
            }
            return ret;
        }

    }
}
