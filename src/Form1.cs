/*
 * A Windows Forms tool that copies the files of one chosen folder to a chosen drive. Both drive
 * lists are filled from the logical drives. Double-clicking a drive in listBox1 picks the target,
 * shown in label2. Double-clicking a drive in listBox2 lists its folders in listBox3, and
 * double-clicking one of those picks the source, shown in label5. The Visible flags of these two
 * hidden labels act as the selection state, and the copy button runs only when both are visible.
 */
namespace kopiera_till_extern_enhet
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class Form1 : Form
    {
        private ListBox listBox1;
        private Label label1;
        private Label label2;
        private ListBox listBox2;
        private Label label3;
        private Label label4;
        private ListBox listBox3;
        private Label label5;
        private Button button1;
        private Button button2;
        private Label label6;
        private Label label7;
        /// <summary>
        /// Stays null here, so Dispose skips it through its null check.
        /// </summary>
        private Container components = null;

        public Form1()
        {
            this.InitializeComponent();
            // Fills both lists the same way as the refresh button, so either can supply a drive
            // root such as "E:\".
            string[] logicalDrives = Environment.GetLogicalDrives();
            for (int i = 0; i < logicalDrives.Length; i++)
            {
                this.listBox1.Items.Add(logicalDrives[i]);
                this.listBox2.Items.Add(logicalDrives[i]);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listBox1 = new ListBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.listBox2 = new ListBox();
            this.label3 = new Label();
            this.label4 = new Label();
            this.listBox3 = new ListBox();
            this.label5 = new Label();
            this.button1 = new Button();
            this.button2 = new Button();
            this.label6 = new Label();
            this.label7 = new Label();
            base.SuspendLayout();
            this.listBox1.ItemHeight = 0x10;
            this.listBox1.Location = new Point(8, 0x30);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new Size(0x48, 0x74);
            this.listBox1.TabIndex = 0;
            this.listBox1.DoubleClick += new EventHandler(this.listBox1_DoubleClick);
            this.label1.Location = new Point(0, 0x10);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0xb0, 0x17);
            this.label1.TabIndex = 1;
            this.label1.Text = "Målenhet (diskett, usb, etc)";
            this.label2.Location = new Point(0x20, 0xb0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x48, 0x17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Målenhet";
            this.label2.Visible = false;
            this.listBox2.ItemHeight = 0x10;
            this.listBox2.Location = new Point(0x138, 0x30);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new Size(0x58, 0x54);
            this.listBox2.TabIndex = 3;
            this.listBox2.DoubleClick += new EventHandler(this.listBox2_DoubleClick);
            this.listBox2.SelectedIndexChanged += new EventHandler(this.listBox2_SelectedIndexChanged);
            this.label3.Location = new Point(0x120, 0x10);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x70, 0x17);
            this.label3.TabIndex = 4;
            this.label3.Text = "Drive (C, D, etc)";
            this.label4.Location = new Point(0x120, 0x90);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x40, 0x17);
            this.label4.TabIndex = 5;
            this.label4.Text = "Katalog";
            this.listBox3.ItemHeight = 0x10;
            this.listBox3.Location = new Point(0xd8, 0xa8);
            this.listBox3.Name = "listBox3";
            this.listBox3.Size = new Size(0xc0, 0xa4);
            this.listBox3.Sorted = true;
            this.listBox3.TabIndex = 6;
            this.listBox3.DoubleClick += new EventHandler(this.listBox3_DoubleClick);
            this.label5.Location = new Point(0xf8, 0x158);
            this.label5.Name = "label5";
            this.label5.Size = new Size(160, 0x17);
            this.label5.TabIndex = 7;
            this.label5.Text = "Målenhet";
            this.label5.Visible = false;
            this.button1.Location = new Point(8, 0xd0);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x70, 0x20);
            this.button1.TabIndex = 8;
            this.button1.Text = "Kopiera";
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.Location = new Point(120, 80);
            this.button2.Name = "button2";
            this.button2.Size = new Size(0x98, 0x20);
            this.button2.TabIndex = 9;
            this.button2.Text = "Uppdatera Driver";
            this.button2.Click += new EventHandler(this.button2_Click);
            this.label6.ForeColor = Color.Red;
            this.label6.Location = new Point(0x10, 0x108);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0xb0, 0x17);
            this.label6.TabIndex = 10;
            this.label6.Text = "label6";
            this.label6.Visible = false;
            this.label7.Location = new Point(8, 0x130);
            this.label7.Name = "label7";
            this.label7.Size = new Size(200, 0x17);
            this.label7.TabIndex = 11;
            this.label7.Text = "Kopiering klar!!";
            this.label7.Visible = false;
            base.AutoScaleBaseSize = new Size(6, 15);
            base.ClientSize = new Size(0x1a0, 0x178);
            base.Controls.Add(this.label7);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.listBox3);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.listBox2);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.listBox1);
            base.Name = "Form1";
            this.Text = "Kopiera till extern enhet (dubbelklicka)";
            base.ResumeLayout(false);
        }

        [STAThread]
        private static void Main()
        {
            // Windows Forms needs the STA thread set by the attribute above.
            Application.Run(new Form1());
        }

        private void listBox2_DoubleClick(object sender, EventArgs e)
        {
            if (this.listBox2.SelectedItem == null)
            {
                return;
            }
            // The list is cleared before reading, so a drive that fails to read leaves it empty
            // rather than showing the previous drive's folders.
            this.listBox3.Items.Clear();
            string[] directories;
            try
            {
                // Only the folders directly under the drive root are listed.
                directories = Directory.GetDirectories(this.listBox2.SelectedItem.ToString());
            }
            catch (IOException)
            {
                // A drive with no media, or one that is gone, has no folders to list.
                return;
            }
            for (int i = 0; i < directories.Length; i++)
            {
                this.listBox3.Items.Add(directories[i]);
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            string[] logicalDrives = Environment.GetLogicalDrives();
            // Clearing first stops refreshes from adding duplicates. Targets and sources already
            // chosen in label2 and label5 are kept.
            this.listBox1.Items.Clear();
            this.listBox2.Items.Clear();
            for (int i = 0; i < logicalDrives.Length; i++)
            {
                this.listBox1.Items.Add(logicalDrives[i]);
                this.listBox2.Items.Add(logicalDrives[i]);
            }
        }

        private void listBox1_DoubleClick(object sender, EventArgs e)
        {
            if (this.listBox1.SelectedItem == null)
            {
                return;
            }
            // Making label2 visible is what button1_Click checks to know a target was chosen.
            this.label2.Visible = true;
            this.label2.Text = this.listBox1.SelectedItem.ToString();
        }

        private void listBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void listBox3_DoubleClick(object sender, EventArgs e)
        {
            if (this.listBox3.SelectedItem == null)
            {
                return;
            }
            // The full folder path becomes the copy source read by button1_Click.
            this.label5.Visible = true;
            this.label5.Text = this.listBox3.SelectedItem.ToString();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.label6.Visible = false;
            this.label7.Visible = false;
            string fileName = "";
            string filePath = "";
            string baseName = "";
            int num = 0;
            FileStream stream = null;
            // The label text is used as the path, so the last double-click in each list wins.
            if (this.label2.Visible && this.label5.Visible)
            {
                // Only files directly in the source folder are taken. Subfolders are not copied.
                string[] files = Directory.GetFiles(this.label5.Text);
                for (num = 0; num < files.Length; num++)
                {
                    fileName = Path.GetFileName(files[num]);
                    // EndsWith is case-sensitive here, so ".t" and ".T" need separate branches.
                    // For "data.t", baseName is "data" and empty "data.r" and "data.u" files are
                    // made on the target. File.Create truncates any file already there.
                    if (fileName.EndsWith(".t"))
                    {
                        // Dropping two characters removes the ".t" or ".T" extension.
                        baseName = fileName.Substring(0, fileName.Length - 2);
                        filePath = Path.Combine(this.label2.Text, baseName + ".r");
                        stream = File.Create(filePath);
                        stream.Close();
                        filePath = Path.Combine(this.label2.Text, baseName + ".u");
                        stream = File.Create(filePath);
                        stream.Close();
                        continue;
                    }
                    if (fileName.EndsWith(".T"))
                    {
                        baseName = fileName.Substring(0, fileName.Length - 2);
                        filePath = Path.Combine(this.label2.Text, baseName + ".R");
                        stream = File.Create(filePath);
                        stream.Close();
                        filePath = Path.Combine(this.label2.Text, baseName + ".U");
                        stream = File.Create(filePath);
                        stream.Close();
                    }
                }
                // This second pass runs after the companion files exist. A source file with the
                // same name, such as "data.r", overwrites its empty companion. The ".t" files
                // themselves are copied too.
                for (num = 0; num < files.Length; num++)
                {
                    fileName = Path.GetFileName(files[num]);
                    filePath = Path.Combine(this.label5.Text, fileName);
                    // These case-sensitive checks skip files by extension, so a name ending in
                    // ".DLL" is still copied.
                    if (!filePath.EndsWith(".dll") && !filePath.EndsWith(".exe") && !filePath.EndsWith(".bpl") && !filePath.EndsWith(".pdf") && !filePath.EndsWith(".zip") && !filePath.EndsWith(".jpg") && !filePath.EndsWith(".gif") && !filePath.EndsWith(".bmp") && !filePath.EndsWith(".xls") && !filePath.EndsWith(".wps") && !filePath.EndsWith(".htm"))
                    {
                        // Path.Combine also serves a drive root without a trailing separator,
                        // e.g. a mount folder under Mono. Existing files are overwritten.
                        File.Copy(filePath, Path.Combine(this.label2.Text, fileName), true);
                    }
                }
                this.label7.Visible = true;
                // TimeOfDay prints as "hh:mm:ss" plus any fraction. The first 8 characters keep,
                // for example, "14:05:09".
                this.label7.Text = "Kopiering gjord senast " + DateTime.Now.TimeOfDay.ToString().Substring(0, 8);
            }
            else if (!this.label5.Visible)
            {
                // The source is checked first, so with nothing chosen this is the message shown.
                this.label6.Text = "Välj källbibliotek!";
                this.label6.Visible = true;
                this.label7.Visible = false;
            }
            else if (!this.label2.Visible)
            {
                this.label6.Text = "Välj målbibliotek!";
                this.label6.Visible = true;
                this.label7.Visible = false;
            }
        }
    }
}
