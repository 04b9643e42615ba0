/*
 * Drives Form1 end to end through its buttons, and reads its private arrays to check the results.
 * Each test gets a fresh form and its own empty temporary folder, and Dispose removes both. The
 * static constructor starts ServiceStub once for the whole class. Tests press the buttons in the
 * order Browse, Thumb, Upload, Tag. Later assertions read arrays filled by earlier clicks: images,
 * imageThumbnails, imageLinks and tagLinks.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using AutoTagz;
using Xunit;

// Each test opens Form1, whose Load reads tags.cfg and clientID.cfg from the working directory, and
// clicks through the jobs. Upload and Tag go to the stand-in that AutoTagz.config points at.
public class FormTests : IDisposable
{
    /// <summary>
    /// Every expected tag link is this prefix followed by an upload link.
    /// </summary>
    static readonly string lookup = ConfigurationManager.AppSettings["tagLookupUrl"];
    /// <summary>
    /// ServiceStub runs in this process, so it reads tags.txt from this same folder.
    /// </summary>
    static readonly string samples = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples");
    /// <summary>
    /// A new name for each test instance keeps tests from sharing files.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "autotagz-" + Guid.NewGuid().ToString("N"));
    readonly Form1 form = new Form1();

    static FormTests()
    {
        // This runs once, before the first test. It listens on the port taken from imageUploadUrl.
        ServiceStub.Program.Start(new Uri(ConfigurationManager.AppSettings["imageUploadUrl"]).Port);
    }

    public FormTests()
    {
        Directory.CreateDirectory(folder);
        // Showing the form raises Load. It also puts the form in Application.OpenForms, which
        // Browse uses to tell it apart from the dialog.
        form.Show();
    }

    public void Dispose()
    {
        form.Dispose();
        Directory.Delete(folder, true);
    }

    T Field<T>(string name)
    {
        return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    void Click(string button)
    {
        ((Button)form.Controls[button]).PerformClick();
    }

    // Browse with the dialog opened on the folder and its OK button clicked, as a user would, or
    // opened as it is and cancelled.
    void Browse(bool ok = true)
    {
        if (ok)
            Field<FolderBrowserDialog>("folderBrowserDialog1").SelectedPath = folder;
        // Click blocks while the dialog is open. A Windows Forms timer, started beforehand, ticks
        // inside that modal loop and closes the dialog.
        Timer timer = new Timer { Interval = 200 };
        timer.Tick += (sender, e) =>
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(open => open != form);
            if (dialog != null)
            {
                // Stopping first keeps a later dialog from being closed by this timer.
                timer.Stop();
                (ok ? dialog.AcceptButton : dialog.CancelButton).PerformClick();
            }
        };
        timer.Start();
        Click("buttonBrowse");
    }

    void Picture(string name, int width, int height, Color color)
    {
        using (Bitmap bitmap = new Bitmap(width, height))
        {
            using (Graphics graphics = Graphics.FromImage(bitmap))
                graphics.Clear(color);
            // The data is always PNG, whatever the extension, so "a.bmp" holds PNG bytes.
            bitmap.Save(Path.Combine(folder, name), ImageFormat.Png);
        }
    }

    [Fact]
    public void BrowseListsTheChosenFolder()
    {
        // The files are written out of order, so the sorted list checked below shows sorting
        // rather than creation order.
        Picture("b.png", 10, 10, Color.Red);
        Picture("a.png", 10, 10, Color.Blue);
        Browse(false);
        Assert.Equal("", form.Controls["textBoxFolder"].Text);
        Browse();
        Assert.Equal(folder, form.Controls["textBoxFolder"].Text);
        Assert.Equal(new[] { "a.png", "b.png" }, Field<string[]>("images").Select(Path.GetFileName));
    }

    [Fact]
    public void ThumbWritesOneThumbnailPerPicture()
    {
        // Tall, wide and square sources must all become 100x100. a.bmp and a.png share a stem, so
        // each thumbnail name keeps the full file name.
        Picture("c.png", 30, 200, Color.Red);
        Picture("a.bmp", 320, 40, Color.Green);
        Picture("b.png", 64, 64, Color.Blue);
        Picture("a.png", 50, 50, Color.Yellow);
        Browse();
        Click("buttonThumb");
        string[] thumbs = Field<string[]>("imageThumbnails");
        Assert.Equal(Field<string[]>("images").Select(image => "thumb-" + Path.GetFileName(image) + ".jpg"),
            thumbs.Select(Path.GetFileName));
        Assert.All(Directory.GetFiles(Path.Combine(folder, "thumb")), thumb =>
        {
            using (Image image = Image.FromFile(thumb))
                Assert.Equal(new Size(100, 100), image.Size);
        });
        Assert.Equal(4, Directory.GetFiles(Path.Combine(folder, "thumb")).Length);
        ProgressBar bar = (ProgressBar)form.Controls["progressBarThumb"];
        Assert.Equal(bar.Maximum, bar.Value);
    }

    void UploadFrom(params string[] names)
    {
        foreach (string name in names)
            File.Copy(Path.Combine(samples, name), Path.Combine(folder, name));
        // A magenta picture is always added. Here it brings the total to two links.
        Picture("z.png", 30, 30, Color.Magenta);
        Browse();
        Click("buttonThumb");
        Click("buttonUpload");
    }

    [Fact]
    public void UploadLinksEachThumbnailToItsLookup()
    {
        UploadFrom("cat.png");
        string[] links = Field<string[]>("imageLinks");
        Assert.Equal(2, links.Length);
        for (int i = 0; i < links.Length; i++)
        {
            // The link serves back the exact thumbnail bytes that were uploaded.
            Assert.Equal(File.ReadAllBytes(Field<string[]>("imageThumbnails")[i]), new WebClient().DownloadData(links[i]));
            Assert.Equal(lookup + links[i], Field<string[]>("tagLinks")[i]);
        }
    }

    [Fact]
    public void TagNamesEachCopyByItsOwnPreferredTags()
    {
        // A thumbnail left from an earlier run, and Tag run twice.
        Directory.CreateDirectory(Path.Combine(folder, "thumb"));
        // A cyan thumb-0.jpg from an earlier run must not add a file or change cat's tags.
        Picture("thumb/thumb-0.jpg", 100, 100, Color.Cyan);
        UploadFrom("dog.jpg", "cat.png");
        Click("buttonTag");
        Click("buttonTag");
        // Each name is the picture's tags joined by underscores, then its index in the sorted
        // list. z.png, with no tags, becomes "2.png". Exactly three files after two runs means the
        // second run added no copies.
        Assert.Equal(new[] { "2.png", "cat_0.png", "outdoors_dog_sky_1.jpg" },
            Directory.GetFiles(Path.Combine(folder, "Tagged")).Select(Path.GetFileName).OrderBy(name => name));
        // The tagged copy holds the original picture's bytes, not its thumbnail's.
        Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "dog.jpg")), File.ReadAllBytes(Path.Combine(folder, "Tagged", "outdoors_dog_sky_1.jpg")));
    }

    [Fact]
    public void LookupWithoutMatchOrAnswerGivesItsMarker()
    {
        UploadFrom();
        Assert.Equal(new[] { "NO_TAGS_FOUND" }, form.getTagsIQDB(Field<string[]>("tagLinks")[0]));
        // "Failed!" is not an absolute URI, so the lookup answers 400.
        Assert.Equal(new[] { "ERROR FETCHING TAGS" }, form.getTagsIQDB(lookup + "Failed!"));
    }
}
