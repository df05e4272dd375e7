/*
 * Drives the screenshot form, the explorer, the prompt, the audio player, the bitmap headers and
 * the registry wrapper through xUnit, reaching private fields and methods by reflection. Each test
 * instance makes a random temp folder and points COREDLL_REGISTRY at a sibling ".registry"
 * directory, so registry values never carry over between tests. Capture tests seed the settings
 * key before building the form, call CaptureTo and pump the message loop before checking results.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using App.Resources;
using Configuration;
using Explorer;
using Prompts;
using Registry;
using Screenshots;
using Xunit;

// Each test runs the program's own classes against a new registry folder of the coredll stand-in.
public class ScreenshotsTests : IDisposable
{
    /// <summary>
    /// A random name keeps repeated or parallel runs apart; the registry directory is this path
    /// plus ".registry".
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public ScreenshotsTests()
    {
        Directory.CreateDirectory(folder);
        // Set before any registry access in the test, so every key the form opens lands in this
        // test's registry directory.
        Environment.SetEnvironmentVariable("COREDLL_REGISTRY", folder + ".registry");
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
        // The registry directory exists only if something created it during the test, so it is
        // checked before deleting.
        if (Directory.Exists(folder + ".registry"))
            Directory.Delete(folder + ".registry", true);
    }

    [DllImport("coredll.dll")]
    private static extern IntPtr GetClipboardData(uint format);

    private static T Get<T>(object form, string field)
    {
        // GetField returns null for an unknown name, so a misspelled field fails here with
        // NullReferenceException.
        return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    private static void Call(object form, string method, params object[] args)
    {
        // Invoke wraps any exception thrown by the method in TargetInvocationException.
        form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
    }

    private static void Pump(Func<bool> done)
    {
        // Runs queued events in 20 ms steps until done() holds, for at most 500 rounds, about 10
        // seconds. It returns silently on timeout, so callers assert afterwards.
        for (int i = 0; i < 500 && !done(); i++)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    private static void ClickToolBar(ScreenshotForm form, string button)
    {
        // OnButtonClick is protected; invoking it raises ButtonClick, so the form's
        // toolBar1_ButtonClick handler runs as for a real tap.
        typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Get<ToolBar>(form, "toolBar1"),
            new object[] { new ToolBarButtonClickEventArgs(Get<ToolBarButton>(form, button)) });
    }

    private static RegistryKey Settings()
    {
        // CreateSubKey opens the key, or creates it if absent, so seeding works on an empty
        // registry.
        return RegistryRoots.CurrentUser.CreateSubKey(StringTable.SettingsKeyPrefix() + StringTable.DefaultCaptureName());
    }

    // A shown form whose settings capture into this test's folder, with a short delay.
    private ScreenshotForm CaptureForm()
    {
        RegistryKey key = Settings();
        // 0 turns the relative path off, so RelativePath is used as given and captures land in the
        // test folder.
        key.SetValue(StringTable.RelativePathEnabledValue(), 0);
        key.SetValue(StringTable.RelativePathValue(), folder);
        // 10 replaces the delay of 100 that the start-up test expects, keeping captures quick.
        key.SetValue(StringTable.CaptureDelayValue(), 10);
        // Closed before the form is built, so the constructor reads these values.
        key.Close();
        ScreenshotForm form = new ScreenshotForm();
        form.Show();
        return form;
    }

    private static string CaptureAndWait(ScreenshotForm form, string fileName)
    {
        Call(form, "CaptureTo", fileName);
        // Lets the form's queued events, such as its timer ticks, run until the form is visible;
        // lastCapture is read only then.
        Pump(() => form.Visible);
        return Get<string>(form, "lastCapture");
    }

    [Fact]
    public void StartListsSeededFormatsAndRestoresSettings()
    {
        RegistryKey key = Settings();
        key.SetValue(StringTable.LastCaptureValue(), "/captures/last.png");
        key.Close();
        ScreenshotForm form = new ScreenshotForm();
        // Index 2 is PNG, which later tests select.
        Assert.Equal(new object[] { "Bitmap (*.bmp)", "JPEG (*.jpg)", "PNG (*.png)" }, new System.Collections.ArrayList(Get<ComboBox>(form, "cbxLeftFormat").Items).ToArray());
        Assert.Equal(100, Get<NumericUpDown>(form, "numLeftCaptureDelay").Value);
        Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Screenshots"), Get<Label>(form, "lblLeftDirectory").Text);
        Assert.Equal("/captures/last.png", Get<TextBox>(form, "txtInfo").Text);
    }

    [Fact]
    public void StartWithoutFormatsKeyThrows()
    {
        // Creating the directory first is the only difference from the start-up test. That test
        // sees the three formats; here the constructor is expected to throw.
        Directory.CreateDirectory(folder + ".registry");
        Assert.Throws<NullReferenceException>(() => new ScreenshotForm());
    }

    [Fact]
    public void SettingsOkSavesThemAndCancelBringsThemBack()
    {
        ScreenshotForm form = new ScreenshotForm();
        form.Show();
        Get<MenuItem>(form, "menuSettings").PerformClick();
        Assert.True(Get<Panel>(form, "panel1").Visible);
        Get<ComboBox>(form, "cbxLeftFormat").SelectedIndex = 2;
        Get<NumericUpDown>(form, "numLeftCaptureDelay").Value = 250;
        Get<CheckBox>(form, "chkLeftRelativePath").Checked = false;
        Get<TextBox>(form, "txtLeftRelativePath").Text = folder;
        Get<RadioButton>(form, "rbASTClipboard").Checked = true;
        Get<TextBox>(form, "txtLeftText").Text = "left";
        // OK saves the settings and brings back panel7.
        ClickToolBar(form, "btnOK");
        Assert.True(Get<Panel>(form, "panel7").Visible);
        form.Close();

        form = new ScreenshotForm();
        Assert.Equal(2, Get<ComboBox>(form, "cbxLeftFormat").SelectedIndex);
        Assert.Equal(folder, Get<Label>(form, "lblLeftDirectory").Text);
        Assert.True(Get<RadioButton>(form, "rbASTClipboard").Checked);
        Assert.Equal("left", Get<TextBox>(form, "txtLeftText").Text);
        Get<NumericUpDown>(form, "numLeftCaptureDelay").Value = 999;
        // Cancel reloads the saved delay of 250, discarding the unsaved 999.
        ClickToolBar(form, "btnCancel");
        Assert.Equal(250, Get<NumericUpDown>(form, "numLeftCaptureDelay").Value);
    }

    [Fact]
    public void CaptureWritesTheScreenInTheSelectedFormat()
    {
        ScreenshotForm form = CaptureForm();
        Get<ComboBox>(form, "cbxLeftFormat").SelectedIndex = 2;
        string capture = CaptureAndWait(form, Path.Combine(folder, "shot"));
        // The name had no extension, so the PNG format's ".png" is appended.
        Assert.Equal(Path.Combine(folder, "shot.png"), capture);
        // A PNG file starts with byte 0x89 and then "PNG", hence offset 1, length 3.
        Assert.Equal("PNG", Encoding.ASCII.GetString(File.ReadAllBytes(capture), 1, 3));
        Assert.Equal(capture, Get<TextBox>(form, "txtInfo").Text);
        Assert.NotNull(Get<PictureBox>(form, "pictureBox1").Image);
        form.Close();
        // A new form reading the path back shows that lastCapture was stored in the registry.
        Assert.Equal(capture, Get<string>(new ScreenshotForm(), "lastCapture"));
    }

    // BitmapWriter's file header is protected, so a subclass reaches it.
    private class Headers : Imaging.BitmapWriter
    {
        public static uint FileSize(short bits, int width, int height)
        {
            return new BitmapFileHeader(new BitmapInfoHeader(bits, width, height)).FileSize;
        }
    }

    [Fact]
    public void BitmapHeaderPadsEachRowToFourBytes()
    {
        // The 54 is the 14-byte file header plus the 40-byte info header.
        Assert.Equal(54u + 2 * 8, Headers.FileSize(16, 3, 2));   // 6 bytes a row, padded to 8
    }

    [Fact]
    public void CaptureKeepsAnExtensionThatTheNameHas()
    {
        ScreenshotForm form = CaptureForm();
        // The name already ends in ".jpg", so no extension is appended.
        Assert.Equal(Path.Combine(folder, "named.jpg"), CaptureAndWait(form, Path.Combine(folder, "named.jpg")));
        Assert.True(File.Exists(Path.Combine(folder, "named.jpg")));
    }

    [Fact]
    public void CaptureWithCloseAfterClosesTheProgram()
    {
        ScreenshotForm form = CaptureForm();
        Get<CheckBox>(form, "chkLeftCloseAfter").Checked = true;
        Call(form, "CaptureTo", Path.Combine(folder, "last"));
        // With CloseAfter checked, the form is expected to dispose itself after capturing, so the
        // pump waits on IsDisposed.
        Pump(() => form.IsDisposed);
        Assert.True(form.IsDisposed);
        Assert.True(File.Exists(Path.Combine(folder, "last.bmp")));
    }

    [Fact]
    public void CaptureWithWindowsClipboardPutsTheScreenOnTheClipboard()
    {
        ScreenshotForm form = CaptureForm();
        Get<RadioButton>(form, "rbLeftClipboard").Checked = true;
        Get<RadioButton>(form, "rbWinClipboard").Checked = true;
        CaptureAndWait(form, Path.Combine(folder, "clip"));
        // In the bitmap info header, the width sits at offset 4 and the height at 8, after the
        // 4-byte size field.
        IntPtr bitmap = GetClipboardData(2);   // CF_BITMAP: the stand-in's DIB starts with its header
        Assert.Equal(Screen.PrimaryScreen.Bounds.Width, Marshal.ReadInt32(bitmap, 4));
        Assert.Equal(Screen.PrimaryScreen.Bounds.Height, Marshal.ReadInt32(bitmap, 8));
    }

    [Fact]
    public void HotKeyCapturesUnderTheNextFreeNumber()
    {
        ScreenshotForm form = CaptureForm();
        // Capture1.bmp is taken, so the next free name is Capture2.bmp.
        File.WriteAllText(Path.Combine(folder, "Capture1.bmp"), "");
        // Sends F9 through an outside process; the form is expected to capture on that hot key.
        Process.Start("xdotool", "key F9").WaitForExit();
        Pump(() => File.Exists(Path.Combine(folder, "Capture2.bmp")) && form.Visible);
        Assert.Equal(Path.Combine(folder, "Capture2.bmp"), Get<string>(form, "lastCapture"));
    }

    [Fact]
    public void FilesShowsTheCaptureFolderSortedWithTheLastCaptureSelected()
    {
        Directory.CreateDirectory(Path.Combine(folder, "c"));
        File.WriteAllText(Path.Combine(folder, "B.bmp"), "");
        File.WriteAllText(Path.Combine(folder, "a.bmp"), "");
        RegistryKey key = Settings();
        key.SetValue(StringTable.RelativePathEnabledValue(), 0);
        key.SetValue(StringTable.RelativePathValue(), folder);
        key.SetValue(StringTable.LastCaptureValue(), Path.Combine(folder, "B.bmp"));
        key.Close();
        TreeView tree = Get<TreeView>(new ExplorerForm(), "treeView1");
        TreeNodeCollection entries = tree.Nodes[0].Nodes;
        // "a.bmp" precedes "B.bmp", so the order ignores case; the folder "c" is listed with the
        // files.
        Assert.Equal(new[] { "a.bmp", "B.bmp", "c" }, new[] { entries[0].Text, entries[1].Text, entries[2].Text });
        // FullPath joins node texts, so the root node must carry the folder path and the separator
        // must match Path.Combine's.
        Assert.Equal(Path.Combine(folder, "B.bmp"), tree.SelectedNode.FullPath);
    }

    [Fact]
    public void InfoTextCutAndCopyActOnTheSelection()
    {
        ScreenshotForm form = new ScreenshotForm();
        form.Show();
        TextBox info = Get<TextBox>(form, "txtInfo");
        info.Text = "first second";
        info.Select(0, 5);
        Get<MenuItem>(form, "menuCopy").PerformClick();
        Assert.Equal("first", System.Windows.Forms.Clipboard.GetText());
        info.Select(6, 6);
        Get<MenuItem>(form, "menuCut").PerformClick();
        // Cutting the 6 characters at index 6 removes "second" and leaves the space after "first".
        Assert.Equal("first ", info.Text);
        Assert.Equal("second", System.Windows.Forms.Clipboard.GetText());
    }

    [Fact]
    public void PromptOkReturnsTheTypedTextAndCancelKeepsTheInitialValue()
    {
        foreach (string button in new[] { "okButton", "cancelButton" })
        {
            PromptForm prompt = new PromptForm();
            prompt.Title = "Title";
            prompt.Prompt = "Name";
            prompt.InitialValue = "initial";
            // ShowDialog blocks, so the check and the button click run from Shown, inside the
            // modal loop.
            prompt.Shown += delegate
            {
                Assert.Equal("Title", prompt.Text);
                Assert.Equal("Name", Get<Label>(prompt, "promptLabel").Text);
                Get<TextBox>(prompt, "entryField").Text = "typed";
                Get<Button>(prompt, button).PerformClick();
            };
            DialogResult result = prompt.ShowDialog();
            Assert.Equal(button == "okButton" ? DialogResult.OK : DialogResult.Cancel, result);
            // After OK the typed text is read back through InitialValue; Cancel leaves the initial
            // value.
            Assert.Equal(button == "okButton" ? "typed" : "initial", prompt.InitialValue);
        }
    }

    [Fact]
    public void AudioPlaysAWaveFromAFileAndFromAStream()
    {
        string wave = Path.Combine(folder, "sound.wav");
        // A 12-byte RIFF header whose chunk size, 4, covers only the "WAVE" tag.
        File.WriteAllBytes(wave, new byte[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F', 4, 0, 0, 0, (byte)'W', (byte)'A', (byte)'V', (byte)'E' });
        Assert.True(new AudioPlayer(wave).Play());
        Assert.True(new AudioPlayer(File.OpenRead(wave)).Play());
        // A missing file makes Play return false rather than throw.
        Assert.False(new AudioPlayer(Path.Combine(folder, "missing.wav")).Play());
    }

    [Fact]
    public void RegistryMissingKeyIsNullAndClosedKeyThrows()
    {
        Assert.Null(RegistryRoots.LocalMachine.OpenSubKey(StringTable.FormatKeyPrefix() + "missing"));
        RegistryKey key = RegistryRoots.LocalMachine.OpenSubKey(StringTable.FormatsKeyPath());
        key.Close();
        // Any use of a closed key, even ToString, is expected to throw ObjectDisposedException.
        Assert.Throws<ObjectDisposedException>(() => key.ToString());
    }
}
