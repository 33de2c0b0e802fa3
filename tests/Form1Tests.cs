/*
 * Exercises Form1 through its private controls and click handlers the way a user would, each test
 * on a fresh form and a fresh temporary folder. The constructor shows the form and creates the
 * folder, and Dispose closes the form and deletes the folder. Control and Click reach private
 * fields and handlers by reflection, and DoubleClick selects an item before firing a list box's
 * handler. The tests cover the drive lists, choosing a source and a target by double-click, and
 * what the copy button writes or refuses to write.
 */
namespace kopiera_till_extern_enhet.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Xunit;

    // Drives Form1 as the clicks do: its controls and handlers are private, so they are reached
    // by reflection.
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so no form or list state carries over
        /// between tests.
        /// </summary>
        private readonly Form1 form = new Form1();
        /// <summary>
        /// A random name under the system temp path keeps the folders of separate tests apart.
        /// </summary>
        private readonly string temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public Form1Tests()
        {
            // Shown as Application.Run shows it: a label on a hidden form is never Visible.
            this.form.Show();
            Directory.CreateDirectory(this.temp);
        }

        public void Dispose()
        {
            this.form.Dispose();
            // The delete is recursive, so it also removes everything a test copied into the target
            // folder.
            Directory.Delete(this.temp, true);
        }

        private T Control<T>(string name)
        {
            // GetField returns null for an unknown name, so a misspelled control name fails here
            // with a NullReferenceException. A field of another type fails with an
            // InvalidCastException.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.form);
        }

        private void Click(string handler)
        {
            // The form is passed as sender with empty event args, as the real event would pass
            // them.
            typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this.form, new object[] { this.form, EventArgs.Empty });
        }

        private void DoubleClick(string listBox, string item)
        {
            ListBox list = this.Control<ListBox>(listBox);
            // Paths that Form1 never listed, such as temp folders or a missing path, are added
            // first, because setting SelectedItem to a value not in the list selects nothing.
            if (!list.Items.Contains(item))
            {
                list.Items.Add(item);
            }
            list.SelectedItem = item;
            this.Click(listBox + "_DoubleClick");
        }

        private string[] Items(string listBox)
        {
            // Every item is cast to string, so a list holding other objects throws here.
            return this.Control<ListBox>(listBox).Items.Cast<string>().ToArray();
        }

        private string MakeFolder(string name, params string[] files)
        {
            string folder = Path.Combine(this.temp, name);
            Directory.CreateDirectory(folder);
            foreach (string file in files)
            {
                // The content includes the file name, so each copy can be checked against its own
                // source file.
                File.WriteAllText(Path.Combine(folder, file), "innehåll " + file);
            }
            return folder;
        }

        [Fact]
        public void StartListsTheDrivesInBothLists()
        {
            string[] drives = Environment.GetLogicalDrives();
            Assert.Equal(drives, this.Items("listBox1"));
            Assert.Equal(drives, this.Items("listBox2"));
        }

        [Fact]
        public void UppdateraDriverListsEachDriveOnce()
        {
            this.Click("button2_Click");
            // A second refresh must replace the lists rather than append to them, so each drive
            // still appears once.
            this.Click("button2_Click");
            string[] drives = Environment.GetLogicalDrives();
            Assert.Equal(drives, this.Items("listBox1"));
            Assert.Equal(drives, this.Items("listBox2"));
        }

        [Fact]
        public void DoubleClickOnTargetDriveShowsIt()
        {
            string drive = Environment.GetLogicalDrives()[0];
            this.DoubleClick("listBox1", drive);
            Label label2 = this.Control<Label>("label2");
            Assert.True(label2.Visible);
            Assert.Equal(drive, label2.Text);
        }

        [Fact]
        public void DoubleClickOnSourceDriveListsItsFolders()
        {
            // The temp folder's root is a drive that surely exists, so it should be in the source
            // list.
            string drive = Path.GetPathRoot(this.temp);
            Assert.Contains(drive, this.Items("listBox2"));
            this.DoubleClick("listBox2", drive);
            // Both sides are sorted so that only the set of folders is compared.
            Assert.Equal(Directory.GetDirectories(drive).OrderBy(d => d), this.Items("listBox3").OrderBy(d => d));

            // A double-click with nothing selected, then on a drive that is gone since it was listed.
            this.Control<ListBox>("listBox2").SelectedIndex = -1;
            this.Click("listBox2_DoubleClick");
            // An exception in the handler would reach the test through Invoke and fail it, so both
            // cases must pass quietly and leave the folder list empty.
            this.DoubleClick("listBox2", Path.Combine(this.temp, "borta"));
            Assert.Empty(this.Items("listBox3"));
        }

        [Fact]
        public void DoubleClickOnFolderShowsItAsSource()
        {
            string folder = this.MakeFolder("källa");
            this.DoubleClick("listBox3", folder);
            Label label5 = this.Control<Label>("label5");
            Assert.True(label5.Visible);
            Assert.Equal(folder, label5.Text);
        }

        [Fact]
        public void KopieraWritesMarkersAndCopiesAllowedFilesOntoTheTarget()
        {
            // The two files ending in .t or .T, in either case, are the ones the test expects
            // markers for; b.exe and c.pdf must not be copied.
            string source = this.MakeFolder("källa", "data.t", "UP.T", "a.txt", "b.exe", "c.pdf");
            // A mounted drive under Mono: its path with no trailing separator.
            string target = this.MakeFolder("usb");
            this.DoubleClick("listBox1", target);
            this.DoubleClick("listBox3", source);
            this.Click("button1_Click");

            foreach (string marker in new[] { "data.r", "data.u", "UP.R", "UP.U" })
            {
                Assert.Equal(0, new FileInfo(Path.Combine(target, marker)).Length);
            }
            foreach (string copy in new[] { "data.t", "UP.T", "a.txt" })
            {
                Assert.Equal("innehåll " + copy, File.ReadAllText(Path.Combine(target, copy)));
            }
            // 7 is 4 empty markers plus 3 copies, so b.exe and c.pdf must be absent.
            Assert.Equal(7, Directory.GetFiles(target).Length);
            // Only källa and usb may exist in temp, so nothing may be written beside the target by
            // joining its path to a file name without a separator.
            Assert.Equal(2, Directory.GetFileSystemEntries(this.temp).Length);
            Label label7 = this.Control<Label>("label7");
            Assert.True(label7.Visible);
            Assert.Matches("^Kopiering gjord senast [0-9]{2}:[0-9]{2}:[0-9]{2}$", label7.Text);
        }

        [Fact]
        public void KopieraWithoutSourceOrTargetAsksForItAndWritesNothing()
        {
            // Neither a source nor a target is chosen yet.
            this.Click("button1_Click");
            Assert.Equal("Välj källbibliotek!", this.Control<Label>("label6").Text);

            string source = this.MakeFolder("källa", "data.t", "a.txt");
            this.DoubleClick("listBox3", source);
            this.Click("button1_Click");
            Assert.Equal("Välj målbibliotek!", this.Control<Label>("label6").Text);

            Assert.True(this.Control<Label>("label6").Visible);
            Assert.False(this.Control<Label>("label7").Visible);
            Assert.Single(Directory.GetFileSystemEntries(this.temp));
            // The source still holds its two files, so the refused copy changed nothing.
            Assert.Equal(2, Directory.GetFiles(source).Length);
        }
    }
}
