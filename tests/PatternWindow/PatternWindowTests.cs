/*
 * Drives the pattern window (Form1) through its menus, buttons and dialogs on the instruments
 * named in the ATAWGSRS_DEVICES environment variable, and checks the bytes that reach their
 * registers. App shows the form and starts a 20 ms timer that handles each modal form once. Forms
 * with a msgbox_text field are recorded in Boxes and closed; any other modal form is first handed
 * to the action Open has placed in pending, then closed. Tests run one after another because each
 * App sets the process-wide environment variable and pumps the shared UI message queue. Most tests
 * call Select first, since the module menus stay disabled until a channel is bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using ARBSTUDIO_DIG_PATTERN;
using MelleVex.Instruments.AWG4000.Control;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PatternWindow.Tests
{
    /// <summary>The main window on the stand-in: message boxes are closed and kept in Boxes, a dialog is driven then closed.</summary>
    sealed class App : IDisposable
    {
        /// <summary>
        /// Form1 and its dialogs keep their controls in private instance fields, so every
        /// reflective lookup here includes these flags.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        public readonly Form1 Form = new Form1();
        /// <summary>
        /// Texts of the message boxes the timer has closed, in the order they appeared; tests count
        /// them to prove no unexpected box showed.
        /// </summary>
        public readonly List<string> Boxes = new List<string>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so it also fires inside a modal dialog's
        /// message loop and can close the dialog while ShowDialog is still blocking the click that
        /// opened it.
        /// </summary>
        readonly Timer closer = new Timer { Interval = 20 };
        /// <summary>
        /// Modal forms already handled; HashSet.Add returns false for a form seen before, so a form
        /// still open on a later tick is neither recorded nor driven twice.
        /// </summary>
        readonly HashSet<Form> seen = new HashSet<Form>();
        /// <summary>
        /// Set only while Open clicks a menu item; the first modal form without msgbox_text
        /// consumes it.
        /// </summary>
        Action<Form> pending;

        /// <summary>
        /// devices is written to ATAWGSRS_DEVICES before the form is shown; boxes is how many
        /// startup message boxes to wait for, e.g. 2 in the test that lists two instruments.
        /// </summary>
        public App(string devices = "AWG4000:12345678", int boxes = 1)
        {
            Environment.SetEnvironmentVariable("ATAWGSRS_DEVICES", devices);
            closer.Tick += (s, e) =>
            {
                // ToList takes a snapshot, because closing a form changes Application.OpenForms
                // while it is being enumerated.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && seen.Add(f)).ToList())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", Private);
                    // A form without msgbox_text is taken for a dialog; pending is cleared before
                    // drive runs, so a further dialog opened by the drive itself is only closed.
                    Action<Form> drive = text == null ? pending : null;
                    if (text != null) Boxes.Add((string)text.GetValue(f));
                    if (drive != null) { pending = null; drive(f); }
                    f.Close();
                }
            };
            closer.Start();
            Form.Show();
            // Pumps messages until the expected number of startup boxes has been recorded, giving
            // up after 60 seconds so the asserts on Boxes report a shortfall instead of hanging.
            for (DateTime end = DateTime.Now.AddSeconds(60); Boxes.Count < boxes && DateTime.Now < end; )
                Application.DoEvents();
        }

        /// <summary>
        /// Looks the field up by name on Form1, public or private; an unknown name makes GetField
        /// return null and the call fail with NullReferenceException.
        /// </summary>
        public T Get<T>(string name) { return (T)typeof(Form1).GetField(name, Private | BindingFlags.Public).GetValue(Form); }
        public Device Device { get { return Get<Device>("device"); } }

        /// <summary>
        /// DoEvents lets messages posted by the click handler run before the test reads the result.
        /// </summary>
        public void Click(string button) { Get<Button>(button).PerformClick(); Application.DoEvents(); }

        /// <summary>
        /// Returns this so a test can write new App().Select(); the text must match one of the
        /// combo's items, Left or Right.
        /// </summary>
        public App Select(string channel = "Left")
        {
            Get<ComboBox>("comboChannel").Text = channel;
            Click("btnSelect");
            return this;
        }

        /// <summary>Clicks a menu item; the dialog it opens is driven by drive (failures come back here), then closed.</summary>
        public void Open(string menuItem, Action<Form> drive)
        {
            Exception failure = null;
            bool driven = false;
            // drive runs inside the timer's tick; its exception is caught and stored so it does
            // not escape into the dialog's message loop.
            pending = f => { driven = true; try { drive(f); } catch (Exception e) { failure = e; } };
            // When the item opens a modal dialog, PerformClick returns only after the timer has
            // driven and closed it.
            Get<ToolStripMenuItem>(menuItem).PerformClick();
            Application.DoEvents();
            // Cleared even if no dialog came, so a later modal form is not driven by this test's
            // action.
            pending = null;
            // ExceptionDispatchInfo rethrows the exception from drive with its original stack
            // trace, so the test fails at the check that failed.
            if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
            Assert.True(driven, menuItem + " opened no dialog");
        }

        /// <summary>
        /// Searches all nested controls; Single throws when the name matches none or several, so a
        /// misspelled name fails at once.
        /// </summary>
        public static T C<T>(Control root, string name) where T : Control { return (T)root.Controls.Find(name, true).Single(); }
        public static void Press(Control root, string button)
        {
            Control c = C<Control>(root, button);
            // A CheckBox is toggled rather than clicked, e.g. checkStart flips from unchecked to
            // checked; any other control must be a Button or the cast throws.
            if (c is CheckBox toggle) toggle.Checked = !toggle.Checked; else ((Button)c).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Reads length bytes starting at address from the given device; static so a test can read
        /// every instrument of a list, not only the form's.
        /// </summary>
        public static byte[] Reg(Device device, ushort address, int length)
        {
            byte[] data;
            device.HWInterface.ReadRegister(address, length, out data);
            return data;
        }

        public byte[] Reg(ushort address, int length) { return Reg(Device, address, length); }

        public void Dispose()
        {
            // The timer is stopped first so no tick runs against a closing form.
            closer.Stop();
            closer.Dispose();
            Form.Close();
            Form.Dispose();
        }
    }

    public class PatternWindowTests
    {
        /// <summary>
        /// Reinterprets bytes as 32-bit words in machine byte order, e.g. {0x1F, 0, 0, 0} gives
        /// {0x1F} on a little-endian machine; the length must be a multiple of 4, since BlockCopy
        /// copies every byte into Length / 4 words.
        /// </summary>
        static uint[] Words(byte[] data) { uint[] w = new uint[data.Length / 4]; Buffer.BlockCopy(data, 0, w, 0, data.Length); return w; }

        /// <summary>
        /// The 257 words the pattern window's example is checked against: a counter in the low 16
        /// bits with the upper 16 set, e.g. word 5 is 0xFFFF0005, then 0xFFFF1234 at index 256.
        /// </summary>
        static uint[] Example() { return Enumerable.Range(0, 256).Select(i => (uint)i | 0xFFFF0000).Concat(new[] { 0xFFFF1234u }).ToArray(); }

        /// <summary>
        /// Compares list items as text, whatever their type.
        /// </summary>
        static string[] Items(Control root, string list) { return App.C<ListBox>(root, list).Items.Cast<object>().Select(o => o.ToString()).ToArray(); }

        [Fact]
        public void StartUpInitializesEveryInstrumentAndOffersItsPatternChannels()
        {
            using (App app = new App())
            {
                // One startup box, because one instrument was listed.
                Assert.Equal(new[] { " Device 0 Pattern Initialized" }, app.Boxes);
                Assert.Equal(new[] { "Left", "Right" }, app.Get<ComboBox>("comboChannel").Items.Cast<string>());
                Assert.Equal(new object[] { app.Device.SerialId }, app.Get<ComboBox>("comboDevice").Items.Cast<object>());
                Assert.True(app.Get<Button>("btnSelect").Enabled);
                // Module menus and Apply stay off until a channel is selected.
                Assert.False(app.Get<ToolStripMenuItem>("lOADMODULEToolStripMenuItem").Enabled);
                Assert.False(app.Get<Button>("buttonApply").Enabled);
            }
            // The two-channel model offers only the Left pattern channel.
            using (App app = new App("AWG2000:23456789"))
            {
                Assert.Equal(new[] { " Device 0Pattern Initialized" }, app.Boxes);
                Assert.Equal(new[] { "Left" }, app.Get<ComboBox>("comboChannel").Items.Cast<string>());
            }
            // With no instrument the form warns once and leaves nothing to select.
            using (App app = new App("none"))
            {
                Assert.Equal(new[] { "No device found" }, app.Boxes);
                Assert.False(app.Get<Button>("btnSelect").Enabled);
                Assert.Empty(app.Get<ComboBox>("comboChannel").Items);
            }
        }

        [Fact]
        public void SelectBindsTheLeftOrRightPodAndEnablesTheModules()
        {
            using (App app = new App())
            {
                // Selecting Right binds the right pair's pattern and channels 3 and 4; selecting
                // Left rebinds channels 1 and 2, so Select can switch back and forth.
                app.Select("Right");
                Assert.Same(app.Device.PairRight.Pattern, app.Form.PatternObj);
                Assert.Equal(new byte[] { 3, 4 }, app.Form.ChArray);
                app.Select("Left");
                Assert.Same(app.Device.PairLeft.Pattern, app.Form.PatternObj);
                Assert.Equal(new byte[] { 1, 2 }, app.Form.ChArray);
                foreach (string on in new[] { "buttonHWChar", "buttonApply", "numericDigPortVolt", "numericSampleRate", "numericFreqDiv" })
                    Assert.True(app.Get<Control>(on).Enabled, on);
                Assert.True(app.Get<ToolStripMenuItem>("lOADMODULEToolStripMenuItem").Enabled);
                Assert.True(app.Get<ToolStripMenuItem>("eXAMPLESToolStripMenuItem").Enabled);
                // Defaults shown after the first selection: 3.3 V and 125 MHz.
                Assert.Equal(3.3m, app.Get<NumericUpDown>("numericDigPortVolt").Value);
                Assert.Equal(125000000m, app.Get<NumericUpDown>("numericSampleRate").Value);
                // The startup box is still the only one; selecting raised none.
                Assert.Single(app.Boxes);
            }
        }

        [Fact]
        public void ApplySetsThePodVoltageAndPrescalerOfTheChosenChannelOnly()
        {
            using (App app = new App().Select())
            {
                // Builds a 16-bit value from two consecutive byte registers, low byte first: bytes
                // 0x34 and 0x12 give 0x1234. 0x440D is read for the left pair, 0x450D for the
                // right.
                Func<ushort, int> dac = aux1 => app.Reg(aux1, 1)[0] | app.Reg((ushort)(aux1 + 1), 1)[0] << 8;
                int left = dac(0x440D), right = dac(0x450D);
                app.Get<NumericUpDown>("numericDigPortVolt").Value = 2.5m;
                app.Get<NumericUpDown>("numericSampleRate").Value = 100000000m;
                app.Get<NumericUpDown>("numericFreqDiv").Value = 4;
                app.Click("buttonApply");
                // Only the left value changes, so Apply touches the selected channel's pair alone.
                Assert.NotEqual(left, dac(0x440D));
                Assert.Equal(right, dac(0x450D));
                Assert.Equal(4u, app.Form.PatternObj.SamplingRatePrescaler);

                // The right channel still shows defaults, while switching back restores the values
                // applied to Left, so the window keeps its settings per channel.
                app.Select("Right");
                Assert.Equal(3.3m, app.Get<NumericUpDown>("numericDigPortVolt").Value);
                Assert.Equal(1m, app.Get<NumericUpDown>("numericFreqDiv").Value);
                app.Select("Left");
                Assert.Equal(2.5m, app.Get<NumericUpDown>("numericDigPortVolt").Value);
                Assert.Equal(100000000m, app.Get<NumericUpDown>("numericSampleRate").Value);
                Assert.Equal(4m, app.Get<NumericUpDown>("numericFreqDiv").Value);
            }
        }

        [Fact]
        public void GetHwCharShowsFirmwareVersionAndPatternCodeUpTo255()
        {
            using (App app = new App().Select())
            {
                // The firmware version and pattern code come from registers 0xAE0 and 0x0E0.
                app.Click("buttonHWChar");
                Assert.Equal(app.Reg(0xAE0, 1)[0], app.Get<NumericUpDown>("numericFirmVer").Value);
                Assert.Equal(app.Reg(0x0E0, 1)[0], app.Get<NumericUpDown>("numericPatCode").Value);
                Assert.Equal(0x10, (int)app.Get<NumericUpDown>("numericPatCode").Value & 0x1C);   // the pattern configuration is loaded

                // Writing 200 into the firmware register and clicking again proves the value is
                // re-read on each click, not kept from the first.
                app.Device.HWInterface.WriteRegister(0xAE0, new byte[] { 200 }, 1);
                app.Click("buttonHWChar");
                Assert.Equal(200m, app.Get<NumericUpDown>("numericFirmVer").Value);
            }
        }

        [Fact]
        public void ClockGeneratorWritesTheClockGeneratorAndKeepsTheStrobeOperation()
        {
            using (App app = new App().Select())
            {
                // The dialog opens showing NOP; the new strobe, timings and enable are sent by
                // buttonSet.
                app.Open("clockGeneratorToolStripMenuItem", f =>
                {
                    Assert.Equal("NOP", App.C<ComboBox>(f, "comboStrobe").Text);
                    App.C<ComboBox>(f, "comboStrobe").SelectedItem = "XNOR";
                    App.C<NumericUpDown>(f, "numericDelay").Value = 1;
                    App.C<NumericUpDown>(f, "numericHigh").Value = 10;
                    App.C<NumericUpDown>(f, "numericLow").Value = 200;
                    App.C<CheckBox>(f, "checkEnable").Checked = true;
                    App.Press(f, "buttonSet");
                });
                // All five settings land in consecutive bytes at 0x9E0, starting with the strobe
                // operation.
                Assert.Equal(new byte[] { (byte)ClockStrobeOpType.XNOR, 1, 1, 10, 200 }, app.Reg(0x9E0, 5));
                // Reopening shows XNOR, so the dialog loads the strobe operation back from the
                // instrument side rather than starting from NOP.
                app.Open("clockGeneratorToolStripMenuItem", f => Assert.Equal("XNOR", App.C<ComboBox>(f, "comboStrobe").Text));
                Assert.Single(app.Boxes);
            }
        }

        [Fact]
        public void SelectionRegisterWritesTheSlotsAndTheControlLineLevels()
        {
            using (App app = new App().Select())
            {
                app.Open("selectionRegisterToolStripMenuItem", f =>
                {
                    Assert.Equal(Pattern_SelectionRegisterType.Event_1, App.C<ComboBox>(f, "comboSel0").SelectedItem);
                    Assert.Equal(Pattern_SelectionRegisterType.Ignore, App.C<ComboBox>(f, "comboSel8").SelectedItem);
                    App.C<ComboBox>(f, "comboSel8").SelectedItem = Pattern_SelectionRegisterType.EventB_2;
                    App.C<CheckBox>(f, "checkCtrl0").Checked = true;
                    App.C<CheckBox>(f, "checkCtrl2").Checked = true;
                    App.Press(f, "buttonApply");
                });
                Assert.Equal((byte)Pattern_SelectionRegisterType.EventB_2, app.Reg(0x1E0, 1)[0]);
                Assert.Equal(0x05, app.Reg(0xFE0, 2)[1]);
                app.Open("selectionRegisterToolStripMenuItem", f =>
                {
                    // The reopened dialog reads back slot 8 and the four line levels.
                    Assert.Equal(Pattern_SelectionRegisterType.EventB_2, App.C<ComboBox>(f, "comboSel8").SelectedItem);
                    Assert.Equal(new[] { true, false, true, false }, Enumerable.Range(0, 4).Select(n => App.C<CheckBox>(f, "checkCtrl" + n).Checked));
                    App.C<CheckBox>(f, "checkCtrl0").Checked = false;
                    App.Press(f, "buttonApply");
                });
                Assert.Equal(0x04, app.Reg(0xFE0, 2)[1]);
                Assert.Single(app.Boxes);
            }
        }

        [Fact]
        public void VectorsLoadsSegmentsAndSequencer()
        {
            using (App app = new App().Select())
            {
                app.Open("vectorsToolStripMenuItem", f =>
                {
                    TextBox vector = App.C<TextBox>(f, "textVector");
                    Action<string> add = text => { vector.Text = text; App.Press(f, "buttonAddVector"); };
                    App.C<TextBox>(f, "textControl").Text = "3";
                    // An empty entry adds nothing to the list.
                    add("");
                    Assert.Empty(Items(f, "listVectors"));
                    // Vectors are typed as hex text: 1F is stored as 0x1F.
                    add("1F");
                    add("ABCD1234");
                    // A new segment starts before the third vector.
                    App.Press(f, "buttonNewSegment");
                    add("5");
                    Assert.Equal(3, Items(f, "listVectors").Length);
                    App.Press(f, "buttonLoadVectors");
                    // Vector memory at 0x4E0 holds the three words in order, and control memory at
                    // 0x6E0 the control value 3 for each vector.
                    Assert.Equal(new uint[] { 0x1F, 0xABCD1234, 5 }, Words(app.Reg(0x4E0, 12)));
                    Assert.Equal(new byte[] { 3, 3, 3 }, app.Reg(0x6E0, 3));
                    Assert.Equal(new uint[] { 2 }, Words(app.Reg(0x7E0, 4)));

                    App.C<ComboBox>(f, "comboOpcode").SelectedItem = "REPEAT VECTORS";
                    App.C<ComboBox>(f, "comboLoop").SelectedItem = "LOOP BEGIN";
                    App.C<NumericUpDown>(f, "numericRepetitions").Value = 3;
                    App.C<NumericUpDown>(f, "numericVectorNumber").Value = 1;
                    App.C<TextBox>(f, "textEventMask").Text = "F0";
                    App.Press(f, "buttonAddInstr");
                    App.C<ComboBox>(f, "comboOpcode").SelectedItem = "RETURN";
                    App.Press(f, "buttonAddInstr");
                    App.Press(f, "buttonLoadSeq");
                    // Each sequencer instruction takes 16 bytes, so the second one begins at byte
                    // 16 and two fit in 32.
                    byte[] seq = app.Reg(0x5E0, 32);
                    // Byte 0 is the opcode, byte 1 the loop type, byte 2 the repetition count.
                    Assert.Equal(new byte[] { (byte)SequencerOpcodeType.SEQ_REPEAT_VECTORS, (byte)SequencerLoopType.LOOP_BEGIN, 3, 0 }, seq.Take(4));
                    // The event mask typed as F0 is a 16-bit value at offset 8, and the vector
                    // number a 32-bit value at offset 12.
                    Assert.Equal(0xF0, BitConverter.ToUInt16(seq, 8));
                    Assert.Equal(1u, BitConverter.ToUInt32(seq, 12));
                    Assert.Equal((byte)SequencerOpcodeType.SEQ_RETURN, seq[16]);
                });
                // The form keeps the instruction list after the dialog closes, and reopening fills
                // listSequencer from it.
                Assert.Equal(2, app.Form.SequencerOpList.Count);
                app.Open("vectorsToolStripMenuItem", f => Assert.Equal(app.Form.SequencerOpList, Items(f, "listSequencer")));
                Assert.Single(app.Boxes);
            }
        }

        [Fact]
        public void HexBoxesOfVectorsLetOnlyHexKeysThrough()
        {
            using (App app = new App().Select())
            {
                app.Open("vectorsToolStripMenuItem", f =>
                {
                    // OnKeyDown is protected, so it is invoked by reflection; this raises the
                    // box's KeyDown handlers with an event object the test keeps and can inspect.
                    MethodInfo keyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
                    foreach (string box in new[] { "textVector", "textControl", "textEventMask" })
                        foreach (Keys key in new[] { Keys.G, Keys.D7, Keys.C, Keys.Space })
                        {
                            KeyEventArgs e = new KeyEventArgs(key);
                            keyDown.Invoke(App.C<TextBox>(f, box), new object[] { e });
                            // G and Space must be suppressed; the digit 7 and the letter C are hex
                            // and pass.
                            Assert.Equal(key == Keys.G || key == Keys.Space, e.SuppressKeyPress);
                        }
                });
            }
        }

        [Fact]
        public void TriggerWritesTheLineConditionsOfTheChosenLevel()
        {
            using (App app = new App().Select())
            {
                app.Open("triggerToolStripMenuItem", f =>
                {
                    App.C<ComboBox>(f, "comboPod0").SelectedItem = "Rising Edge";
                    App.C<ComboBox>(f, "comboPod3").SelectedItem = "High Level";
                    App.C<ComboBox>(f, "comboPod18").SelectedItem = "Falling Edge";
                    App.C<ComboBox>(f, "comboTrgCond").SelectedItem = "Edge AND Level";
                    App.C<ComboBox>(f, "comboAction").SelectedItem = "Trigger";
                    App.C<ComboBox>(f, "comboTrgLevel").SelectedIndex = 2;
                    App.C<ComboBox>(f, "comboLevelCond").SelectedItem = "Trigger When Equal";
                    // button1 writes the trigger settings; a second press below shows it
                    // overwrites the level condition.
                    App.Press(f, "button1");
                    // Bits 3 and 4 of byte 17 hold the level condition, the same position the
                    // final check builds with << 3.
                    Assert.Equal((int)Setup_LevelCondType.TriggerWhenEqual, app.Reg(0x8E0, 41)[17] >> 3 & 3);
                    App.C<ComboBox>(f, "comboLevelCond").SelectedItem = "Trigger When Changed";
                    App.Press(f, "button1");
                });
                byte[] trigger = app.Reg(0x8E0, 41);
                // Byte 0 holds the chosen level index, 2.
                Assert.Equal(2, trigger[0]);
                Assert.Equal(0x9u, BitConverter.ToUInt32(trigger, 1));
                Assert.Equal(0x40009u, BitConverter.ToUInt32(trigger, 5));
                Assert.Equal(1ul | 2ul << 36, BitConverter.ToUInt64(trigger, 9));
                // Byte 17 combines the trigger condition in its low bits, the level condition
                // shifted by 3 and the action shifted by 5; the level condition is the one from
                // the second press.
                Assert.Equal((uint)Setup_TriggerCondType.EdgeANDLevel | (uint)Setup_LevelCondType.TriggerWhenChanged << 3 | (uint)ActionType.Trigger << 5, BitConverter.ToUInt32(trigger, 17));
                Assert.Single(app.Boxes);
            }
        }

        [Fact]
        public void ReadDataShowsTheChannelDataAndSavesItInTheProjectFolder()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "PatternWindowTests");
            System.IO.Directory.CreateDirectory(folder);
            // File.Delete does nothing when the file is absent, and removing it keeps an earlier
            // run's file from passing the read-back check.
            System.IO.File.Delete(System.IO.Path.Combine(folder, "PatternData.txt"));
            using (App app = new App().Select())
            {
                // Opening Generate Vectors with an empty drive loads the example pattern that Read
                // Data then reads.
                app.Open("generateVectorsToolStripMenuItem", f => { });
                // projFold is where Save writes PatternData.txt.
                app.Form.projFold = folder;
                string[] shown = null;
                app.Open("readDataToolStripMenuItem", f =>
                {
                    App.C<NumericUpDown>(f, "numericCount").Value = 257;
                    App.Press(f, "buttonRead");
                    shown = Items(f, "listData");
                    App.Press(f, "buttonSave");
                });
                // Each line is the index, a colon and the word as eight hex digits: index 1 gives
                // "1: 0xFFFF0001", the last "256: 0xFFFF1234".
                Assert.Equal(Example().Select((v, i) => i + ": 0x" + v.ToString("X8")), shown);
                // The saved file holds the same lines, and the folder setting is left unchanged.
                Assert.Equal(shown, System.IO.File.ReadAllLines(System.IO.Path.Combine(folder, "PatternData.txt")));
                Assert.Equal(folder, app.Form.projFold);
                Assert.Single(app.Boxes);
            }
        }

        [Fact]
        public void GenerateVectorsLoadsTheCounterAndConstantAndRunsThem()
        {
            // On the right channel the registers end in 0xB0 where the left ones end in 0xE0, e.g.
            // vector memory at 0x4B0 instead of 0x4E0.
            using (App app = new App().Select("Right"))
            {
                app.Open("generateVectorsToolStripMenuItem", f =>
                {
                    // Opening the dialog already wrote the 257 example words, a control byte 0x0F
                    // per vector and a sequence.
                    Assert.Equal(Example(), Words(app.Reg(0x4B0, 257 * 4)));
                    Assert.Equal(Enumerable.Repeat((byte)0x0F, 257), app.Reg(0x6B0, 257));
                    byte[] seq = app.Reg(0x5B0, 48);
                    // Instructions are 16 bytes apart: PLAY at 0 and 16, END_SEQUENCE at 32; the
                    // two PLAYs point at vectors 0 and 1 through their 32-bit field at offset 12.
                    Assert.Equal(new[] { (byte)SequencerOpcodeType.PLAY, (byte)SequencerOpcodeType.PLAY, (byte)SequencerOpcodeType.END_SEQUENCE }, new[] { seq[0], seq[16], seq[32] });
                    Assert.Equal(new uint[] { 0, 1 }, new[] { BitConverter.ToUInt32(seq, 12), BitConverter.ToUInt32(seq, 28) });
                    // Force Start stays disabled until the run is started.
                    Assert.False(App.C<Button>(f, "buttonForceStart").Enabled);
                    // Checking checkStart writes 0x41 to 0xFB0, while Force Stop or unchecking
                    // writes 0x81, as the following checks trace.
                    App.Press(f, "checkStart");
                    Assert.Equal(0x41, app.Reg(0xFB0, 1)[0]);
                    Assert.Equal(0x02, app.Reg(HWRegisters.FPGA3_LINK_CONNECTION_REGISTER, 1)[0]);   // the pair's serial link reaches its second FPGA
                    Assert.True(App.C<Button>(f, "buttonForceStart").Enabled);
                    App.Press(f, "buttonForceStop");
                    Assert.Equal(0x81, app.Reg(0xFB0, 1)[0]);
                    App.Press(f, "buttonForceStart");
                    Assert.Equal(0x41, app.Reg(0xFB0, 1)[0]);
                    App.Press(f, "checkStart");
                    Assert.Equal(0x81, app.Reg(0xFB0, 1)[0]);
                    // After stopping, Force Stop is disabled again.
                    Assert.False(App.C<Button>(f, "buttonForceStop").Enabled);
                });
                Assert.Single(app.Boxes);
            }
        }

        [Fact]
        public void AcquireSamplesTriggersAlwaysRunsReadsAndStops()
        {
            using (App app = new App().Select("Right"))
            {
                // Loads the example pattern first so the acquired samples are known.
                app.Open("generateVectorsToolStripMenuItem", f => { });
                app.Open("acquireSamplesToolStripMenuItem", f =>
                {
                    App.C<NumericUpDown>(f, "numericCount").Value = 4;
                    App.Press(f, "buttonAcquire");
                    // The first four example words, formatted as in Read Data.
                    Assert.Equal(new[] { "0: 0xFFFF0000", "1: 0xFFFF0001", "2: 0xFFFF0002", "3: 0xFFFF0003" }, Items(f, "listData"));
                });
                byte[] trigger = app.Reg(0x8B0, 41);
                // x ^ 0x7FFFF equals 0x7FFFF only when x is 0, so the word at offset 5 must be all
                // zero.
                Assert.Equal(0x7FFFFu, BitConverter.ToUInt32(trigger, 5) ^ 0x7FFFFu);
                // Condition Always with action Trigger, and no level condition bits.
                Assert.Equal((uint)Setup_TriggerCondType.Always | (uint)ActionType.Trigger << 5, BitConverter.ToUInt32(trigger, 17));
                // 0x81 shows the run was stopped after reading.
                Assert.Equal(0x81, app.Reg(0xFB0, 1)[0]);
                Assert.Single(app.Boxes);
            }
        }

        [Fact]
        public void ExpansionBusLoadsEveryInstrumentAndRunsTheSlavesFromTheMaster()
        {
            // Two instruments, so the constructor waits for two startup boxes.
            using (App app = new App("AWG4000:12345678,AWG4000:23456789", 2).Select())
            {
                Assert.Equal(new[] { " Device 0 Pattern Initialized", " Device 1 Pattern Initialized" }, app.Boxes);
                // listDevices holds every instrument, and the test reads each one's registers
                // directly.
                List<Device> devices = app.Get<DeviceSet>("listDevices").DeviceList;
                app.Open("multipleDevicesToolStripMenuItem", f =>
                {
                    // The dialog loads the example into each instrument's vector memory.
                    foreach (Device d in devices)
                        Assert.Equal(Example(), Words(App.Reg(d, 0x4E0, 257 * 4)));
                    // The first listed instrument becomes the master and the second a slave.
                    Assert.Equal(ATXSSRule.Master, devices[0].ATXSSDeviceRule);
                    Assert.Equal(ATXSSRule.Slave, devices[1].ATXSSDeviceRule);
                    // Byte 5 of the slave's 0xCE0 register packs the Start event in the low nibble
                    // and Stop in the high nibble.
                    Assert.Equal((byte)ATXSSEvent.Start | (byte)ATXSSEvent.Stop << 4, App.Reg(devices[1], 0xCE0, 6)[5]);
                    App.Press(f, "checkStart");
                    Assert.Equal(0x41, App.Reg(devices[0], 0xFE0, 1)[0]);   // the slave waits for the master's start
                    App.Press(f, "checkStart");
                    // Unchecking stops both instruments: each shows 0x81.
                    Assert.Equal(new byte[] { 0x81, 0x81 }, devices.Select(d => App.Reg(d, 0xFE0, 1)[0]));
                });
                // Only the two startup boxes appeared.
                Assert.Equal(2, app.Boxes.Count);
            }
        }
    }
}
