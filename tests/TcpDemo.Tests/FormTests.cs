/*
 * Drives the main form through FormDriver and checks what the user sees. This covers the start
 * page and its defaults, and the work-mode radio buttons switching tab pages. It covers the sample
 * rate box being enabled only for pcm, and the Open dialog filling the file box. It also covers
 * the status log keeping its newest 100 lines with a copy menu, and error boxes for bad audio
 * files. Modal dialogs are answered by a callback, which finds their controls by walking the
 * control tree with All.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TcpDemo.Tests
{
    public class FormTests
    {
        [Fact]
        public void StartShowsThePlayFilePage()
        {
            using (var driver = new FormDriver())
            {
                Assert.Equal("Tcp Demo V1.0", driver.Form.Text);
                Assert.True(driver.Get<RadioButton>("radBtnPlayFile").Checked);
                Assert.Same(driver.Get<TabPage>("tbPagePlayFile"), driver.Get<TabControl>("tabControl1").SelectedTab);
                // Control names are built from the page name, and both pages start with the same
                // three defaults.
                foreach (string page in new[] { "Intercom", "Record" })
                {
                    Assert.Equal("mic", driver.Get<ComboBox>("cmbBox" + page + "InputSource").Text);
                    Assert.Equal("g711u", driver.Get<ComboBox>("cmbBox" + page + "Payload").Text);
                    Assert.Equal("8000", driver.Get<ComboBox>("cmbBox" + page + "Samplerate").Text);
                }
                Assert.False(driver.Get<Button>("btnDisconnect").Enabled);
                Assert.True(driver.Get<Button>("btnConnect").Enabled);
                Assert.Empty(driver.Log);
            }
        }

        [Fact]
        public void WorkModeShowsItsPageAndOnlyPcmTakesASampleRate()
        {
            using (var driver = new FormDriver())
            {
                var tabs = driver.Get<TabControl>("tabControl1");
                driver.Get<RadioButton>("radBtnIntercom").Checked = true;
                Assert.Same(driver.Get<TabPage>("tbPageIntercom"), tabs.SelectedTab);
                driver.Get<RadioButton>("radBtnRecord").Checked = true;
                Assert.Same(driver.Get<TabPage>("tbPageRecord"), tabs.SelectedTab);
                driver.Get<RadioButton>("radBtnPlayFile").Checked = true;
                Assert.Same(driver.Get<TabPage>("tbPagePlayFile"), tabs.SelectedTab);

                foreach (string page in new[] { "Intercom", "Record" })
                {
                    var payload = driver.Get<ComboBox>("cmbBox" + page + "Payload");
                    var samplerate = driver.Get<ComboBox>("cmbBox" + page + "Samplerate");
                    // The default payload is g711u, so the sample rate box starts disabled. Only
                    // pcm enables it, and g722 disables it again.
                    Assert.False(samplerate.Enabled);
                    payload.SelectedItem = "pcm";
                    Assert.True(samplerate.Enabled);
                    payload.SelectedItem = "g722";
                    Assert.False(samplerate.Enabled);
                }
            }
        }

        [Fact]
        public void OpenPutsTheChosenFileIntoAudioFile()
        {
            string path = Audio.Tone(Path.Combine(Audio.Folder(), "chosen.wav"), 8000, 440, 0.1);
            using (var driver = new FormDriver())
            {
                driver.AnswerDialog(() => driver.Get<Button>("btnOpenFile").PerformClick(), dialog =>
                {
                    // The dialog's file name box is the combo box with empty text. The Open button
                    // may carry an & mnemonic, so the & is stripped before comparing.
                    All(dialog).OfType<ComboBox>().First(c => c.Text == "").Text = path;
                    All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
                });
                Assert.Equal(path, driver.Get<TextBox>("txtBoxPlayFile").Text);
            }
        }

        /// <summary>
        /// Yields every descendant lazily and depth first, each parent before its children.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        [Fact]
        public void LogKeepsTheNewestHundredAndCopiesTheSelectedLine()
        {
            using (var driver = new FormDriver())
            {
                var log = driver.Get<ListBox>("ListBoxStatus");
                for (int i = 0; i < 105; i++)
                {
                    // Octet 300 is out of range, so each Connect only logs an invalid-ip line. The
                    // 105 attempts overflow the log.
                    driver.Get<TextBox>("txtBoxServerIp").Text = "300.0.0." + i;
                    driver.Get<Button>("btnConnect").PerformClick();
                }
                // New lines go on top and the oldest drop off. Index 0 holds attempt 104, index 99
                // holds attempt 5, and attempts 0 to 4 are gone.
                Assert.Equal(100, log.Items.Count);
                Assert.Equal(">> Server ip [300.0.0.104] is invalid, please check it", log.Items[0]);
                Assert.Equal(">> Server ip [300.0.0.5] is invalid, please check it", log.Items[99]);

                var menu = log.ContextMenuStrip;
                ToolStripItem copy = menu.Items[0];
                menu.Show(log, 10, 10);
                // Copy is enabled only while a line is selected, and this is decided each time the
                // menu opens.
                Assert.False(copy.Enabled);
                menu.Close();
                log.SelectedIndex = 3;
                menu.Show(log, 10, 10);
                Assert.True(copy.Enabled);
                copy.PerformClick();
                // Index 3 counts down from the newest, attempt 104, so it holds attempt 101.
                Assert.Equal(">> Server ip [300.0.0.101] is invalid, please check it", Clipboard.GetText());
            }
        }

        [Fact]
        public void MistakesInTheAudioFileShowAnErrorBox()
        {
            string folder = Audio.Folder();
            string text = Path.Combine(folder, "note.txt");
            File.WriteAllText(text, "not audio");
            string broken = Path.Combine(folder, "broken.wav");
            // Thirty bytes cut the wave file off inside its header.
            File.WriteAllBytes(broken, File.ReadAllBytes(Audio.Tone(Path.Combine(folder, "tone.wav"), 8000, 440, 0.1)).Take(30).ToArray());
            // A device is listening, so each failure below comes from the file, not from a missing
            // link.
            int port = Audio.StartDevice(null, folder);
            var cases = new[]
            {
                new { File = Path.Combine(folder, "missing.wav"), Message = "Audio file not exist,play failed." },
                new { File = text, Message = "Not support the audio file extension(.txt)" },
                new { File = broken, Message = "Get audio file properties exception ,play failed." },
            };
            using (var driver = new FormDriver())
            {
                foreach (var mistake in cases)
                {
                    driver.Get<TextBox>("txtBoxPlayFile").Text = mistake.File;
                    // Closing the error box lets Connect finish. The button then comes back
                    // enabled and no connection is logged, so the file is checked before any link
                    // is made.
                    var texts = driver.AnswerDialog(() => driver.Connect(port), dialog => dialog.Close());
                    Assert.Contains(mistake.Message, texts);
                    Assert.True(driver.Get<Button>("btnConnect").Enabled);
                    Assert.DoesNotContain("has connected", driver.Log);
                }
            }
            // The device saves what it receives into received files, so none existing means
            // nothing was sent in any case.
            Assert.Empty(Directory.GetFiles(folder, "received*"));
        }
    }
}
