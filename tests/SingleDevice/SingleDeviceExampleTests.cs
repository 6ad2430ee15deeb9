/*
 * Drives the single-device example window the way a user would, through its buttons, check boxes
 * and radio buttons, and checks both the lines it logs in textBoxResult and the register bytes
 * that reach the instrument. Window sets ATAWGSRS_DEVICES, places CarrierDDS.txt beside the
 * running program and runs a 20 ms timer that closes each modal form and records its text in
 * Boxes. Most tests first call Ready, which queries devices, picks entry 0, chooses modes and
 * initializes, and then Uploaded, which sends waveforms to the checked channels. Fpga turns a
 * register number and channel index into the address read back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MelleVex.Instruments.AWG4000.Control;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SingleDeviceExample.Tests
{
    /// <summary>The window as a user drives it, on the instrument stand-in; message boxes are closed and kept in Boxes.</summary>
    sealed class Window : IDisposable
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        public readonly ArbStudiolTest.SingleDeviceExample Form = new ArbStudiolTest.SingleDeviceExample();
        public readonly List<string> Boxes = new List<string>();
        readonly System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 20 };

        public Window(string devices = "AWG4000:12345678")
        {
            Environment.SetEnvironmentVariable("ATAWGSRS_DEVICES", devices);
            // the window reads its data file beside the program that runs it (here the test host)
            string data = System.IO.Path.Combine(Application.StartupPath, "CarrierDDS.txt");
            // Copied only when absent, so an existing file is reused; File.Copy would throw if the
            // target already existed.
            if (!System.IO.File.Exists(data))
                System.IO.File.Copy(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CarrierDDS.txt"), data);
            // Sets the invariant culture on the UI thread, so culture-dependent parsing reads the
            // decimal point in typed values such as 0.5 as '.' whatever the machine's regional
            // settings.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            closer.Tick += (s, e) =>
            {
                // No record of handled forms is kept, so a form is recorded again on every tick it
                // is still open.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // Message boxes expose msgbox_text; any other modal form is recorded by its
                    // title.
                    Boxes.Add(box.GetType().GetField("msgbox_text", Private)?.GetValue(box) as string ?? box.Text);
                    box.Close();
                }
            };
            closer.Start();
            Form.Show();
            // One pump lets the form finish showing; no box is expected before the first query.
            Application.DoEvents();
        }

        /// <summary>
        /// Only private fields are searched.
        /// </summary>
        public T Get<T>(string name) { return (T)typeof(ArbStudiolTest.SingleDeviceExample).GetField(name, Private).GetValue(Form); }
        public string Log { get { return Get<TextBox>("textBoxResult").Text; } }
        /// <summary>
        /// Splits the log into entries and drops blank ones; tests count these to see how many
        /// results a button logged.
        /// </summary>
        public string[] Lines { get { return Log.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries); } }
        public Device Device { get { return Get<Device>("device"); } }

        /// <summary>Brings the control's tab to the front (a hidden button ignores PerformClick), then clicks it.</summary>
        public void Click(string button)
        {
            Button b = Get<Button>(button);
            // Walks up from the button and selects every tab page on the way, so nested tab
            // controls are brought to the front as well.
            for (Control c = b; c != null; c = c.Parent)
                if (c is TabPage)
                    ((TabControl)c.Parent).SelectedTab = (TabPage)c;
            Application.DoEvents();
            b.PerformClick();
            Application.DoEvents();
        }

        public void Check(params string[] boxesOrRadios)
        {
            foreach (string name in boxesOrRadios)
            {
                Control c = Get<Control>(name);
                // Only sets Checked to true; clearing a box is done directly on the control. A
                // name that is neither a RadioButton nor a CheckBox fails the cast.
                if (c is RadioButton) ((RadioButton)c).Checked = true; else ((CheckBox)c).Checked = true;
            }
        }

        public void Pick(int entry)
        {
            ListBox list = Get<ListBox>("lstDevices");
            list.SelectedIndex = entry;
            // Setting SelectedIndex does not raise Click, and OnClick is protected, so it is
            // invoked by reflection to run the window's click handler.
            typeof(Control).GetMethod("OnClick", Private).Invoke(list, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>Query Devices, click the first entry, choose the modes, Initialize Device.</summary>
        public Window Ready(params string[] modeRadios)
        {
            Click("btnDeviceList");
            Pick(0);
            Check(modeRadios);
            Click("btnInitDevice");
            return this;
        }

        public Window Uploaded(params string[] channelBoxes)
        {
            Check(channelBoxes);
            Click("btnUploadWave");
            return this;
        }

        /// <summary>What reached the stand-in: the bytes it holds for a register (FPGA registers: see Fpga).</summary>
        public byte[] Reg(ushort address, int length)
        {
            byte[] data;
            Device.HWInterface.ReadRegister(address, length, out data);
            return data;
        }

        /// <summary>Address of register r of FPGA f (channel f + 1): (r &lt;&lt; 8) | active-low select.</summary>
        public static ushort Fpga(int register, int fpga) { return (ushort)((register << 8) | new[] { 0xE0, 0xD0, 0xB0, 0x70 }[fpga]); }

        public void Dispose()
        {
            closer.Stop();
            closer.Dispose();
            Form.Close();
            Form.Dispose();
        }
    }

    public class SingleDeviceExampleTests
    {
        /// <summary>
        /// Start of a logged line for a call that succeeded; failures log another number after
        /// "Result: ".
        /// </summary>
        const string Ok = "Result: 0 ";

        /// <summary>
        /// Samples are 3 bytes apart and the first two bytes of each form a signed 16-bit value:
        /// index 1 reads bytes 3 and 4.
        /// </summary>
        static short Sample(byte[] samples, int index) { return BitConverter.ToInt16(samples, 3 * index); }

        [Fact]
        public void QueryDevicesListsEveryInstrumentAndKeepsTheListWhenNoneIsFound()
        {
            using (Window w = new Window("AWG4000:12345678,AWG2000:23456789"))
            {
                w.Click("btnDeviceList");
                string[] entries = w.Get<ListBox>("lstDevices").Items.Cast<string>().ToArray();
                Assert.Equal(2, entries.Length);
                // Each entry starts with its index and a dash, followed by text that differs
                // between the two instruments.
                Assert.StartsWith("0-", entries[0]);
                Assert.StartsWith("1-", entries[1]);
                Assert.NotEqual(entries[0].Substring(2), entries[1].Substring(2));
                Assert.Contains(Ok, w.Log);

                // With no instrument, a second query shows a box and leaves the previous list in
                // place; each query logs one line, so there are two.
                Environment.SetEnvironmentVariable("ATAWGSRS_DEVICES", "none");
                w.Click("btnDeviceList");
                Assert.Equal(new[] { "No device found" }, w.Boxes);
                Assert.Equal(entries, w.Get<ListBox>("lstDevices").Items.Cast<string>());
                Assert.Equal(2, w.Lines.Length);
            }
        }

        [Fact]
        public void PickingAnEntryFillsIdAndSerialAndTurnsChannels3And4OffOnTheTwoChannelModel()
        {
            using (Window w = new Window("AWG4000:12345678,AWG2000:23456789"))
            {
                w.Click("btnDeviceList");
                // Entry 1 is the two-channel model: its id and serial fill the text boxes and
                // every control for channels 3 and 4 is disabled.
                w.Pick(1);
                Assert.Equal("1", w.Get<TextBox>("textBoxDeviceId").Text);
                Assert.Equal(w.Device.SerialId, w.Get<TextBox>("textBoxDeviceSerial").Text);
                Assert.Equal(InstrumentType.AWG2000, w.Device.AWGModelType);
                Assert.True(w.Get<Button>("btnInitDevice").Enabled);
                foreach (string off in new[] { "panelCH3", "checkBoxChan4", "panelRightInterpolation", "buttonSetComParCH3", "checkBoxAdvParCH4" })
                    Assert.False(w.Get<Control>(off).Enabled, off);

                // Picking the four-channel entry enables them again; picking logs nothing, so only
                // the query line is present.
                w.Pick(0);
                Assert.Equal(InstrumentType.AWG4000, w.Device.AWGModelType);
                Assert.True(w.Get<Panel>("panelCH3").Enabled && w.Get<CheckBox>("checkBoxChan4").Enabled);
                Assert.Empty(w.Boxes);
                Assert.Single(w.Lines);

                // the instrument is gone: a new query finds nothing, the old entry stays and is not found any more
                Environment.SetEnvironmentVariable("ATAWGSRS_DEVICES", "none");
                w.Click("btnDeviceList");
                w.Pick(0);
                // Picking an entry searches for its serial again and, not finding it, clears the
                // device.
                Assert.Equal("Device not found for serial" + w.Get<TextBox>("textBoxDeviceSerial").Text, w.Boxes.Last());
                Assert.Null(w.Device);
            }
        }

        [Theory]
        [InlineData("AWG4000:12345678", new[] { "radioButtonCH2FSK", "radioButtonCH3PSK" }, new byte[] { 0x00, 0x08, 0x08, 0x00 })]
        [InlineData("AWG2000:23456789", new[] { "radioButtonCH1PSK" }, new byte[] { 0x08, 0x00 })]
        public void InitializeDeviceLoadsTheModeChosenForEachChannel(string devices, string[] radios, byte[] configurations)
        {
            // configurations[i] is the byte expected in register 0xA of FPGA i, channel i + 1:
            // 0x08 on channels set to FSK or PSK and 0 on the others; e.g. the first case sets
            // channels 2 and 3.
            using (Window w = new Window(devices))
            {
                w.Ready(radios);
                Assert.Equal(new[] { "AWG Initialized" }, w.Boxes);
                Assert.Contains(Ok, w.Lines.Last());
                Assert.True(w.Get<Button>("btnUploadWave").Enabled);
                for (int i = 0; i < configurations.Length; i++)
                {
                    Assert.Equal(configurations[i], w.Reg(Window.Fpga(0xA, i), 1)[0]);
                    // Those channels' run mode lists offer 3 entries, the others 4.
                    Assert.Equal(configurations[i] == 0 ? 4 : 3, w.Get<ComboBox>("cbSequenceRunModeCH" + (i + 1)).Items.Count);
                }
            }
        }

        [Fact]
        public void UploadWaveformsSendsTheRampAndTheFileToArbAndTheCarrierAndLawsToDds()
        {
            using (Window w = new Window().Ready("radioButtonCH2FSK", "radioButtonCH3PSK"))
            {
                Assert.False(w.Get<Button>("btnStart").Enabled);
                w.Uploaded("checkBoxChan1", "checkBoxChan2", "checkBoxChan3");
                // query and init, then 2 ARB + 3 FSK + 4 PSK results, all fine
                Assert.Equal(2 + 2 + 3 + 4, w.Lines.Length);
                Assert.All(w.Lines.Skip(2), line => Assert.Contains(Ok, line));
                Assert.True(w.Get<Button>("btnStart").Enabled && w.Get<Button>("btnForceStop").Enabled);

                // ARB: ramp 0.0..0.9 V (last 2 points go to the end register), then one period of 1 V from CarrierDDS.txt
                byte[] arb = w.Reg(Window.Fpga(4, 0), 3 * (8 + 2046 + 1));
                // Samples are compared within 2 of a fraction of 32767: sample 1 near 32767 * 0.1
                // / 6 ≈ 546, and the samples at 8 + 512 and 8 + 1536 near ±32767 / 6 = ±5461 with
                // integer division.
                int fullScale = short.MaxValue;
                Assert.InRange(Sample(arb, 1), fullScale * 0.1 / 6 - 2, fullScale * 0.1 / 6 + 2);
                Assert.InRange(Sample(arb, 8 + 512), fullScale / 6 - 2, fullScale / 6 + 2);
                Assert.InRange(Sample(arb, 8 + 1536), -fullScale / 6 - 2, -fullScale / 6 + 2);
                // The byte after the 2046 loaded points is zero.
                Assert.Equal(0, arb[3 * (8 + 2046)]);
                Assert.NotEqual(new byte[6], w.Reg(Window.Fpga(5, 0), 6));
                // DDS: the 2048-sample carrier reached both channels, and the FSK / PSK laws
                foreach (int fpga in new[] { 1, 2 })
                    Assert.NotEqual(new byte[64], w.Reg(Window.Fpga(4, fpga), 64));
                Assert.NotEqual(new byte[8], w.Reg(Window.Fpga(5, 1), 8));
                // the PSK base frequency, 1 MHz of 250 MHz in 36 bits, is kept when the amplitude profile is loaded after it
                Assert.Equal(274877906ul, BitConverter.ToUInt64(w.Reg(Window.Fpga(6, 2), 8), 0) & 0xFFFFFFFFFF);
            }
        }

        [Fact]
        public void RunStartsTheChannelsAndARunningDeviceRefusesASecondRun()
        {
            using (Window w = new Window().Ready().Uploaded("checkBoxChan1"))
            {
                w.Click("btnStart");
                Assert.Contains(Ok, w.Lines.Last());
                // Start writes 1 to register 8 of FPGA 0 and leaves channel 1 busy.
                Assert.Equal(1, w.Reg(Window.Fpga(8, 0), 1)[0]);
                ChannelStatus status;
                w.Device.GetChannel(0).ReadStatus(out status);
                Assert.Equal(ChannelStatus.Busy, status);

                // A second Start on the running device fails in the library, and the window logs
                // that result.
                w.Click("btnStart");
                Assert.Contains("Result: " + ErrorSource.Library + " ", w.Lines.Last());
            }
        }

        [Fact]
        public void StopStopsTheWholeDevice()
        {
            using (Window w = new Window().Ready().Uploaded("checkBoxChan1"))
            {
                w.Click("btnStart");
                w.Click("btnStop");
                Assert.Contains(Ok, w.Lines.Last());
                // Stop clears register 8 and idles the whole device: channel 4 is idle although
                // only channel 1 was uploaded.
                Assert.Equal(0, w.Reg(Window.Fpga(8, 0), 1)[0]);
                ChannelStatus status;
                w.Device.GetChannel(3).ReadStatus(out status);
                Assert.Equal(ChannelStatus.Idle, status);
                // Start works again after Stop.
                w.Click("btnStart");
                Assert.Contains(Ok, w.Lines.Last());
            }
        }

        [Fact]
        public void ForceStopAndForceTriggerStopAndRestartTheCheckedChannels()
        {
            using (Window w = new Window().Ready().Uploaded("checkBoxChan1", "checkBoxChan4"))
            {
                w.Click("btnStart");
                // Lines counted before the forced actions, to see each adds exactly one.
                int lines = w.Lines.Length;
                ChannelStatus first, last, other;
                w.Click("btnForceStop");
                w.Device.GetChannel(0).ReadStatus(out first);
                w.Device.GetChannel(3).ReadStatus(out last);
                w.Device.GetChannel(1).ReadStatus(out other);
                // Force Stop idles only the checked channels 1 and 4; channel 2 stays busy.
                Assert.Equal(new[] { ChannelStatus.Idle, ChannelStatus.Idle, ChannelStatus.Busy }, new[] { first, last, other });
                w.Click("btnForceTrigger");
                w.Device.GetChannel(0).ReadStatus(out first);
                Assert.Equal(ChannelStatus.Busy, first);
                // Force Trigger restarts channel 1; the two buttons logged one successful line
                // each.
                Assert.Equal(lines + 2, w.Lines.Length);
                Assert.All(w.Lines.Skip(lines), line => Assert.Contains(Ok, line));
            }
        }

        [Fact]
        public void SetDeviceParametersSetsInterpolationPerPairAndRejectsAFrequencyThatDoesNotParse()
        {
            using (Window w = new Window().Ready())
            {
                w.Get<TextBox>("textBoxPairLeftFreq").Text = "125000000";
                w.Check("radioButtonPairLeftInt2X", "radioButtonPairRightInt1X");
                w.Click("buttonSetPairsPar");
                // Three successful results follow the query and init lines.
                Assert.Equal(3, w.Lines.Length - 2);
                Assert.All(w.Lines.Skip(2), line => Assert.Contains(Ok, line));
                Assert.Equal(1, w.Reg(0x4401, 1)[0] >> 6);   // DAC of the left pair: 2X
                Assert.Equal(0, w.Reg(0x4501, 1)[0] >> 6);   // right pair: 1X
                Assert.Equal(125e6, w.Device.PairLeft.PairFrequency);

                // Text that does not parse stops the whole button: the count stays at 5, so
                // nothing was sent.
                w.Get<TextBox>("textBoxPairLeftFreq").Text = "fast";
                w.Click("buttonSetPairsPar");
                Assert.Equal(5, w.Lines.Length);
                // bad right text: the left interpolation is already sent and logged
                w.Get<TextBox>("textBoxPairLeftFreq").Text = "125000000";
                w.Get<TextBox>("textBoxPairRightFreq").Text = "";
                w.Click("buttonSetPairsPar");
                Assert.Equal(new[] { "AWG Initialized", "Left frequency parameter not valid", "Right frequency parameter not valid" }, w.Boxes);
                // Only one line was added, for the left pair, before the right text failed.
                Assert.Equal(6, w.Lines.Length);
            }
        }

        [Fact]
        public void SetParametersChannelSendsPrescalerImpedanceAndRunModeAndLogsTheDdsRunModeResult()
        {
            using (Window w = new Window().Ready("radioButtonCH2FSK"))
            {
                // settings is register 1 of FPGA 0, channel 1.
                ushort settings = Window.Fpga(1, 0);
                w.Get<NumericUpDown>("textBoxPrescalerCH1").Value = 7;
                foreach (int impedance in new[] { 1, 2, 0 })
                {
                    w.Get<ComboBox>("comboBoxImpedanceCH1").SelectedIndex = impedance;   // "50 Ohm", "Low", "High"
                    w.Get<ComboBox>("cbSequenceRunModeCH1").SelectedIndex = 1;            // Continuous
                    w.Click("buttonSetComParCH1");
                    // Each pass checks the low two bits of byte 3 against the enum the index maps
                    // to, e.g. index 1 expects LowImpedance.
                    Assert.Equal((int)new[] { OutputImpedance.Ohm50, OutputImpedance.LowImpedance, OutputImpedance.HighImpedance }[impedance], w.Reg(settings, 4)[3] & 3);
                }
                // After choosing Continuous, bits 3 and 4 of byte 2 read 0x08.
                Assert.Equal(0x08, w.Reg(settings, 4)[2] & 0x18);
                Assert.All(w.Lines.Skip(2), line => Assert.Contains(Ok, line));

                // the channel prescaler reaches the instrument at RUN
                w.Uploaded("checkBoxChan1");
                w.Click("btnStart");
                // The prescaler 7 sits in the 16-bit value at offset 6 of register 2.
                Assert.Equal(7, BitConverter.ToUInt16(w.Reg(Window.Fpga(2, 0), 8), 6));

                // DDS channel while running: the impedance is set, the run mode is refused and that is logged
                w.Get<ComboBox>("comboBoxImpedanceCH2").SelectedIndex = 1;
                w.Click("buttonSetComParCH2");
                // The impedance call logs success second to last, and the refused run mode logs a
                // library error last.
                Assert.Contains(Ok, w.Lines[w.Lines.Length - 2]);
                Assert.Contains("Result: " + ErrorSource.Library + " ", w.Lines.Last());
                Assert.Equal(1, w.Reg(Window.Fpga(1, 1), 4)[3] & 3);
            }
        }

        [Fact]
        public void SetTriggerChannelArmsTriggerInAndOutOnEachSelectedChannel()
        {
            using (Window w = new Window().Ready())
            {
                // Channels 1 and 3 are selected; the settings made on the channel 1 controls apply
                // to both.
                w.Check("checkBoxAdvParCH1", "checkBoxAdvParCH3", "rbTriggerInCH1FP", "rbTriggerInCH1ActionStart", "rbTriggerInCH1RisingEdge",
                    "cbTriggerOutCH1Start", "cbTriggerOutCH1Marker", "rbTriggerOutCH1RisingEdge");
                w.Check("rbTriggerINCH1Enabled");
                w.Click("buttonSetAdvPar");
                // Five results beyond the query and init lines.
                Assert.Equal(2 * 2 + 1, w.Lines.Length - 2);
                Assert.All(w.Lines.Skip(2), line => Assert.Contains(Ok, line));
                foreach (int fpga in new[] { 0, 2 })
                {
                    Assert.Equal(0xF0, w.Reg(Window.Fpga(0xC, fpga), 1)[0] & 0xF0);   // enabled, front panel, rising, start
                    Assert.Equal(0x0D, w.Reg(Window.Fpga(0xB, fpga), 1)[0]);   // start + marker, positive
                }
                // Channel 2 was not selected, so its trigger-in bits stay clear.
                Assert.Equal(0, w.Reg(Window.Fpga(0xC, 1), 1)[0] & 0xF0);
                Assert.Equal(0x12, w.Reg(Window.Fpga(0xB, 1), 2)[1] & 0x3F);    // AND for ch1/2 and globally

                // Disabling trigger in, switching to falling edge and dropping the marker leaves
                // only 0x01 in register 0xB.
                w.Check("rbTriggerINCH1Disabled", "rbTriggerOutCH1FallingEdge");
                w.Get<CheckBox>("cbTriggerOutCH1Marker").Checked = false;
                w.Click("buttonSetAdvPar");
                Assert.Equal(0, w.Reg(Window.Fpga(0xC, 2), 1)[0] & 0xF0);
                Assert.Equal(0x01, w.Reg(Window.Fpga(0xB, 2), 1)[0]);
            }
        }

        [Fact]
        public void AmplitudeCorrectionScalesTheNextUploadAndRejectsTextThatDoesNotParse()
        {
            using (Window w = new Window().Ready())
            {
                // Channels 1 and 2 get factor 0.5.
                w.Check("checkBoxAdvParCH1", "chvrgDhsHsqJomBK6");
                w.Get<TextBox>("textBoxAmpCorrection").Text = "0.5";
                w.Click("buttonSetAmpCorrection");
                Assert.Equal(0.5, w.Device.GetChannel(1).AmplitudeCorrectionFactor);
                // Setting the factor logs nothing.
                Assert.Equal(2, w.Lines.Length);
                w.Uploaded("checkBoxChan1");
                // The sample that reads near 32767 / 6 = 5461 in the upload test now comes out
                // near 32767 / 12 = 2730, half of it.
                Assert.InRange(Sample(w.Reg(Window.Fpga(4, 0), 3 * 600), 8 + 512), short.MaxValue / 12 - 2, short.MaxValue / 12 + 2);

                // Unparseable text shows one box per checked channel and keeps the factor.
                w.Get<TextBox>("textBoxAmpCorrection").Text = "half";
                w.Click("buttonSetAmpCorrection");
                Assert.Equal(2, w.Boxes.Count(b => b == "Amplitude correction factor parameter not valid"));
                Assert.Equal(0.5, w.Device.GetChannel(0).AmplitudeCorrectionFactor);
            }
        }

        [Fact]
        public void SetModulationLoadsAndEnablesTheAmplitudeLawOnArbChannelsOnly()
        {
            using (Window w = new Window().Ready("radioButtonCH2FSK"))
            {
                // Channel 2 is in FSK mode, so it is refused with a box while channel 1 is loaded.
                w.Check("checkBoxAdvParCH1", "chvrgDhsHsqJomBK6", "rbASKEnabled");
                w.Get<ComboBox>("cbASKRunMode").SelectedIndex = 1;
                w.Click("buttonSetASKMod");
                Assert.Equal(3, w.Lines.Length - 2);
                Assert.All(w.Lines.Skip(2), line => Assert.Contains(Ok, line));
                Assert.Equal("Channel 2 don't allow arbitrary amplitude modulation", w.Boxes.Last());
                byte[] law = w.Reg(Window.Fpga(6, 0), 12);
                Assert.InRange(BitConverter.ToInt16(law, 4), short.MaxValue / 12 - 2, short.MaxValue / 12 + 2);   // 0.5 V
                Assert.Equal(124, BitConverter.ToUInt16(law, 6));                                                  // 125 times
                // Bit 0 of byte 2 in register 1 is set while modulation is enabled, and cleared
                // again below.
                Assert.Equal(1, w.Reg(Window.Fpga(1, 0), 4)[2] & 1);
                Assert.Equal(0x40, w.Reg(Window.Fpga(2, 0), 3)[2] & 0x44);                                          // continuous

                w.Check("rbASKDisabled");
                w.Click("buttonSetASKMod");
                Assert.Equal(0, w.Reg(Window.Fpga(1, 0), 4)[2] & 1);
            }
        }

        [Theory]
        [InlineData("buttonSetPairsPar")]
        [InlineData("buttonSetComParCH1")]
        [InlineData("buttonSetAdvPar")]
        [InlineData("buttonSetAmpCorrection")]
        [InlineData("buttonSetASKMod")]
        public void ParameterButtonsWithoutADeviceOnlyWarn(string button)
        {
            // Without Ready there is no device: each parameter button shows one box and logs
            // nothing.
            using (Window w = new Window())
            {
                w.Click(button);
                Assert.Equal(new[] { "Init device first" }, w.Boxes);
                Assert.Empty(w.Log);
            }
        }
    }
}
