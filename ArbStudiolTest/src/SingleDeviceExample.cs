/*
 * Drives one waveform generator from a tabbed Windows Forms window and appends every SDK result to
 * a shared log box. Control runs in a set order. Query Devices fills the list from a DeviceSet. A
 * click on the list resolves the Device by serial and turns the channel 3/4 controls on or off by
 * model. Initialize Device then passes one Functionality per channel to Device.Initialize and
 * rebuilds the run-mode lists. Upload loads sample data into each checked channel according to the
 * functionality the channel reports, and only a finished upload enables the run and force buttons.
 * The parameter tabs fetch channels again through GetChannel and push sampling, impedance,
 * trigger, amplitude-correction and amplitude-modulation settings, each behind a null check on the
 * shared device field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MelleVex.Instruments.AWG4000.Control;

namespace ArbStudiolTest
{
    public class SingleDeviceExample : Form
    {
        private TabControl tabControl1;
        private TabPage tabPageInit;
        private Button btnDeviceList;
        private TabPage tabPageWaves;
        /// <summary>
        /// Multiline log that UpdateErrorMessage appends to; every handler writes its SDK results
        /// here instead of showing them in dialogs.
        /// </summary>
        private TextBox textBoxResult;
        /// <summary>
        /// Entries have the form "usbId-serial", built by btnDeviceList_Click and split back by
        /// position in lstDevices_Click.
        /// </summary>
        private ListBox lstDevices;
        /// <summary>
        /// Read-only; holds the first character of the selected list entry, which
        /// btnInitDevice_Click parses with int.Parse as an index into DeviceList.
        /// </summary>
        private TextBox textBoxDeviceId;
        private Button btnInitDevice;
        private Button btnUploadWave;
        private Button btnStart;
        private Button btnStop;
        private GroupBox groupBox1;
        /// <summary>
        /// Channel checkboxes on the waveform tab decide which channels are uploaded, run,
        /// force-triggered and force-stopped.
        /// </summary>
        private CheckBox checkBoxChan2;
        private CheckBox checkBoxChan1;
        private Label label1;
        /// <summary>
        /// The Enabled state of the channel panels matters beyond display: btnInitDevice_Click sizes
        /// the Functionality array from panelCH3 and panelCH4 and skips their radios when disabled.
        /// </summary>
        private Panel panelCH1;
        private Label label11;
        private RadioButton radioButtonCH1FSK;
        private RadioButton radioButtonCH1Arb;
        private Panel panelCH2;
        private Label label12;
        private RadioButton radioButtonCH2FSK;
        private RadioButton radioButtonCH2Arb;
        private Panel panelCH4;
        private Label label13;
        private RadioButton radioButtonCH4FSK;
        private RadioButton radioButtonCH4Arb;
        private Label label14;
        private Panel panelCH3;
        private Label label15;
        private RadioButton radioButtonCH3FSK;
        private RadioButton radioButtonCH3Arb;
        private RadioButton radioButtonCH4PSK;
        private RadioButton radioButtonCH2PSK;
        private RadioButton radioButtonCH3PSK;
        private RadioButton radioButtonCH1PSK;
        private Label label17;
        /// <summary>
        /// Read-only; holds the part of the selected entry after the dash, used as the key for
        /// GetDeviceFromSerialId.
        /// </summary>
        private TextBox textBoxDeviceSerial;
        private Label label16;
        private TabPage tabPageCommonPar;
        private TabPage tabPageAdvancedPar;
        /// <summary>
        /// The one Device every handler acts on; null until a list click resolves it, then
        /// reassigned by index when Initialize Device is pressed. Most handlers return with a
        /// warning while it is null.
        /// </summary>
        private Device device = null;
        /// <summary>
        /// Result of the last Query Devices click; null before the first query and replaced on
        /// every later query.
        /// </summary>
        private DeviceSet listDevices = null;
        /// <summary>
        /// Enabled is switched by EnableDisableParameters; the upload handler checks Enabled as
        /// well as Checked for channels 3 and 4.
        /// </summary>
        private CheckBox checkBoxChan4;
        private CheckBox checkBoxChan3;
        private GroupBox groupBox3;
        private Label label19;
        /// <summary>
        /// Free text parsed as decimal by buttonSetPairsPar_Click, and only for the AWG4000
        /// model; SingleDeviceExample_Load fills in "250000000".
        /// </summary>
        private TextBox textBoxPairRightFreq;
        private Label label18;
        private TextBox textBoxPairLeftFreq;
        private Label label21;
        private Label label20;
        /// <summary>
        /// Disabled with the other right-pair controls for AWG2000; the right interpolation
        /// radios inside it are then not read.
        /// </summary>
        private Panel panelRightInterpolation;
        private RadioButton radioButtonPairRightInt4X;
        private RadioButton radioButtonPairRightInt1X;
        private RadioButton radioButtonPairRightInt2X;
        private Panel panelLeftInterpolation;
        private RadioButton radioButtonPairLeftInt4X;
        private RadioButton radioButtonPairLeftInt1X;
        private RadioButton radioButtonPairLeftInt2X;
        private GroupBox groupBoxComParCH1;
        private Label label22;
        /// <summary>
        /// Items are "50 Ohm", "Low", "High"; the set-parameter handler maps the selected index,
        /// not the text, to an OutputImpedance value.
        /// </summary>
        private ComboBox comboBoxImpedanceCH1;
        /// <summary>
        /// NumericUpDown with a minimum of 1, so the prescaler cast to ulong in the set-parameter
        /// handlers is at least 1; UpdateComboBoxRunMode disables it for non-Arbitrary channels.
        /// </summary>
        private NumericUpDown textBoxPrescalerCH1;
        private Label label23;
        private Label label24;
        /// <summary>
        /// Starts empty and is filled by UpdateComboBoxRunMode, so its indexes mean different modes
        /// for Arbitrary and DDS channels.
        /// </summary>
        private ComboBox cbSequenceRunModeCH1;
        private GroupBox groupBoxComParCH2;
        private Label label2;
        private ComboBox cbSequenceRunModeCH2;
        private NumericUpDown textBoxPrescalerCH2;
        private Label label25;
        private Label label26;
        private ComboBox comboBoxImpedanceCH2;
        private Button buttonSetComParCH1;
        private Button buttonSetComParCH3;
        private Button buttonSetComParCH2;
        private Button buttonSetPairsPar;
        private Button btnForceTrigger;
        private Button btnForceStop;
        private GroupBox groupBox10;
        private GroupBox gbTriggerINAction;
        private RadioButton rbTriggerInCH1ActionStop;
        private RadioButton rbTriggerInCH1ActionStart;
        private RadioButton rbTriggerINCH1Enabled;
        private GroupBox gbTriggerINEdge;
        private RadioButton rbTriggerInCH1RisingEdge;
        private RadioButton rbTriggerInCH1FallingEdge;
        private RadioButton rbTriggerINCH1Disabled;
        private GroupBox gbTriggerInSource;
        private RadioButton rbTriggerInCH1FP;
        private RadioButton rbTriggerInCH1RDC;
        private GroupBox groupBoxTriggerOUT;
        private GroupBox groupBox7;
        private RadioButton rbTriggerOutCH1FallingEdge;
        private RadioButton rbTriggerOutCH1RisingEdge;
        private GroupBox groupBoxTrigOutSrc;
        private CheckBox cbTriggerOutCH1Marker;
        private CheckBox cbTriggerOutCH1Stop;
        private CheckBox cbTriggerOutCH1Start;
        private Button buttonSetAdvPar;
        /// <summary>
        /// The four AdvPar checkboxes select the channels for the trigger, amplitude-correction and
        /// amplitude-modulation buttons; each loop also requires Enabled, so channels 3 and 4 drop
        /// out on the two-channel model.
        /// </summary>
        private CheckBox checkBoxAdvParCH1;
        private CheckBox checkBoxAdvParCH4;
        private CheckBox checkBoxAdvParCH3;
        private CheckBox checkBoxAdvParCH2;
        private Button buttonSetComParCH4;
        private GroupBox groupBoxComParCH4;
        private Label label30;
        private ComboBox cbSequenceRunModeCH4;
        private NumericUpDown textBoxPrescalerCH4;
        private Label label31;
        private Label label32;
        private ComboBox comboBoxImpedanceCH4;
        private GroupBox groupBoxComParCH3;
        private Label label27;
        private ComboBox cbSequenceRunModeCH3;
        private NumericUpDown textBoxPrescalerCH3;
        private Label label28;
        private Label label29;
        private ComboBox comboBoxImpedanceCH3;
        private GroupBox gbAmpFactor;
        private Label label33;
        /// <summary>
        /// Text parsed as double for each selected channel when Set Value is pressed; defaults to
        /// "1.000".
        /// </summary>
        private TextBox textBoxAmpCorrection;
        private Button buttonSetAmpCorrection;
        private GroupBox groupBoxAmplitudeModulation;
        private Label label3;
        /// <summary>
        /// Items "Single" and "Continuous"; index 0 selects ModulationTriggerMode.Single
        /// and any other index Continuous.
        /// </summary>
        private ComboBox cbASKRunMode;
        /// <summary>
        /// Checked means the handler loads and enables the fixed amplitude law; unchecked (the
        /// default, with rbASKDisabled) disables the law instead.
        /// </summary>
        private RadioButton rbASKEnabled;
        private RadioButton rbASKDisabled;
        private Button buttonSetASKMod;

        /// <summary>
        /// Container for designer components; Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Standard form disposal: managed components are released only on an explicit Dispose
        /// (disposing true), then the base Form cleans up its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the four tab pages and the log box, wires the Click handlers and the Load event,
        /// and sets the start state the rest of the flow relies on. The Initialize, Upload, Run,
        /// Stop and Force buttons start disabled and are enabled in that order by the handlers.
        /// Every channel starts on Arbitrary, both interpolations on 1X (changed to 4X in
        /// SingleDeviceExample_Load), Trigger IN and amplitude modulation on Disabled. Layout is suspended at the
        /// start and resumed at the end so the positions are applied in one pass.
        /// </summary>
        private void InitializeComponent()
        {
            tabControl1 = new TabControl();
            tabPageInit = new TabPage();
            label17 = new Label();
            textBoxDeviceSerial = new TextBox();
            label16 = new Label();
            panelCH4 = new Panel();
            radioButtonCH4PSK = new RadioButton();
            label13 = new Label();
            radioButtonCH4FSK = new RadioButton();
            radioButtonCH4Arb = new RadioButton();
            panelCH2 = new Panel();
            radioButtonCH2PSK = new RadioButton();
            label12 = new Label();
            radioButtonCH2FSK = new RadioButton();
            radioButtonCH2Arb = new RadioButton();
            label14 = new Label();
            label1 = new Label();
            panelCH3 = new Panel();
            radioButtonCH3PSK = new RadioButton();
            label15 = new Label();
            radioButtonCH3FSK = new RadioButton();
            radioButtonCH3Arb = new RadioButton();
            panelCH1 = new Panel();
            radioButtonCH1PSK = new RadioButton();
            label11 = new Label();
            radioButtonCH1FSK = new RadioButton();
            radioButtonCH1Arb = new RadioButton();
            btnInitDevice = new Button();
            textBoxDeviceId = new TextBox();
            lstDevices = new ListBox();
            btnDeviceList = new Button();
            tabPageWaves = new TabPage();
            groupBox1 = new GroupBox();
            btnForceStop = new Button();
            btnForceTrigger = new Button();
            checkBoxChan4 = new CheckBox();
            checkBoxChan3 = new CheckBox();
            checkBoxChan2 = new CheckBox();
            checkBoxChan1 = new CheckBox();
            btnUploadWave = new Button();
            btnStart = new Button();
            btnStop = new Button();
            tabPageCommonPar = new TabPage();
            buttonSetPairsPar = new Button();
            buttonSetComParCH4 = new Button();
            buttonSetComParCH3 = new Button();
            buttonSetComParCH2 = new Button();
            buttonSetComParCH1 = new Button();
            groupBoxComParCH4 = new GroupBox();
            label30 = new Label();
            cbSequenceRunModeCH4 = new ComboBox();
            textBoxPrescalerCH4 = new NumericUpDown();
            label31 = new Label();
            label32 = new Label();
            comboBoxImpedanceCH4 = new ComboBox();
            groupBoxComParCH3 = new GroupBox();
            label27 = new Label();
            cbSequenceRunModeCH3 = new ComboBox();
            textBoxPrescalerCH3 = new NumericUpDown();
            label28 = new Label();
            label29 = new Label();
            comboBoxImpedanceCH3 = new ComboBox();
            groupBoxComParCH2 = new GroupBox();
            label2 = new Label();
            cbSequenceRunModeCH2 = new ComboBox();
            textBoxPrescalerCH2 = new NumericUpDown();
            label25 = new Label();
            label26 = new Label();
            comboBoxImpedanceCH2 = new ComboBox();
            groupBoxComParCH1 = new GroupBox();
            label24 = new Label();
            cbSequenceRunModeCH1 = new ComboBox();
            textBoxPrescalerCH1 = new NumericUpDown();
            label23 = new Label();
            label22 = new Label();
            comboBoxImpedanceCH1 = new ComboBox();
            groupBox3 = new GroupBox();
            label21 = new Label();
            label20 = new Label();
            panelRightInterpolation = new Panel();
            radioButtonPairRightInt4X = new RadioButton();
            radioButtonPairRightInt1X = new RadioButton();
            radioButtonPairRightInt2X = new RadioButton();
            panelLeftInterpolation = new Panel();
            radioButtonPairLeftInt4X = new RadioButton();
            radioButtonPairLeftInt1X = new RadioButton();
            radioButtonPairLeftInt2X = new RadioButton();
            label19 = new Label();
            textBoxPairRightFreq = new TextBox();
            label18 = new Label();
            textBoxPairLeftFreq = new TextBox();
            tabPageAdvancedPar = new TabPage();
            groupBoxAmplitudeModulation = new GroupBox();
            buttonSetASKMod = new Button();
            label3 = new Label();
            cbASKRunMode = new ComboBox();
            rbASKEnabled = new RadioButton();
            rbASKDisabled = new RadioButton();
            gbAmpFactor = new GroupBox();
            buttonSetAmpCorrection = new Button();
            textBoxAmpCorrection = new TextBox();
            label33 = new Label();
            checkBoxAdvParCH4 = new CheckBox();
            checkBoxAdvParCH3 = new CheckBox();
            checkBoxAdvParCH2 = new CheckBox();
            buttonSetAdvPar = new Button();
            checkBoxAdvParCH1 = new CheckBox();
            groupBoxTriggerOUT = new GroupBox();
            groupBox7 = new GroupBox();
            rbTriggerOutCH1FallingEdge = new RadioButton();
            rbTriggerOutCH1RisingEdge = new RadioButton();
            groupBoxTrigOutSrc = new GroupBox();
            cbTriggerOutCH1Marker = new CheckBox();
            cbTriggerOutCH1Stop = new CheckBox();
            cbTriggerOutCH1Start = new CheckBox();
            groupBox10 = new GroupBox();
            gbTriggerINAction = new GroupBox();
            rbTriggerInCH1ActionStop = new RadioButton();
            rbTriggerInCH1ActionStart = new RadioButton();
            rbTriggerINCH1Enabled = new RadioButton();
            gbTriggerINEdge = new GroupBox();
            rbTriggerInCH1RisingEdge = new RadioButton();
            rbTriggerInCH1FallingEdge = new RadioButton();
            rbTriggerINCH1Disabled = new RadioButton();
            gbTriggerInSource = new GroupBox();
            rbTriggerInCH1FP = new RadioButton();
            rbTriggerInCH1RDC = new RadioButton();
            textBoxResult = new TextBox();
            tabControl1.SuspendLayout();
            tabPageInit.SuspendLayout();
            panelCH4.SuspendLayout();
            panelCH2.SuspendLayout();
            panelCH3.SuspendLayout();
            panelCH1.SuspendLayout();
            tabPageWaves.SuspendLayout();
            groupBox1.SuspendLayout();
            tabPageCommonPar.SuspendLayout();
            groupBoxComParCH4.SuspendLayout();
            textBoxPrescalerCH4.BeginInit();
            groupBoxComParCH3.SuspendLayout();
            textBoxPrescalerCH3.BeginInit();
            groupBoxComParCH2.SuspendLayout();
            textBoxPrescalerCH2.BeginInit();
            groupBoxComParCH1.SuspendLayout();
            textBoxPrescalerCH1.BeginInit();
            groupBox3.SuspendLayout();
            panelRightInterpolation.SuspendLayout();
            panelLeftInterpolation.SuspendLayout();
            tabPageAdvancedPar.SuspendLayout();
            groupBoxAmplitudeModulation.SuspendLayout();
            gbAmpFactor.SuspendLayout();
            groupBoxTriggerOUT.SuspendLayout();
            groupBox7.SuspendLayout();
            groupBoxTrigOutSrc.SuspendLayout();
            groupBox10.SuspendLayout();
            gbTriggerINAction.SuspendLayout();
            gbTriggerINEdge.SuspendLayout();
            gbTriggerInSource.SuspendLayout();
            SuspendLayout();
            // 
            // tabControl1
            // 
            tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabControl1.Controls.Add(tabPageInit);
            tabControl1.Controls.Add(tabPageWaves);
            tabControl1.Controls.Add(tabPageCommonPar);
            tabControl1.Controls.Add(tabPageAdvancedPar);
            tabControl1.Location = new Point(0, 12);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(882, 496);
            tabControl1.TabIndex = 0;
            // 
            // tabPageInit
            // 
            tabPageInit.Controls.Add(label17);
            tabPageInit.Controls.Add(textBoxDeviceSerial);
            tabPageInit.Controls.Add(label16);
            tabPageInit.Controls.Add(panelCH4);
            tabPageInit.Controls.Add(panelCH2);
            tabPageInit.Controls.Add(label14);
            tabPageInit.Controls.Add(label1);
            tabPageInit.Controls.Add(panelCH3);
            tabPageInit.Controls.Add(panelCH1);
            tabPageInit.Controls.Add(btnInitDevice);
            tabPageInit.Controls.Add(textBoxDeviceId);
            tabPageInit.Controls.Add(lstDevices);
            tabPageInit.Controls.Add(btnDeviceList);
            tabPageInit.Location = new Point(4, 22);
            tabPageInit.Name = "tabPageInit";
            tabPageInit.Padding = new Padding(3);
            tabPageInit.Size = new Size(874, 470);
            tabPageInit.TabIndex = 0;
            tabPageInit.Text = "Device Selection & Initialization";
            tabPageInit.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new Point(300, 178);
            label17.Name = "label17";
            label17.Size = new Size(33, 13);
            label17.TabIndex = 15;
            label17.Text = "Serial";
            // 
            // textBoxDeviceSerial
            // 
            textBoxDeviceSerial.Location = new Point(345, 173);
            textBoxDeviceSerial.Name = "textBoxDeviceSerial";
            textBoxDeviceSerial.ReadOnly = true;
            textBoxDeviceSerial.Size = new Size(100, 20);
            textBoxDeviceSerial.TabIndex = 14;
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new Point(160, 176);
            label16.Name = "label16";
            label16.Size = new Size(16, 13);
            label16.TabIndex = 13;
            label16.Text = "Id";
            // 
            // panelCH4
            // 
            panelCH4.BorderStyle = BorderStyle.FixedSingle;
            panelCH4.Controls.Add(radioButtonCH4PSK);
            panelCH4.Controls.Add(label13);
            panelCH4.Controls.Add(radioButtonCH4FSK);
            panelCH4.Controls.Add(radioButtonCH4Arb);
            panelCH4.Location = new Point(451, 252);
            panelCH4.Name = "panelCH4";
            panelCH4.Size = new Size(91, 125);
            panelCH4.TabIndex = 12;
            // 
            // radioButtonCH4PSK
            // 
            radioButtonCH4PSK.AutoSize = true;
            radioButtonCH4PSK.Location = new Point(14, 79);
            radioButtonCH4PSK.Name = "radioButtonCH4PSK";
            radioButtonCH4PSK.Size = new Size(72, 17);
            radioButtonCH4PSK.TabIndex = 4;
            radioButtonCH4PSK.Text = "DDS PSK";
            radioButtonCH4PSK.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            label13.Location = new Point(8, 2);
            label13.Name = "label13";
            label13.Size = new Size(75, 23);
            label13.TabIndex = 2;
            label13.Text = "Channel2";
            label13.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // radioButtonCH4FSK
            // 
            radioButtonCH4FSK.AutoSize = true;
            radioButtonCH4FSK.Location = new Point(14, 56);
            radioButtonCH4FSK.Name = "radioButtonCH4FSK";
            radioButtonCH4FSK.Size = new Size(71, 17);
            radioButtonCH4FSK.TabIndex = 1;
            radioButtonCH4FSK.Text = "DDS FSK";
            radioButtonCH4FSK.UseVisualStyleBackColor = true;
            // 
            // radioButtonCH4Arb
            // 
            radioButtonCH4Arb.AutoSize = true;
            radioButtonCH4Arb.Checked = true;
            radioButtonCH4Arb.Location = new Point(14, 33);
            radioButtonCH4Arb.Name = "radioButtonCH4Arb";
            radioButtonCH4Arb.Size = new Size(63, 17);
            radioButtonCH4Arb.TabIndex = 0;
            radioButtonCH4Arb.TabStop = true;
            radioButtonCH4Arb.Text = "Arbitrary";
            radioButtonCH4Arb.UseVisualStyleBackColor = true;
            // 
            // panelCH2
            // 
            panelCH2.BorderStyle = BorderStyle.FixedSingle;
            panelCH2.Controls.Add(radioButtonCH2PSK);
            panelCH2.Controls.Add(label12);
            panelCH2.Controls.Add(radioButtonCH2FSK);
            panelCH2.Controls.Add(radioButtonCH2Arb);
            panelCH2.Location = new Point(257, 252);
            panelCH2.Name = "panelCH2";
            panelCH2.Size = new Size(91, 125);
            panelCH2.TabIndex = 9;
            // 
            // radioButtonCH2PSK
            // 
            radioButtonCH2PSK.AutoSize = true;
            radioButtonCH2PSK.Location = new Point(14, 79);
            radioButtonCH2PSK.Name = "radioButtonCH2PSK";
            radioButtonCH2PSK.Size = new Size(72, 17);
            radioButtonCH2PSK.TabIndex = 4;
            radioButtonCH2PSK.Text = "DDS PSK";
            radioButtonCH2PSK.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            label12.Location = new Point(8, 2);
            label12.Name = "label12";
            label12.Size = new Size(75, 23);
            label12.TabIndex = 2;
            label12.Text = "Channel2";
            label12.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // radioButtonCH2FSK
            // 
            radioButtonCH2FSK.AutoSize = true;
            radioButtonCH2FSK.Location = new Point(14, 56);
            radioButtonCH2FSK.Name = "radioButtonCH2FSK";
            radioButtonCH2FSK.Size = new Size(71, 17);
            radioButtonCH2FSK.TabIndex = 1;
            radioButtonCH2FSK.Text = "DDS FSK";
            radioButtonCH2FSK.UseVisualStyleBackColor = true;
            // 
            // radioButtonCH2Arb
            // 
            radioButtonCH2Arb.AutoSize = true;
            radioButtonCH2Arb.Checked = true;
            radioButtonCH2Arb.Location = new Point(14, 33);
            radioButtonCH2Arb.Name = "radioButtonCH2Arb";
            radioButtonCH2Arb.Size = new Size(63, 17);
            radioButtonCH2Arb.TabIndex = 0;
            radioButtonCH2Arb.TabStop = true;
            radioButtonCH2Arb.Text = "Arbitrary";
            radioButtonCH2Arb.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            label14.BorderStyle = BorderStyle.FixedSingle;
            label14.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label14.Location = new Point(354, 226);
            label14.Name = "label14";
            label14.Size = new Size(188, 23);
            label14.TabIndex = 11;
            label14.Text = "RIGHT PAIR";
            label14.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            label1.BorderStyle = BorderStyle.FixedSingle;
            label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label1.Location = new Point(160, 226);
            label1.Name = "label1";
            label1.Size = new Size(188, 23);
            label1.TabIndex = 8;
            label1.Text = "LEFT PAIR";
            label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panelCH3
            // 
            panelCH3.BorderStyle = BorderStyle.FixedSingle;
            panelCH3.Controls.Add(radioButtonCH3PSK);
            panelCH3.Controls.Add(label15);
            panelCH3.Controls.Add(radioButtonCH3FSK);
            panelCH3.Controls.Add(radioButtonCH3Arb);
            panelCH3.Location = new Point(354, 252);
            panelCH3.Name = "panelCH3";
            panelCH3.Size = new Size(91, 125);
            panelCH3.TabIndex = 10;
            // 
            // radioButtonCH3PSK
            // 
            radioButtonCH3PSK.AutoSize = true;
            radioButtonCH3PSK.Location = new Point(14, 79);
            radioButtonCH3PSK.Name = "radioButtonCH3PSK";
            radioButtonCH3PSK.Size = new Size(72, 17);
            radioButtonCH3PSK.TabIndex = 4;
            radioButtonCH3PSK.Text = "DDS PSK";
            radioButtonCH3PSK.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            label15.Location = new Point(8, 2);
            label15.Name = "label15";
            label15.Size = new Size(75, 23);
            label15.TabIndex = 2;
            label15.Text = "Channel1";
            label15.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // radioButtonCH3FSK
            // 
            radioButtonCH3FSK.AutoSize = true;
            radioButtonCH3FSK.Location = new Point(14, 56);
            radioButtonCH3FSK.Name = "radioButtonCH3FSK";
            radioButtonCH3FSK.Size = new Size(71, 17);
            radioButtonCH3FSK.TabIndex = 1;
            radioButtonCH3FSK.Text = "DDS FSK";
            radioButtonCH3FSK.UseVisualStyleBackColor = true;
            // 
            // radioButtonCH3Arb
            // 
            radioButtonCH3Arb.AutoSize = true;
            radioButtonCH3Arb.Checked = true;
            radioButtonCH3Arb.Location = new Point(14, 33);
            radioButtonCH3Arb.Name = "radioButtonCH3Arb";
            radioButtonCH3Arb.Size = new Size(63, 17);
            radioButtonCH3Arb.TabIndex = 0;
            radioButtonCH3Arb.TabStop = true;
            radioButtonCH3Arb.Text = "Arbitrary";
            radioButtonCH3Arb.UseVisualStyleBackColor = true;
            // 
            // panelCH1
            // 
            panelCH1.BorderStyle = BorderStyle.FixedSingle;
            panelCH1.Controls.Add(radioButtonCH1PSK);
            panelCH1.Controls.Add(label11);
            panelCH1.Controls.Add(radioButtonCH1FSK);
            panelCH1.Controls.Add(radioButtonCH1Arb);
            panelCH1.Location = new Point(160, 252);
            panelCH1.Name = "panelCH1";
            panelCH1.Size = new Size(91, 125);
            panelCH1.TabIndex = 7;
            // 
            // radioButtonCH1PSK
            // 
            radioButtonCH1PSK.AutoSize = true;
            radioButtonCH1PSK.Location = new Point(14, 79);
            radioButtonCH1PSK.Name = "radioButtonCH1PSK";
            radioButtonCH1PSK.Size = new Size(72, 17);
            radioButtonCH1PSK.TabIndex = 3;
            radioButtonCH1PSK.Text = "DDS PSK";
            radioButtonCH1PSK.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            label11.Location = new Point(8, 2);
            label11.Name = "label11";
            label11.Size = new Size(75, 23);
            label11.TabIndex = 2;
            label11.Text = "Channel1";
            label11.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // radioButtonCH1FSK
            // 
            radioButtonCH1FSK.AutoSize = true;
            radioButtonCH1FSK.Location = new Point(14, 56);
            radioButtonCH1FSK.Name = "radioButtonCH1FSK";
            radioButtonCH1FSK.Size = new Size(71, 17);
            radioButtonCH1FSK.TabIndex = 1;
            radioButtonCH1FSK.Text = "DDS FSK";
            radioButtonCH1FSK.UseVisualStyleBackColor = true;
            // 
            // radioButtonCH1Arb
            // 
            radioButtonCH1Arb.AutoSize = true;
            radioButtonCH1Arb.Checked = true;
            radioButtonCH1Arb.Location = new Point(14, 33);
            radioButtonCH1Arb.Name = "radioButtonCH1Arb";
            radioButtonCH1Arb.Size = new Size(63, 17);
            radioButtonCH1Arb.TabIndex = 0;
            radioButtonCH1Arb.TabStop = true;
            radioButtonCH1Arb.Text = "Arbitrary";
            radioButtonCH1Arb.UseVisualStyleBackColor = true;
            // 
            // btnInitDevice
            // 
            btnInitDevice.Enabled = false;
            btnInitDevice.Location = new Point(160, 397);
            btnInitDevice.Name = "btnInitDevice";
            btnInitDevice.Size = new Size(382, 61);
            btnInitDevice.TabIndex = 4;
            btnInitDevice.Text = "Initialize Device";
            btnInitDevice.UseVisualStyleBackColor = true;
            btnInitDevice.Click += new EventHandler(btnInitDevice_Click);
            // 
            // textBoxDeviceId
            // 
            textBoxDeviceId.Location = new Point(182, 173);
            textBoxDeviceId.Name = "textBoxDeviceId";
            textBoxDeviceId.ReadOnly = true;
            textBoxDeviceId.Size = new Size(100, 20);
            textBoxDeviceId.TabIndex = 2;
            // 
            // lstDevices
            // 
            lstDevices.FormattingEnabled = true;
            lstDevices.Location = new Point(160, 85);
            lstDevices.Name = "lstDevices";
            lstDevices.Size = new Size(382, 82);
            lstDevices.TabIndex = 1;
            lstDevices.Click += new EventHandler(lstDevices_Click);
            // 
            // btnDeviceList
            // 
            btnDeviceList.Location = new Point(160, 16);
            btnDeviceList.Name = "btnDeviceList";
            btnDeviceList.Size = new Size(382, 63);
            btnDeviceList.TabIndex = 0;
            btnDeviceList.Text = "Query Devices";
            btnDeviceList.UseVisualStyleBackColor = true;
            btnDeviceList.Click += new EventHandler(btnDeviceList_Click);
            // 
            // tabPageWaves
            // 
            tabPageWaves.Controls.Add(groupBox1);
            tabPageWaves.Location = new Point(4, 22);
            tabPageWaves.Name = "tabPageWaves";
            tabPageWaves.Padding = new Padding(3);
            tabPageWaves.Size = new Size(874, 470);
            tabPageWaves.TabIndex = 1;
            tabPageWaves.Text = "Device Waveforms & Sequencer";
            tabPageWaves.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(btnForceStop);
            groupBox1.Controls.Add(btnForceTrigger);
            groupBox1.Controls.Add(checkBoxChan4);
            groupBox1.Controls.Add(checkBoxChan3);
            groupBox1.Controls.Add(checkBoxChan2);
            groupBox1.Controls.Add(checkBoxChan1);
            groupBox1.Controls.Add(btnUploadWave);
            groupBox1.Controls.Add(btnStart);
            groupBox1.Controls.Add(btnStop);
            groupBox1.Location = new Point(9, 16);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(493, 211);
            groupBox1.TabIndex = 29;
            groupBox1.TabStop = false;
            groupBox1.Text = "AWG Control";
            // 
            // btnForceStop
            // 
            btnForceStop.Enabled = false;
            btnForceStop.FlatStyle = FlatStyle.System;
            btnForceStop.Location = new Point(296, 141);
            btnForceStop.Name = "btnForceStop";
            btnForceStop.Size = new Size(116, 55);
            btnForceStop.TabIndex = 42;
            btnForceStop.Text = "Force Stop";
            btnForceStop.Click += new EventHandler(btnForceStop_Click);
            // 
            // btnForceTrigger
            // 
            btnForceTrigger.Enabled = false;
            btnForceTrigger.FlatStyle = FlatStyle.System;
            btnForceTrigger.Location = new Point(296, 81);
            btnForceTrigger.Name = "btnForceTrigger";
            btnForceTrigger.Size = new Size(116, 55);
            btnForceTrigger.TabIndex = 41;
            btnForceTrigger.Text = "Force Trigger";
            btnForceTrigger.Click += new EventHandler(btnForceTrigger_Click);
            // 
            // checkBoxChan4
            // 
            checkBoxChan4.AutoSize = true;
            checkBoxChan4.Location = new Point(33, 159);
            checkBoxChan4.Name = "checkBoxChan4";
            checkBoxChan4.Size = new Size(74, 17);
            checkBoxChan4.TabIndex = 40;
            checkBoxChan4.Text = "Channel 4";
            checkBoxChan4.UseVisualStyleBackColor = true;
            // 
            // checkBoxChan3
            // 
            checkBoxChan3.AutoSize = true;
            checkBoxChan3.Location = new Point(33, 120);
            checkBoxChan3.Name = "checkBoxChan3";
            checkBoxChan3.Size = new Size(74, 17);
            checkBoxChan3.TabIndex = 39;
            checkBoxChan3.Text = "Channel 3";
            checkBoxChan3.UseVisualStyleBackColor = true;
            // 
            // checkBoxChan2
            // 
            checkBoxChan2.AutoSize = true;
            checkBoxChan2.Location = new Point(33, 81);
            checkBoxChan2.Name = "checkBoxChan2";
            checkBoxChan2.Size = new Size(74, 17);
            checkBoxChan2.TabIndex = 38;
            checkBoxChan2.Text = "Channel 2";
            checkBoxChan2.UseVisualStyleBackColor = true;
            // 
            // checkBoxChan1
            // 
            checkBoxChan1.AutoSize = true;
            checkBoxChan1.Location = new Point(33, 42);
            checkBoxChan1.Name = "checkBoxChan1";
            checkBoxChan1.Size = new Size(74, 17);
            checkBoxChan1.TabIndex = 37;
            checkBoxChan1.Text = "Channel 1";
            checkBoxChan1.UseVisualStyleBackColor = true;
            // 
            // btnUploadWave
            // 
            btnUploadWave.Enabled = false;
            btnUploadWave.FlatStyle = FlatStyle.System;
            btnUploadWave.Location = new Point(162, 19);
            btnUploadWave.Name = "btnUploadWave";
            btnUploadWave.Size = new Size(116, 55);
            btnUploadWave.TabIndex = 21;
            btnUploadWave.Text = "Upload Waveforms";
            btnUploadWave.Click += new EventHandler(btnUploadWave_Click);
            // 
            // btnStart
            // 
            btnStart.Enabled = false;
            btnStart.FlatStyle = FlatStyle.System;
            btnStart.Location = new Point(162, 80);
            btnStart.Name = "btnStart";
            btnStart.Size = new Size(116, 55);
            btnStart.TabIndex = 24;
            btnStart.Text = "RUN Selected Channels";
            btnStart.Click += new EventHandler(btnStart_Click);
            // 
            // btnStop
            // 
            btnStop.Enabled = false;
            btnStop.FlatStyle = FlatStyle.System;
            btnStop.Location = new Point(162, 141);
            btnStop.Name = "btnStop";
            btnStop.Size = new Size(116, 55);
            btnStop.TabIndex = 25;
            btnStop.Text = "STOP Device";
            btnStop.Click += new EventHandler(btnStop_Click);
            // 
            // tabPageCommonPar
            // 
            tabPageCommonPar.Controls.Add(buttonSetPairsPar);
            tabPageCommonPar.Controls.Add(buttonSetComParCH4);
            tabPageCommonPar.Controls.Add(buttonSetComParCH3);
            tabPageCommonPar.Controls.Add(buttonSetComParCH2);
            tabPageCommonPar.Controls.Add(buttonSetComParCH1);
            tabPageCommonPar.Controls.Add(groupBoxComParCH4);
            tabPageCommonPar.Controls.Add(groupBoxComParCH3);
            tabPageCommonPar.Controls.Add(groupBoxComParCH2);
            tabPageCommonPar.Controls.Add(groupBoxComParCH1);
            tabPageCommonPar.Controls.Add(groupBox3);
            tabPageCommonPar.Location = new Point(4, 22);
            tabPageCommonPar.Name = "tabPageCommonPar";
            tabPageCommonPar.Padding = new Padding(3);
            tabPageCommonPar.Size = new Size(874, 470);
            tabPageCommonPar.TabIndex = 3;
            tabPageCommonPar.Text = "Common Parameters";
            tabPageCommonPar.UseVisualStyleBackColor = true;
            // 
            // buttonSetPairsPar
            // 
            buttonSetPairsPar.Location = new Point(624, 26);
            buttonSetPairsPar.Name = "buttonSetPairsPar";
            buttonSetPairsPar.Size = new Size(217, 92);
            buttonSetPairsPar.TabIndex = 49;
            buttonSetPairsPar.Text = "Set Device Parameters";
            buttonSetPairsPar.UseVisualStyleBackColor = true;
            buttonSetPairsPar.Click += new EventHandler(buttonSetPairsPar_Click);
            // 
            // buttonSetComParCH4
            // 
            buttonSetComParCH4.Location = new Point(646, 238);
            buttonSetComParCH4.Name = "buttonSetComParCH4";
            buttonSetComParCH4.Size = new Size(205, 53);
            buttonSetComParCH4.TabIndex = 48;
            buttonSetComParCH4.Text = "Set Parameters Channel4";
            buttonSetComParCH4.UseVisualStyleBackColor = true;
            buttonSetComParCH4.Click += new EventHandler(buttonSetComParCH4_Click);
            // 
            // buttonSetComParCH3
            // 
            buttonSetComParCH3.Location = new Point(434, 238);
            buttonSetComParCH3.Name = "buttonSetComParCH3";
            buttonSetComParCH3.Size = new Size(206, 53);
            buttonSetComParCH3.TabIndex = 47;
            buttonSetComParCH3.Text = "Set Parameters Channel3";
            buttonSetComParCH3.UseVisualStyleBackColor = true;
            buttonSetComParCH3.Click += new EventHandler(buttonSetComParCH3_Click);
            // 
            // buttonSetComParCH2
            // 
            buttonSetComParCH2.Location = new Point(223, 238);
            buttonSetComParCH2.Name = "buttonSetComParCH2";
            buttonSetComParCH2.Size = new Size(207, 53);
            buttonSetComParCH2.TabIndex = 46;
            buttonSetComParCH2.Text = "Set Parameters Channel2";
            buttonSetComParCH2.UseVisualStyleBackColor = true;
            buttonSetComParCH2.Click += new EventHandler(buttonSetComParCH2_Click);
            // 
            // buttonSetComParCH1
            // 
            buttonSetComParCH1.Location = new Point(10, 238);
            buttonSetComParCH1.Name = "buttonSetComParCH1";
            buttonSetComParCH1.Size = new Size(207, 53);
            buttonSetComParCH1.TabIndex = 45;
            buttonSetComParCH1.Text = "Set Parameters Channel1";
            buttonSetComParCH1.UseVisualStyleBackColor = true;
            buttonSetComParCH1.Click += new EventHandler(buttonSetComParCH1_Click);
            // 
            // groupBoxComParCH4
            // 
            groupBoxComParCH4.Controls.Add(label30);
            groupBoxComParCH4.Controls.Add(cbSequenceRunModeCH4);
            groupBoxComParCH4.Controls.Add(textBoxPrescalerCH4);
            groupBoxComParCH4.Controls.Add(label31);
            groupBoxComParCH4.Controls.Add(label32);
            groupBoxComParCH4.Controls.Add(comboBoxImpedanceCH4);
            groupBoxComParCH4.Location = new Point(645, 124);
            groupBoxComParCH4.Name = "groupBoxComParCH4";
            groupBoxComParCH4.Size = new Size(205, 108);
            groupBoxComParCH4.TabIndex = 44;
            groupBoxComParCH4.TabStop = false;
            groupBoxComParCH4.Text = "Channel4";
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.ForeColor = Color.Black;
            label30.Location = new Point(9, 75);
            label30.Name = "label30";
            label30.Size = new Size(57, 13);
            label30.TabIndex = 9;
            label30.Text = "Run Mode";
            // 
            // cbSequenceRunModeCH4
            // 
            cbSequenceRunModeCH4.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSequenceRunModeCH4.FormattingEnabled = true;
            cbSequenceRunModeCH4.Location = new Point(106, 72);
            cbSequenceRunModeCH4.Name = "cbSequenceRunModeCH4";
            cbSequenceRunModeCH4.Size = new Size(90, 21);
            cbSequenceRunModeCH4.TabIndex = 8;
            // 
            // textBoxPrescalerCH4
            // 
            textBoxPrescalerCH4.Location = new Point(138, 46);
            textBoxPrescalerCH4.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            textBoxPrescalerCH4.Name = "textBoxPrescalerCH4";
            textBoxPrescalerCH4.Size = new Size(58, 20);
            textBoxPrescalerCH4.TabIndex = 5;
            textBoxPrescalerCH4.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label31
            // 
            label31.AutoSize = true;
            label31.ForeColor = Color.Black;
            label31.Location = new Point(9, 48);
            label31.Name = "label31";
            label31.Size = new Size(123, 13);
            label31.TabIndex = 4;
            label31.Text = "Sampling Rate Prescaler";
            // 
            // label32
            // 
            label32.AutoSize = true;
            label32.ForeColor = Color.Black;
            label32.Location = new Point(9, 22);
            label32.Name = "label32";
            label32.Size = new Size(60, 13);
            label32.TabIndex = 3;
            label32.Text = "Impedance";
            // 
            // comboBoxImpedanceCH4
            // 
            comboBoxImpedanceCH4.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxImpedanceCH4.FormattingEnabled = true;
            comboBoxImpedanceCH4.Items.AddRange(new object[] { "50 Ohm", "Low", "High" });
            comboBoxImpedanceCH4.Location = new Point(106, 19);
            comboBoxImpedanceCH4.Name = "comboBoxImpedanceCH4";
            comboBoxImpedanceCH4.Size = new Size(90, 21);
            comboBoxImpedanceCH4.TabIndex = 2;
            // 
            // groupBoxComParCH3
            // 
            groupBoxComParCH3.Controls.Add(label27);
            groupBoxComParCH3.Controls.Add(cbSequenceRunModeCH3);
            groupBoxComParCH3.Controls.Add(textBoxPrescalerCH3);
            groupBoxComParCH3.Controls.Add(label28);
            groupBoxComParCH3.Controls.Add(label29);
            groupBoxComParCH3.Controls.Add(comboBoxImpedanceCH3);
            groupBoxComParCH3.Location = new Point(434, 124);
            groupBoxComParCH3.Name = "groupBoxComParCH3";
            groupBoxComParCH3.Size = new Size(205, 108);
            groupBoxComParCH3.TabIndex = 43;
            groupBoxComParCH3.TabStop = false;
            groupBoxComParCH3.Text = "Channel3";
            // 
            // label27
            // 
            label27.AutoSize = true;
            label27.ForeColor = Color.Black;
            label27.Location = new Point(10, 75);
            label27.Name = "label27";
            label27.Size = new Size(57, 13);
            label27.TabIndex = 9;
            label27.Text = "Run Mode";
            // 
            // cbSequenceRunModeCH3
            // 
            cbSequenceRunModeCH3.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSequenceRunModeCH3.FormattingEnabled = true;
            cbSequenceRunModeCH3.Location = new Point(107, 72);
            cbSequenceRunModeCH3.Name = "cbSequenceRunModeCH3";
            cbSequenceRunModeCH3.Size = new Size(90, 21);
            cbSequenceRunModeCH3.TabIndex = 8;
            // 
            // textBoxPrescalerCH3
            // 
            textBoxPrescalerCH3.Location = new Point(139, 46);
            textBoxPrescalerCH3.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            textBoxPrescalerCH3.Name = "textBoxPrescalerCH3";
            textBoxPrescalerCH3.Size = new Size(58, 20);
            textBoxPrescalerCH3.TabIndex = 5;
            textBoxPrescalerCH3.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.ForeColor = Color.Black;
            label28.Location = new Point(10, 48);
            label28.Name = "label28";
            label28.Size = new Size(123, 13);
            label28.TabIndex = 4;
            label28.Text = "Sampling Rate Prescaler";
            // 
            // label29
            // 
            label29.AutoSize = true;
            label29.ForeColor = Color.Black;
            label29.Location = new Point(10, 22);
            label29.Name = "label29";
            label29.Size = new Size(60, 13);
            label29.TabIndex = 3;
            label29.Text = "Impedance";
            // 
            // comboBoxImpedanceCH3
            // 
            comboBoxImpedanceCH3.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxImpedanceCH3.FormattingEnabled = true;
            comboBoxImpedanceCH3.Items.AddRange(new object[] { "50 Ohm", "Low", "High" });
            comboBoxImpedanceCH3.Location = new Point(107, 19);
            comboBoxImpedanceCH3.Name = "comboBoxImpedanceCH3";
            comboBoxImpedanceCH3.Size = new Size(90, 21);
            comboBoxImpedanceCH3.TabIndex = 2;
            // 
            // groupBoxComParCH2
            // 
            groupBoxComParCH2.Controls.Add(label2);
            groupBoxComParCH2.Controls.Add(cbSequenceRunModeCH2);
            groupBoxComParCH2.Controls.Add(textBoxPrescalerCH2);
            groupBoxComParCH2.Controls.Add(label25);
            groupBoxComParCH2.Controls.Add(label26);
            groupBoxComParCH2.Controls.Add(comboBoxImpedanceCH2);
            groupBoxComParCH2.Location = new Point(222, 124);
            groupBoxComParCH2.Name = "groupBoxComParCH2";
            groupBoxComParCH2.Size = new Size(206, 108);
            groupBoxComParCH2.TabIndex = 42;
            groupBoxComParCH2.TabStop = false;
            groupBoxComParCH2.Text = "Channel2";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.ForeColor = Color.Black;
            label2.Location = new Point(10, 75);
            label2.Name = "label2";
            label2.Size = new Size(57, 13);
            label2.TabIndex = 9;
            label2.Text = "Run Mode";
            // 
            // cbSequenceRunModeCH2
            // 
            cbSequenceRunModeCH2.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSequenceRunModeCH2.FormattingEnabled = true;
            cbSequenceRunModeCH2.Location = new Point(107, 72);
            cbSequenceRunModeCH2.Name = "cbSequenceRunModeCH2";
            cbSequenceRunModeCH2.Size = new Size(90, 21);
            cbSequenceRunModeCH2.TabIndex = 8;
            // 
            // textBoxPrescalerCH2
            // 
            textBoxPrescalerCH2.Location = new Point(139, 46);
            textBoxPrescalerCH2.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            textBoxPrescalerCH2.Name = "textBoxPrescalerCH2";
            textBoxPrescalerCH2.Size = new Size(58, 20);
            textBoxPrescalerCH2.TabIndex = 5;
            textBoxPrescalerCH2.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.ForeColor = Color.Black;
            label25.Location = new Point(10, 48);
            label25.Name = "label25";
            label25.Size = new Size(123, 13);
            label25.TabIndex = 4;
            label25.Text = "Sampling Rate Prescaler";
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.ForeColor = Color.Black;
            label26.Location = new Point(10, 22);
            label26.Name = "label26";
            label26.Size = new Size(60, 13);
            label26.TabIndex = 3;
            label26.Text = "Impedance";
            // 
            // comboBoxImpedanceCH2
            // 
            comboBoxImpedanceCH2.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxImpedanceCH2.FormattingEnabled = true;
            comboBoxImpedanceCH2.Items.AddRange(new object[] { "50 Ohm", "Low", "High" });
            comboBoxImpedanceCH2.Location = new Point(107, 19);
            comboBoxImpedanceCH2.Name = "comboBoxImpedanceCH2";
            comboBoxImpedanceCH2.Size = new Size(90, 21);
            comboBoxImpedanceCH2.TabIndex = 2;
            // 
            // groupBoxComParCH1
            // 
            groupBoxComParCH1.Controls.Add(label24);
            groupBoxComParCH1.Controls.Add(cbSequenceRunModeCH1);
            groupBoxComParCH1.Controls.Add(textBoxPrescalerCH1);
            groupBoxComParCH1.Controls.Add(label23);
            groupBoxComParCH1.Controls.Add(label22);
            groupBoxComParCH1.Controls.Add(comboBoxImpedanceCH1);
            groupBoxComParCH1.Location = new Point(9, 124);
            groupBoxComParCH1.Name = "groupBoxComParCH1";
            groupBoxComParCH1.Size = new Size(207, 108);
            groupBoxComParCH1.TabIndex = 41;
            groupBoxComParCH1.TabStop = false;
            groupBoxComParCH1.Text = "Channel1";
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.ForeColor = Color.Black;
            label24.Location = new Point(10, 75);
            label24.Name = "label24";
            label24.Size = new Size(57, 13);
            label24.TabIndex = 9;
            label24.Text = "Run Mode";
            // 
            // cbSequenceRunModeCH1
            // 
            cbSequenceRunModeCH1.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSequenceRunModeCH1.FormattingEnabled = true;
            cbSequenceRunModeCH1.Location = new Point(107, 72);
            cbSequenceRunModeCH1.Name = "cbSequenceRunModeCH1";
            cbSequenceRunModeCH1.Size = new Size(90, 21);
            cbSequenceRunModeCH1.TabIndex = 8;
            // 
            // textBoxPrescalerCH1
            // 
            textBoxPrescalerCH1.Location = new Point(139, 46);
            textBoxPrescalerCH1.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            textBoxPrescalerCH1.Name = "textBoxPrescalerCH1";
            textBoxPrescalerCH1.Size = new Size(58, 20);
            textBoxPrescalerCH1.TabIndex = 5;
            textBoxPrescalerCH1.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.ForeColor = Color.Black;
            label23.Location = new Point(10, 48);
            label23.Name = "label23";
            label23.Size = new Size(123, 13);
            label23.TabIndex = 4;
            label23.Text = "Sampling Rate Prescaler";
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.ForeColor = Color.Black;
            label22.Location = new Point(10, 22);
            label22.Name = "label22";
            label22.Size = new Size(60, 13);
            label22.TabIndex = 3;
            label22.Text = "Impedance";
            // 
            // comboBoxImpedanceCH1
            // 
            comboBoxImpedanceCH1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxImpedanceCH1.FormattingEnabled = true;
            comboBoxImpedanceCH1.Items.AddRange(new object[] { "50 Ohm", "Low", "High" });
            comboBoxImpedanceCH1.Location = new Point(107, 19);
            comboBoxImpedanceCH1.Name = "comboBoxImpedanceCH1";
            comboBoxImpedanceCH1.Size = new Size(90, 21);
            comboBoxImpedanceCH1.TabIndex = 2;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(label21);
            groupBox3.Controls.Add(label20);
            groupBox3.Controls.Add(panelRightInterpolation);
            groupBox3.Controls.Add(panelLeftInterpolation);
            groupBox3.Controls.Add(label19);
            groupBox3.Controls.Add(textBoxPairRightFreq);
            groupBox3.Controls.Add(label18);
            groupBox3.Controls.Add(textBoxPairLeftFreq);
            groupBox3.Location = new Point(9, 19);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(591, 99);
            groupBox3.TabIndex = 40;
            groupBox3.TabStop = false;
            groupBox3.Text = "Device Parameters";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new Point(292, 63);
            label21.Name = "label21";
            label21.Size = new Size(117, 13);
            label21.TabIndex = 46;
            label21.Text = "Pair Right Interpolation:";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new Point(292, 27);
            label20.Name = "label20";
            label20.Size = new Size(110, 13);
            label20.TabIndex = 44;
            label20.Text = "Pair Left Interpolation:";
            // 
            // panelRightInterpolation
            // 
            panelRightInterpolation.BorderStyle = BorderStyle.FixedSingle;
            panelRightInterpolation.Controls.Add(radioButtonPairRightInt4X);
            panelRightInterpolation.Controls.Add(radioButtonPairRightInt1X);
            panelRightInterpolation.Controls.Add(radioButtonPairRightInt2X);
            panelRightInterpolation.Location = new Point(412, 55);
            panelRightInterpolation.Name = "panelRightInterpolation";
            panelRightInterpolation.Size = new Size(158, 30);
            panelRightInterpolation.TabIndex = 45;
            // 
            // radioButtonPairRightInt4X
            // 
            radioButtonPairRightInt4X.AutoSize = true;
            radioButtonPairRightInt4X.BackColor = Color.Transparent;
            radioButtonPairRightInt4X.CheckAlign = ContentAlignment.MiddleRight;
            radioButtonPairRightInt4X.ForeColor = Color.Black;
            radioButtonPairRightInt4X.Location = new Point(106, 3);
            radioButtonPairRightInt4X.Name = "radioButtonPairRightInt4X";
            radioButtonPairRightInt4X.Size = new Size(38, 17);
            radioButtonPairRightInt4X.TabIndex = 3;
            radioButtonPairRightInt4X.Text = "4X";
            radioButtonPairRightInt4X.UseVisualStyleBackColor = false;
            // 
            // radioButtonPairRightInt1X
            // 
            radioButtonPairRightInt1X.AutoSize = true;
            radioButtonPairRightInt1X.BackColor = Color.Transparent;
            radioButtonPairRightInt1X.CheckAlign = ContentAlignment.MiddleRight;
            radioButtonPairRightInt1X.Checked = true;
            radioButtonPairRightInt1X.ForeColor = Color.Black;
            radioButtonPairRightInt1X.Location = new Point(3, 3);
            radioButtonPairRightInt1X.Name = "radioButtonPairRightInt1X";
            radioButtonPairRightInt1X.Size = new Size(38, 17);
            radioButtonPairRightInt1X.TabIndex = 2;
            radioButtonPairRightInt1X.TabStop = true;
            radioButtonPairRightInt1X.Text = "1X";
            radioButtonPairRightInt1X.UseVisualStyleBackColor = false;
            // 
            // radioButtonPairRightInt2X
            // 
            radioButtonPairRightInt2X.AutoSize = true;
            radioButtonPairRightInt2X.BackColor = Color.Transparent;
            radioButtonPairRightInt2X.CheckAlign = ContentAlignment.MiddleRight;
            radioButtonPairRightInt2X.ForeColor = Color.Black;
            radioButtonPairRightInt2X.Location = new Point(50, 3);
            radioButtonPairRightInt2X.Name = "radioButtonPairRightInt2X";
            radioButtonPairRightInt2X.Size = new Size(38, 17);
            radioButtonPairRightInt2X.TabIndex = 0;
            radioButtonPairRightInt2X.Text = "2X";
            radioButtonPairRightInt2X.UseVisualStyleBackColor = false;
            // 
            // panelLeftInterpolation
            // 
            panelLeftInterpolation.BorderStyle = BorderStyle.FixedSingle;
            panelLeftInterpolation.Controls.Add(radioButtonPairLeftInt4X);
            panelLeftInterpolation.Controls.Add(radioButtonPairLeftInt1X);
            panelLeftInterpolation.Controls.Add(radioButtonPairLeftInt2X);
            panelLeftInterpolation.Location = new Point(412, 19);
            panelLeftInterpolation.Name = "panelLeftInterpolation";
            panelLeftInterpolation.Size = new Size(158, 30);
            panelLeftInterpolation.TabIndex = 43;
            // 
            // radioButtonPairLeftInt4X
            // 
            radioButtonPairLeftInt4X.AutoSize = true;
            radioButtonPairLeftInt4X.BackColor = Color.Transparent;
            radioButtonPairLeftInt4X.CheckAlign = ContentAlignment.MiddleRight;
            radioButtonPairLeftInt4X.ForeColor = Color.Black;
            radioButtonPairLeftInt4X.Location = new Point(106, 3);
            radioButtonPairLeftInt4X.Name = "radioButtonPairLeftInt4X";
            radioButtonPairLeftInt4X.Size = new Size(38, 17);
            radioButtonPairLeftInt4X.TabIndex = 3;
            radioButtonPairLeftInt4X.Text = "4X";
            radioButtonPairLeftInt4X.UseVisualStyleBackColor = false;
            // 
            // radioButtonPairLeftInt1X
            // 
            radioButtonPairLeftInt1X.AutoSize = true;
            radioButtonPairLeftInt1X.BackColor = Color.Transparent;
            radioButtonPairLeftInt1X.CheckAlign = ContentAlignment.MiddleRight;
            radioButtonPairLeftInt1X.Checked = true;
            radioButtonPairLeftInt1X.ForeColor = Color.Black;
            radioButtonPairLeftInt1X.Location = new Point(3, 3);
            radioButtonPairLeftInt1X.Name = "radioButtonPairLeftInt1X";
            radioButtonPairLeftInt1X.Size = new Size(38, 17);
            radioButtonPairLeftInt1X.TabIndex = 2;
            radioButtonPairLeftInt1X.TabStop = true;
            radioButtonPairLeftInt1X.Text = "1X";
            radioButtonPairLeftInt1X.UseVisualStyleBackColor = false;
            // 
            // radioButtonPairLeftInt2X
            // 
            radioButtonPairLeftInt2X.AutoSize = true;
            radioButtonPairLeftInt2X.BackColor = Color.Transparent;
            radioButtonPairLeftInt2X.CheckAlign = ContentAlignment.MiddleRight;
            radioButtonPairLeftInt2X.ForeColor = Color.Black;
            radioButtonPairLeftInt2X.Location = new Point(50, 3);
            radioButtonPairLeftInt2X.Name = "radioButtonPairLeftInt2X";
            radioButtonPairLeftInt2X.Size = new Size(38, 17);
            radioButtonPairLeftInt2X.TabIndex = 0;
            radioButtonPairLeftInt2X.Text = "2X";
            radioButtonPairLeftInt2X.UseVisualStyleBackColor = false;
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new Point(6, 63);
            label19.Name = "label19";
            label19.Size = new Size(109, 13);
            label19.TabIndex = 42;
            label19.Text = "Pair Right Frequency:";
            // 
            // textBoxPairRightFreq
            // 
            textBoxPairRightFreq.Location = new Point(122, 60);
            textBoxPairRightFreq.Name = "textBoxPairRightFreq";
            textBoxPairRightFreq.Size = new Size(156, 20);
            textBoxPairRightFreq.TabIndex = 41;
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new Point(6, 27);
            label18.Name = "label18";
            label18.Size = new Size(102, 13);
            label18.TabIndex = 40;
            label18.Text = "Pair Left Frequency:";
            // 
            // textBoxPairLeftFreq
            // 
            textBoxPairLeftFreq.Location = new Point(122, 24);
            textBoxPairLeftFreq.Name = "textBoxPairLeftFreq";
            textBoxPairLeftFreq.Size = new Size(156, 20);
            textBoxPairLeftFreq.TabIndex = 39;
            // 
            // tabPageAdvancedPar
            // 
            tabPageAdvancedPar.Controls.Add(groupBoxAmplitudeModulation);
            tabPageAdvancedPar.Controls.Add(gbAmpFactor);
            tabPageAdvancedPar.Controls.Add(checkBoxAdvParCH4);
            tabPageAdvancedPar.Controls.Add(checkBoxAdvParCH3);
            tabPageAdvancedPar.Controls.Add(checkBoxAdvParCH2);
            tabPageAdvancedPar.Controls.Add(buttonSetAdvPar);
            tabPageAdvancedPar.Controls.Add(checkBoxAdvParCH1);
            tabPageAdvancedPar.Controls.Add(groupBoxTriggerOUT);
            tabPageAdvancedPar.Controls.Add(groupBox10);
            tabPageAdvancedPar.Location = new Point(4, 22);
            tabPageAdvancedPar.Name = "tabPageAdvancedPar";
            tabPageAdvancedPar.Size = new Size(874, 470);
            tabPageAdvancedPar.TabIndex = 4;
            tabPageAdvancedPar.Text = "Advanced Parameters";
            tabPageAdvancedPar.UseVisualStyleBackColor = true;
            // 
            // groupBoxAmplitudeModulation
            // 
            groupBoxAmplitudeModulation.BackColor = Color.Transparent;
            groupBoxAmplitudeModulation.Controls.Add(buttonSetASKMod);
            groupBoxAmplitudeModulation.Controls.Add(label3);
            groupBoxAmplitudeModulation.Controls.Add(cbASKRunMode);
            groupBoxAmplitudeModulation.Controls.Add(rbASKEnabled);
            groupBoxAmplitudeModulation.Controls.Add(rbASKDisabled);
            groupBoxAmplitudeModulation.ForeColor = Color.Black;
            groupBoxAmplitudeModulation.Location = new Point(218, 184);
            groupBoxAmplitudeModulation.Name = "groupBoxAmplitudeModulation";
            groupBoxAmplitudeModulation.Size = new Size(271, 108);
            groupBoxAmplitudeModulation.TabIndex = 94;
            groupBoxAmplitudeModulation.TabStop = false;
            groupBoxAmplitudeModulation.Text = "Arbitrary Amplitude Modulation";
            // 
            // buttonSetASKMod
            // 
            buttonSetASKMod.Location = new Point(112, 63);
            buttonSetASKMod.Name = "buttonSetASKMod";
            buttonSetASKMod.Size = new Size(140, 36);
            buttonSetASKMod.TabIndex = 95;
            buttonSetASKMod.Text = "Set Modulation";
            buttonSetASKMod.UseVisualStyleBackColor = true;
            buttonSetASKMod.Click += new EventHandler(buttonASKModeClick);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.ForeColor = Color.Black;
            label3.Location = new Point(99, 32);
            label3.Name = "label3";
            label3.Size = new Size(57, 13);
            label3.TabIndex = 63;
            label3.Text = "Run Mode";
            // 
            // cbASKRunMode
            // 
            cbASKRunMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cbASKRunMode.FormattingEnabled = true;
            cbASKRunMode.Items.AddRange(new object[] { "Single", "Continuous" });
            cbASKRunMode.Location = new Point(162, 30);
            cbASKRunMode.Name = "cbASKRunMode";
            cbASKRunMode.Size = new Size(90, 21);
            cbASKRunMode.TabIndex = 62;
            // 
            // rbASKEnabled
            // 
            rbASKEnabled.AutoSize = true;
            rbASKEnabled.ForeColor = Color.Black;
            rbASKEnabled.Location = new Point(15, 30);
            rbASKEnabled.Name = "rbASKEnabled";
            rbASKEnabled.Size = new Size(64, 17);
            rbASKEnabled.TabIndex = 61;
            rbASKEnabled.Text = "Enabled";
            rbASKEnabled.UseVisualStyleBackColor = true;
            // 
            // rbASKDisabled
            // 
            rbASKDisabled.AutoSize = true;
            rbASKDisabled.Checked = true;
            rbASKDisabled.ForeColor = Color.Black;
            rbASKDisabled.Location = new Point(15, 53);
            rbASKDisabled.Name = "rbASKDisabled";
            rbASKDisabled.Size = new Size(66, 17);
            rbASKDisabled.TabIndex = 60;
            rbASKDisabled.TabStop = true;
            rbASKDisabled.Text = "Disabled";
            rbASKDisabled.UseVisualStyleBackColor = true;
            // 
            // gbAmpFactor
            // 
            gbAmpFactor.Controls.Add(buttonSetAmpCorrection);
            gbAmpFactor.Controls.Add(textBoxAmpCorrection);
            gbAmpFactor.Controls.Add(label33);
            gbAmpFactor.ForeColor = Color.Black;
            gbAmpFactor.Location = new Point(8, 184);
            gbAmpFactor.Name = "gbAmpFactor";
            gbAmpFactor.Size = new Size(181, 99);
            gbAmpFactor.TabIndex = 93;
            gbAmpFactor.TabStop = false;
            gbAmpFactor.Text = "Amplitude Correction Factor";
            // 
            // buttonSetAmpCorrection
            // 
            buttonSetAmpCorrection.Location = new Point(20, 57);
            buttonSetAmpCorrection.Name = "buttonSetAmpCorrection";
            buttonSetAmpCorrection.Size = new Size(140, 36);
            buttonSetAmpCorrection.TabIndex = 94;
            buttonSetAmpCorrection.Text = "Set Value";
            buttonSetAmpCorrection.UseVisualStyleBackColor = true;
            buttonSetAmpCorrection.Click += new EventHandler(buttonSetAmpCorrection_Click);
            // 
            // textBoxAmpCorrection
            // 
            textBoxAmpCorrection.Location = new Point(60, 28);
            textBoxAmpCorrection.Name = "textBoxAmpCorrection";
            textBoxAmpCorrection.Size = new Size(100, 20);
            textBoxAmpCorrection.TabIndex = 94;
            textBoxAmpCorrection.Text = "1.000";
            // 
            // label33
            // 
            label33.AutoSize = true;
            label33.ForeColor = Color.Black;
            label33.Location = new Point(17, 31);
            label33.Name = "label33";
            label33.Size = new Size(37, 13);
            label33.TabIndex = 1;
            label33.Text = "Factor";
            // 
            // checkBoxAdvParCH4
            // 
            checkBoxAdvParCH4.AutoSize = true;
            checkBoxAdvParCH4.Location = new Point(254, 16);
            checkBoxAdvParCH4.Name = "checkBoxAdvParCH4";
            checkBoxAdvParCH4.Size = new Size(74, 17);
            checkBoxAdvParCH4.TabIndex = 91;
            checkBoxAdvParCH4.Text = "Channel 4";
            checkBoxAdvParCH4.UseVisualStyleBackColor = true;
            // 
            // checkBoxAdvParCH3
            // 
            checkBoxAdvParCH3.AutoSize = true;
            checkBoxAdvParCH3.Location = new Point(174, 16);
            checkBoxAdvParCH3.Name = "checkBoxAdvParCH3";
            checkBoxAdvParCH3.Size = new Size(74, 17);
            checkBoxAdvParCH3.TabIndex = 90;
            checkBoxAdvParCH3.Text = "Channel 3";
            checkBoxAdvParCH3.UseVisualStyleBackColor = true;
            // 
            // checkBoxAdvParCH2
            // 
            checkBoxAdvParCH2.AutoSize = true;
            checkBoxAdvParCH2.Location = new Point(94, 16);
            checkBoxAdvParCH2.Name = "checkBoxAdvParCH2";
            checkBoxAdvParCH2.Size = new Size(74, 17);
            checkBoxAdvParCH2.TabIndex = 89;
            checkBoxAdvParCH2.Text = "Channel 2";
            checkBoxAdvParCH2.UseVisualStyleBackColor = true;
            // 
            // buttonSetAdvPar
            // 
            buttonSetAdvPar.Location = new Point(706, 62);
            buttonSetAdvPar.Name = "buttonSetAdvPar";
            buttonSetAdvPar.Size = new Size(133, 74);
            buttonSetAdvPar.TabIndex = 88;
            buttonSetAdvPar.Text = "Set Trigger Channel";
            buttonSetAdvPar.UseVisualStyleBackColor = true;
            buttonSetAdvPar.Click += new EventHandler(buttonSetAdvPar_Click);
            // 
            // checkBoxAdvParCH1
            // 
            checkBoxAdvParCH1.AutoSize = true;
            checkBoxAdvParCH1.Location = new Point(14, 16);
            checkBoxAdvParCH1.Name = "checkBoxAdvParCH1";
            checkBoxAdvParCH1.Size = new Size(74, 17);
            checkBoxAdvParCH1.TabIndex = 87;
            checkBoxAdvParCH1.Text = "Channel 1";
            checkBoxAdvParCH1.UseVisualStyleBackColor = true;
            // 
            // groupBoxTriggerOUT
            // 
            groupBoxTriggerOUT.Controls.Add(groupBox7);
            groupBoxTriggerOUT.Controls.Add(groupBoxTrigOutSrc);
            groupBoxTriggerOUT.ForeColor = Color.Black;
            groupBoxTriggerOUT.Location = new Point(393, 48);
            groupBoxTriggerOUT.Name = "groupBoxTriggerOUT";
            groupBoxTriggerOUT.Size = new Size(243, 130);
            groupBoxTriggerOUT.TabIndex = 87;
            groupBoxTriggerOUT.TabStop = false;
            groupBoxTriggerOUT.Text = "Trigger OUT";
            // 
            // groupBox7
            // 
            groupBox7.Controls.Add(rbTriggerOutCH1FallingEdge);
            groupBox7.Controls.Add(rbTriggerOutCH1RisingEdge);
            groupBox7.ForeColor = Color.Black;
            groupBox7.Location = new Point(139, 23);
            groupBox7.Name = "groupBox7";
            groupBox7.Size = new Size(87, 74);
            groupBox7.TabIndex = 13;
            groupBox7.TabStop = false;
            groupBox7.Text = "Polarity";
            // 
            // rbTriggerOutCH1FallingEdge
            // 
            rbTriggerOutCH1FallingEdge.AutoSize = true;
            rbTriggerOutCH1FallingEdge.ForeColor = Color.Black;
            rbTriggerOutCH1FallingEdge.Location = new Point(16, 47);
            rbTriggerOutCH1FallingEdge.Name = "rbTriggerOutCH1FallingEdge";
            rbTriggerOutCH1FallingEdge.Size = new Size(68, 17);
            rbTriggerOutCH1FallingEdge.TabIndex = 3;
            rbTriggerOutCH1FallingEdge.TabStop = true;
            rbTriggerOutCH1FallingEdge.Text = "Negative";
            rbTriggerOutCH1FallingEdge.UseVisualStyleBackColor = true;
            // 
            // rbTriggerOutCH1RisingEdge
            // 
            rbTriggerOutCH1RisingEdge.AutoSize = true;
            rbTriggerOutCH1RisingEdge.ForeColor = Color.Black;
            rbTriggerOutCH1RisingEdge.Location = new Point(16, 24);
            rbTriggerOutCH1RisingEdge.Name = "rbTriggerOutCH1RisingEdge";
            rbTriggerOutCH1RisingEdge.Size = new Size(62, 17);
            rbTriggerOutCH1RisingEdge.TabIndex = 4;
            rbTriggerOutCH1RisingEdge.TabStop = true;
            rbTriggerOutCH1RisingEdge.Text = "Positive";
            rbTriggerOutCH1RisingEdge.UseVisualStyleBackColor = true;
            // 
            // groupBoxTrigOutSrc
            // 
            groupBoxTrigOutSrc.Controls.Add(cbTriggerOutCH1Marker);
            groupBoxTrigOutSrc.Controls.Add(cbTriggerOutCH1Stop);
            groupBoxTrigOutSrc.Controls.Add(cbTriggerOutCH1Start);
            groupBoxTrigOutSrc.ForeColor = Color.Black;
            groupBoxTrigOutSrc.Location = new Point(9, 23);
            groupBoxTrigOutSrc.Name = "groupBoxTrigOutSrc";
            groupBoxTrigOutSrc.Size = new Size(114, 95);
            groupBoxTrigOutSrc.TabIndex = 12;
            groupBoxTrigOutSrc.TabStop = false;
            groupBoxTrigOutSrc.Text = "Channel Events";
            // 
            // cbTriggerOutCH1Marker
            // 
            cbTriggerOutCH1Marker.AutoSize = true;
            cbTriggerOutCH1Marker.ForeColor = Color.Black;
            cbTriggerOutCH1Marker.Location = new Point(6, 68);
            cbTriggerOutCH1Marker.Name = "cbTriggerOutCH1Marker";
            cbTriggerOutCH1Marker.Size = new Size(59, 17);
            cbTriggerOutCH1Marker.TabIndex = 8;
            cbTriggerOutCH1Marker.Text = "Marker";
            cbTriggerOutCH1Marker.UseVisualStyleBackColor = true;
            // 
            // cbTriggerOutCH1Stop
            // 
            cbTriggerOutCH1Stop.AutoSize = true;
            cbTriggerOutCH1Stop.ForeColor = Color.Black;
            cbTriggerOutCH1Stop.Location = new Point(6, 46);
            cbTriggerOutCH1Stop.Name = "cbTriggerOutCH1Stop";
            cbTriggerOutCH1Stop.Size = new Size(48, 17);
            cbTriggerOutCH1Stop.TabIndex = 7;
            cbTriggerOutCH1Stop.Text = "Stop";
            cbTriggerOutCH1Stop.UseVisualStyleBackColor = true;
            // 
            // cbTriggerOutCH1Start
            // 
            cbTriggerOutCH1Start.AutoSize = true;
            cbTriggerOutCH1Start.ForeColor = Color.Black;
            cbTriggerOutCH1Start.Location = new Point(6, 24);
            cbTriggerOutCH1Start.Name = "cbTriggerOutCH1Start";
            cbTriggerOutCH1Start.Size = new Size(48, 17);
            cbTriggerOutCH1Start.TabIndex = 6;
            cbTriggerOutCH1Start.Text = "Start";
            cbTriggerOutCH1Start.UseVisualStyleBackColor = true;
            // 
            // groupBox10
            // 
            groupBox10.BackColor = Color.Transparent;
            groupBox10.Controls.Add(gbTriggerINAction);
            groupBox10.Controls.Add(rbTriggerINCH1Enabled);
            groupBox10.Controls.Add(gbTriggerINEdge);
            groupBox10.Controls.Add(rbTriggerINCH1Disabled);
            groupBox10.Controls.Add(gbTriggerInSource);
            groupBox10.ForeColor = Color.Black;
            groupBox10.Location = new Point(8, 48);
            groupBox10.Name = "groupBox10";
            groupBox10.Size = new Size(357, 118);
            groupBox10.TabIndex = 85;
            groupBox10.TabStop = false;
            groupBox10.Text = "Trigger IN";
            // 
            // gbTriggerINAction
            // 
            gbTriggerINAction.Controls.Add(rbTriggerInCH1ActionStop);
            gbTriggerINAction.Controls.Add(rbTriggerInCH1ActionStart);
            gbTriggerINAction.ForeColor = Color.Black;
            gbTriggerINAction.Location = new Point(279, 23);
            gbTriggerINAction.Name = "gbTriggerINAction";
            gbTriggerINAction.Size = new Size(70, 76);
            gbTriggerINAction.TabIndex = 80;
            gbTriggerINAction.TabStop = false;
            gbTriggerINAction.Text = "Action";
            // 
            // rbTriggerInCH1ActionStop
            // 
            rbTriggerInCH1ActionStop.AutoSize = true;
            rbTriggerInCH1ActionStop.ForeColor = Color.Black;
            rbTriggerInCH1ActionStop.Location = new Point(15, 46);
            rbTriggerInCH1ActionStop.Name = "rbTriggerInCH1ActionStop";
            rbTriggerInCH1ActionStop.Size = new Size(47, 17);
            rbTriggerInCH1ActionStop.TabIndex = 4;
            rbTriggerInCH1ActionStop.TabStop = true;
            rbTriggerInCH1ActionStop.Text = "Stop";
            rbTriggerInCH1ActionStop.UseVisualStyleBackColor = true;
            // 
            // rbTriggerInCH1ActionStart
            // 
            rbTriggerInCH1ActionStart.AutoSize = true;
            rbTriggerInCH1ActionStart.ForeColor = Color.Black;
            rbTriggerInCH1ActionStart.Location = new Point(15, 23);
            rbTriggerInCH1ActionStart.Name = "rbTriggerInCH1ActionStart";
            rbTriggerInCH1ActionStart.Size = new Size(47, 17);
            rbTriggerInCH1ActionStart.TabIndex = 3;
            rbTriggerInCH1ActionStart.TabStop = true;
            rbTriggerInCH1ActionStart.Text = "Start";
            rbTriggerInCH1ActionStart.UseVisualStyleBackColor = true;
            // 
            // rbTriggerINCH1Enabled
            // 
            rbTriggerINCH1Enabled.AutoSize = true;
            rbTriggerINCH1Enabled.ForeColor = Color.Black;
            rbTriggerINCH1Enabled.Location = new Point(15, 43);
            rbTriggerINCH1Enabled.Name = "rbTriggerINCH1Enabled";
            rbTriggerINCH1Enabled.Size = new Size(64, 17);
            rbTriggerINCH1Enabled.TabIndex = 61;
            rbTriggerINCH1Enabled.Text = "Enabled";
            rbTriggerINCH1Enabled.UseVisualStyleBackColor = true;
            // 
            // gbTriggerINEdge
            // 
            gbTriggerINEdge.Controls.Add(rbTriggerInCH1RisingEdge);
            gbTriggerINEdge.Controls.Add(rbTriggerInCH1FallingEdge);
            gbTriggerINEdge.ForeColor = Color.Black;
            gbTriggerINEdge.Location = new Point(204, 23);
            gbTriggerINEdge.Name = "gbTriggerINEdge";
            gbTriggerINEdge.Size = new Size(69, 76);
            gbTriggerINEdge.TabIndex = 82;
            gbTriggerINEdge.TabStop = false;
            gbTriggerINEdge.Text = "Edge";
            // 
            // rbTriggerInCH1RisingEdge
            // 
            rbTriggerInCH1RisingEdge.AutoSize = true;
            rbTriggerInCH1RisingEdge.ForeColor = Color.Black;
            rbTriggerInCH1RisingEdge.Location = new Point(6, 23);
            rbTriggerInCH1RisingEdge.Name = "rbTriggerInCH1RisingEdge";
            rbTriggerInCH1RisingEdge.Size = new Size(54, 17);
            rbTriggerInCH1RisingEdge.TabIndex = 4;
            rbTriggerInCH1RisingEdge.TabStop = true;
            rbTriggerInCH1RisingEdge.Text = "Rising";
            rbTriggerInCH1RisingEdge.UseVisualStyleBackColor = true;
            // 
            // rbTriggerInCH1FallingEdge
            // 
            rbTriggerInCH1FallingEdge.AutoSize = true;
            rbTriggerInCH1FallingEdge.ForeColor = Color.Black;
            rbTriggerInCH1FallingEdge.Location = new Point(6, 46);
            rbTriggerInCH1FallingEdge.Name = "rbTriggerInCH1FallingEdge";
            rbTriggerInCH1FallingEdge.Size = new Size(55, 17);
            rbTriggerInCH1FallingEdge.TabIndex = 3;
            rbTriggerInCH1FallingEdge.TabStop = true;
            rbTriggerInCH1FallingEdge.Text = "Falling";
            rbTriggerInCH1FallingEdge.UseVisualStyleBackColor = true;
            // 
            // rbTriggerINCH1Disabled
            // 
            rbTriggerINCH1Disabled.AutoSize = true;
            rbTriggerINCH1Disabled.Checked = true;
            rbTriggerINCH1Disabled.ForeColor = Color.Black;
            rbTriggerINCH1Disabled.Location = new Point(15, 66);
            rbTriggerINCH1Disabled.Name = "rbTriggerINCH1Disabled";
            rbTriggerINCH1Disabled.Size = new Size(66, 17);
            rbTriggerINCH1Disabled.TabIndex = 60;
            rbTriggerINCH1Disabled.TabStop = true;
            rbTriggerINCH1Disabled.Text = "Disabled";
            rbTriggerINCH1Disabled.UseVisualStyleBackColor = true;
            // 
            // gbTriggerInSource
            // 
            gbTriggerInSource.Controls.Add(rbTriggerInCH1FP);
            gbTriggerInSource.Controls.Add(rbTriggerInCH1RDC);
            gbTriggerInSource.ForeColor = Color.Black;
            gbTriggerInSource.Location = new Point(85, 23);
            gbTriggerInSource.Name = "gbTriggerInSource";
            gbTriggerInSource.Size = new Size(113, 76);
            gbTriggerInSource.TabIndex = 81;
            gbTriggerInSource.TabStop = false;
            gbTriggerInSource.Text = "Source Connector";
            // 
            // rbTriggerInCH1FP
            // 
            rbTriggerInCH1FP.AutoSize = true;
            rbTriggerInCH1FP.ForeColor = Color.Black;
            rbTriggerInCH1FP.Location = new Point(6, 23);
            rbTriggerInCH1FP.Name = "rbTriggerInCH1FP";
            rbTriggerInCH1FP.Size = new Size(97, 17);
            rbTriggerInCH1FP.TabIndex = 1;
            rbTriggerInCH1FP.TabStop = true;
            rbTriggerInCH1FP.Text = "BNC Trigger IN";
            rbTriggerInCH1FP.UseVisualStyleBackColor = true;
            // 
            // rbTriggerInCH1RDC
            // 
            rbTriggerInCH1RDC.AutoSize = true;
            rbTriggerInCH1RDC.ForeColor = Color.Black;
            rbTriggerInCH1RDC.Location = new Point(6, 46);
            rbTriggerInCH1RDC.Name = "rbTriggerInCH1RDC";
            rbTriggerInCH1RDC.Size = new Size(90, 17);
            rbTriggerInCH1RDC.TabIndex = 0;
            rbTriggerInCH1RDC.TabStop = true;
            rbTriggerInCH1RDC.Text = "DC Trigger IN";
            rbTriggerInCH1RDC.UseVisualStyleBackColor = true;
            // 
            // textBoxResult
            // 
            textBoxResult.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxResult.Location = new Point(12, 516);
            textBoxResult.Multiline = true;
            textBoxResult.Name = "textBoxResult";
            textBoxResult.ScrollBars = ScrollBars.Both;
            textBoxResult.Size = new Size(857, 92);
            textBoxResult.TabIndex = 1;
            // 
            // SingleDeviceExample
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(881, 614);
            Controls.Add(textBoxResult);
            Controls.Add(tabControl1);
            Name = "SingleDeviceExample";
            Text = "Single Device Example";
            Load += new EventHandler(SingleDeviceExample_Load);
            tabControl1.ResumeLayout(false);
            tabPageInit.ResumeLayout(false);
            tabPageInit.PerformLayout();
            panelCH4.ResumeLayout(false);
            panelCH4.PerformLayout();
            panelCH2.ResumeLayout(false);
            panelCH2.PerformLayout();
            panelCH3.ResumeLayout(false);
            panelCH3.PerformLayout();
            panelCH1.ResumeLayout(false);
            panelCH1.PerformLayout();
            tabPageWaves.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabPageCommonPar.ResumeLayout(false);
            groupBoxComParCH4.ResumeLayout(false);
            groupBoxComParCH4.PerformLayout();
            textBoxPrescalerCH4.EndInit();
            groupBoxComParCH3.ResumeLayout(false);
            groupBoxComParCH3.PerformLayout();
            textBoxPrescalerCH3.EndInit();
            groupBoxComParCH2.ResumeLayout(false);
            groupBoxComParCH2.PerformLayout();
            textBoxPrescalerCH2.EndInit();
            groupBoxComParCH1.ResumeLayout(false);
            groupBoxComParCH1.PerformLayout();
            textBoxPrescalerCH1.EndInit();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            panelRightInterpolation.ResumeLayout(false);
            panelRightInterpolation.PerformLayout();
            panelLeftInterpolation.ResumeLayout(false);
            panelLeftInterpolation.PerformLayout();
            tabPageAdvancedPar.ResumeLayout(false);
            tabPageAdvancedPar.PerformLayout();
            groupBoxAmplitudeModulation.ResumeLayout(false);
            groupBoxAmplitudeModulation.PerformLayout();
            gbAmpFactor.ResumeLayout(false);
            gbAmpFactor.PerformLayout();
            groupBoxTriggerOUT.ResumeLayout(false);
            groupBox7.ResumeLayout(false);
            groupBox7.PerformLayout();
            groupBoxTrigOutSrc.ResumeLayout(false);
            groupBoxTrigOutSrc.PerformLayout();
            groupBox10.ResumeLayout(false);
            groupBox10.PerformLayout();
            gbTriggerINAction.ResumeLayout(false);
            gbTriggerINAction.PerformLayout();
            gbTriggerINEdge.ResumeLayout(false);
            gbTriggerINEdge.PerformLayout();
            gbTriggerInSource.ResumeLayout(false);
            gbTriggerInSource.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Only builds the controls; no device is queried until the user clicks Query Devices.
        /// </summary>
        public SingleDeviceExample()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Button Query Devices click event  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeviceList_Click(object sender, EventArgs e)
        {
            // Each click builds a fresh DeviceSet, replacing the earlier one; its ErrorResult is
            // logged whether or not any unit was found.
            listDevices = new DeviceSet();
            UpdateErrorMessage(listDevices.ErrorResult);
            // The list is cleared only when units are found, so a query that finds none leaves the
            // earlier entries showing and only pops up a message.
            if (listDevices.DeviceList.Count > 0)
            {
                lstDevices.Items.Clear();
                for (int i = 0; i < listDevices.DeviceList.Count; i++)
                {
                    // The entry text is the USB id, a dash, then the serial. For USB id 0 and
                    // serial S1 the entry is "0-S1", which lstDevices_Click splits back into "0"
                    // and "S1".
                    lstDevices.Items.Add(listDevices.DeviceList[i].DeviceUsbId+"-"+listDevices.DeviceList[i].SerialId);
                }
            }
            else
                MessageBox.Show("No device found");
        }
        /// <summary>
        /// Button select device click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelDevice_Click(object sender, EventArgs e)
        {
            // Picks the device by the list index in the id box, but only after a query has found
            // units and an entry has filled that box.
            if(listDevices != null && listDevices.DeviceList.Count>0 && !string.IsNullOrEmpty(textBoxDeviceId.Text))
                device = listDevices.DeviceList[int.Parse(textBoxDeviceId.Text)];
        }
        /// <summary>
        /// Button init device click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnInitDevice_Click(object sender, EventArgs e)
        {
            // Collects one Functionality per channel from the mode radios and initializes the
            // device with them.
            ATError result;
            Functionality[] func;
            // Four slots only when both channel 3/4 panels are enabled, which
            // EnableDisableParameters does for every model except AWG2000; otherwise two slots,
            // and the channel 3/4 blocks below are skipped by their own Enabled checks.
            if (panelCH3.Enabled && panelCH4.Enabled)
                func = new Functionality[4];
            else
                func = new Functionality[2];
            // The radios in each panel form one group and one starts checked, so exactly one
            // branch sets the slot; Arbitrary maps to Functionality.ARB, FSK to FSK, PSK
            // to PSK.
            if (radioButtonCH1Arb.Checked)
                func[0] = Functionality.ARB;
            else if (radioButtonCH1FSK.Checked)
                func[0] = Functionality.FSK;
            else if (radioButtonCH1PSK.Checked)
                func[0] = Functionality.PSK;
            if (radioButtonCH2Arb.Checked)
                func[1] = Functionality.ARB;
            else if (radioButtonCH2FSK.Checked)
                func[1] = Functionality.FSK;
            else if (radioButtonCH2PSK.Checked)
                func[1] = Functionality.PSK;
            // Guarded so slot 2 is written only when the array has four slots.
            if (panelCH3.Enabled)
            {
                if (radioButtonCH3Arb.Checked)
                    func[2] = Functionality.ARB;
                else if (radioButtonCH3FSK.Checked)
                    func[2] = Functionality.FSK;
                else if (radioButtonCH3PSK.Checked)
                    func[2] = Functionality.PSK;
            }
            if (panelCH4.Enabled)
            {
                if (radioButtonCH4Arb.Checked)
                    func[3] = Functionality.ARB;
                else if (radioButtonCH4FSK.Checked)
                    func[3] = Functionality.FSK;
                else if (radioButtonCH4PSK.Checked)
                    func[3] = Functionality.PSK;
            }
            // Run-mode lists are rebuilt from the same radios before Initialize, so the Common
            // Parameters tab offers Stepped only on channels set to Arbitrary.
            UpdateComboBoxRunMode();
            // Resolves the device again by list index from the id box, overriding the serial
            // lookup made on the list click.
            if (listDevices != null && listDevices.DeviceList.Count > 0 && !string.IsNullOrEmpty(textBoxDeviceId.Text))
                device = listDevices.DeviceList[int.Parse(textBoxDeviceId.Text)];
            // Initialize receives the array in channel order; its result decides success, while
            // device.ErrorResult is what gets logged.
            result = device.Initialize(func);
            UpdateErrorMessage(device.ErrorResult);
            // ErrorSource 0 means success here as in every handler; only then is Upload enabled,
            // which in turn gates Run and Stop.
            if (result.ErrorSource == ATErrorSource.None)
            {
                MessageBox.Show("AWG Initialized", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                btnUploadWave.Enabled = true;
            }
        }
        /// <summary>
        /// Write error message in output console
        /// </summary>
        /// <param name="err"></param>
        private void UpdateErrorMessage(ATError err)
        {
            // Appends one line per result: the current time as a long time string in the current
            // culture, "Result:", the numeric ErrorSource and the description. A success might log
            // as "10:15:02 Result: 0 " plus whatever description the SDK returns.
            textBoxResult.AppendText(System.DateTime.Now.ToLongTimeString()+" Result: " + err.ErrorSource.ToString() + " " + err.ErrorDescription + "\r\n");
        }
        /// <summary>
        /// Button Set Channel click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            // Fetches the channel at zero-based index 1 (the second channel) and logs the
            // ErrorResult it carries.
            Channel ch;
            ch = device.GetChannel(1);
            UpdateErrorMessage(ch.ErrorResult);
        }
        /// <summary>
        /// Button upload wave form click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUploadWave_Click(object sender, EventArgs e)
        {
            Channel objCh;
            // Every later step needs a device; without one the user is warned and nothing is sent.
            if (device == null)
            {
                MessageBox.Show("Init device first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Channel 0 corresponds to checkbox "Channel 1"; the functionality set at Initialize,
            // read back from the channel, picks the uploader.
            if (checkBoxChan1.Checked)
            {
                objCh = device.GetChannel(0);
                if (objCh.ChannelFunctionality == Functionality.ARB)
                {
                    // A false return stops the whole upload, so later channels are skipped and the
                    // run buttons stay disabled.
                    if (!UploadArbitraryChannelData(0))
                        return;
                }
                else if (objCh.ChannelFunctionality == Functionality.FSK)
                {
                    if (!UploadDDSFSKChannelData(0))
                        return;
                }
                else if (objCh.ChannelFunctionality == Functionality.PSK)
                {
                    if (!UploadDDSPSKChannelData(0))
                        return;
                }

            }
            // Same dispatch for zero-based channel 1.
            if (checkBoxChan2.Checked)
            {
                objCh = device.GetChannel(1);
                if (objCh.ChannelFunctionality == Functionality.ARB)
                {
                    if (!UploadArbitraryChannelData(1))
                        return;
                }
                else if (objCh.ChannelFunctionality == Functionality.FSK)
                {
                    if (!UploadDDSFSKChannelData(1))
                        return;
                }
                else if (objCh.ChannelFunctionality == Functionality.PSK)
                {
                    if (!UploadDDSPSKChannelData(1))
                        return;
                }

            }
            // Channels 3 and 4 also need Enabled, so on the two-channel model a box checked before
            // the model switch is ignored.
            if ((checkBoxChan3.Enabled)&&(checkBoxChan3.Checked))
            {
                objCh = device.GetChannel(2);
                if (objCh.ChannelFunctionality == Functionality.ARB)
                {
                    if (!UploadArbitraryChannelData(2))
                        return;
                }
                else if (objCh.ChannelFunctionality == Functionality.FSK)
                {
                    if (!UploadDDSFSKChannelData(2))
                        return;
                }
                else if (objCh.ChannelFunctionality == Functionality.PSK)
                {
                    if (!UploadDDSPSKChannelData(2))
                        return;
                }

            }
            // Same rule for zero-based channel 3.
            if ((checkBoxChan4.Enabled) && (checkBoxChan4.Checked))
            {
                objCh = device.GetChannel(3);
                if (objCh.ChannelFunctionality == Functionality.ARB)
                {
                    if (!UploadArbitraryChannelData(3))
                        return;
                }
                else if (objCh.ChannelFunctionality == Functionality.FSK)
                {
                    if (!UploadDDSFSKChannelData(3))
                        return;
                }
                else if (objCh.ChannelFunctionality == Functionality.PSK)
                {
                    if (!UploadDDSPSKChannelData(3))
                        return;
                }

            }
            // Reached only when no uploader returned false; the FSK and PSK uploaders return false
            // only when the channel is missing, so their SDK errors show only in the log.
            btnStart.Enabled = true;
            btnStop.Enabled = true;
            btnForceTrigger.Enabled = true;
            btnForceStop.Enabled = true;
        }
        /// <summary>
        /// Button start wave form click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStart_Click(object sender, EventArgs e)
        {
            // Run uses one-based channel numbers as bytes, unlike GetChannel's zero-based index.
            List<byte> channels = new List<byte>();
            ATError atResult;
            if (device == null)
            {
                MessageBox.Show("Init device first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (checkBoxChan1.Checked)
                channels.Add(1);
            if (checkBoxChan2.Checked)
                channels.Add(2);
            // Channels 3 and 4 are added only for AWG4000. With Channel 1 and Channel 3
            // checked on that model the list is {1, 3}; on any other model it is {1}.
            if (device.AWGModelType == InstrumentType.AWG4000)
            {
                if (checkBoxChan3.Checked)
                    channels.Add(3);
                if (checkBoxChan4.Checked)
                    channels.Add(4);
            }
            // The array is passed as built, including when no box is checked and it is empty.
            atResult = device.RUN(channels.ToArray());
            UpdateErrorMessage(atResult);
        }
        /// <summary>
        /// Button stop wave form click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStop_Click(object sender, EventArgs e)
        {
            ATError result;

            // Stop takes no channel list and applies to the device as a whole; the button is
            // enabled only after an upload, which already required a device.
            result = device.STOP();
            UpdateErrorMessage(result);
        }
        /// <summary>
        /// On Form Load event   
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SingleDeviceExample_Load(object sender, EventArgs e)
        {
            // Both pair frequencies start as the text "250000000", which buttonSetPairsPar_Click
            // later parses as decimal.
            textBoxPairLeftFreq.Text = "250000000";
            textBoxPairRightFreq.Text = "250000000";
            // Selecting 4X here overrides the 1X the designer checked, so 4X is what the user sees
            // first.
            radioButtonPairLeftInt4X.Checked = true;
            radioButtonPairRightInt4X.Checked = true;
            // Index 0 is "50 Ohm" and maps to Ohm50; selecting an index here means one
            // impedance branch always runs in the set-parameter handlers.
            comboBoxImpedanceCH1.SelectedIndex = 0;
            comboBoxImpedanceCH2.SelectedIndex = 0;
            comboBoxImpedanceCH3.SelectedIndex = 0;
            comboBoxImpedanceCH4.SelectedIndex = 0;
            // Index 0 is "Single", which the modulation handler maps to
            // ModulationTriggerMode.Single.
            cbASKRunMode.SelectedIndex = 0;
        }
        /// <summary>
        /// List box click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstDevices_Click(object sender, EventArgs e)
        {
            // SelectedItem is null when the click lands on empty space in the list; nothing
            // changes then.
            if (lstDevices.SelectedItem != null)
            {
                // Splits the entry at its first '-': the id before it, the serial after it. Entry
                // "12-S9" gives id "12" and serial "S9".
                string entry = lstDevices.SelectedItem.ToString();
                textBoxDeviceId.Text = entry.Substring(0, entry.IndexOf('-'));
                textBoxDeviceSerial.Text = entry.Substring(entry.IndexOf('-') + 1);
                // Initialize is enabled even if the serial lookup below fails, since
                // btnInitDevice_Click resolves the device again by index.
                btnInitDevice.Enabled = true;
                device = listDevices.GetDeviceFromSerialId(textBoxDeviceSerial.Text);
                if (device != null)
                {
                    // AWG2000 turns off all channel 3/4 and right-pair controls; every other
                    // model turns them on, which also changes the Functionality array size at
                    // initialization.
                    if (device.AWGModelType == InstrumentType.AWG2000)
                    {
                        EnableDisableParameters(false);
                    }
                    else
                    {
                        EnableDisableParameters(true);
                    }
                }
                else
                    MessageBox.Show("Device not found for serial" + textBoxDeviceSerial.Text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                
            }
        }
        /// <summary>
        /// Upload wave form to channel
        /// </summary>
        /// <param name="channelId"></param>
        /// <returns></returns>
        private bool UploadArbitraryChannelData(int channelId)
        {
            // Builds two waveforms (a short ramp and samples read from CarrierDDS.txt), loads them
            // into the Arbitrary channel and sequences them; returns false on any failure so the
            // upload loop stops.
            ARBChannel objCh = null;
            ATError result;
            // Ten-point ramp from i/10: 0.0, 0.1, up to 0.9.
            double[] rampWave = new double[10];
            // Fixed 2048-sample buffer; entries the file doesn't reach stay 0.
            double[] sineStepper = new double[2048];
            for (int i = 0; i < rampWave.Length; i++)
            {
                rampWave[i] = i / 10d;
            }
            int idx = 0;
            // Reads CarrierDDS.txt from the program folder, one number per line. A line that
            // doesn't parse under the current culture gives 0 and lines past 2048 are ignored. For
            // the lines "0.5", "x", "1" the buffer starts 0.5, 0, 1, then zeros.
            StreamReader sr = new StreamReader(Application.StartupPath + "\\CarrierDDS.txt");
            while (!sr.EndOfStream && idx < sineStepper.Length)
            {
                string str = sr.ReadLine();
                double d;
                if (double.TryParse(str, out d))
                    sineStepper[idx] = d;
                else
                    sineStepper[idx] = 0;
                idx++;
            }
            sr.Close();
            // Waveform 0 is the ramp and waveform 1 the file data; both carry empty marker arrays.
            WaveformStruct[] wfStruct = new WaveformStruct[2];
            wfStruct[0].Sample = rampWave;
            wfStruct[0].Marker = new double[0];
            wfStruct[1].Sample = sineStepper;
            wfStruct[1].Marker = new double[0];
            // The cast holds because the caller dispatches here only when the channel reports
            // Functionality.ARB.
            objCh = (ARBChannel)device.GetChannel(channelId);
            
            
            // A missing channel shows a message and returns false so no load is attempted.
            if (objCh == null)
            {
                MessageBox.Show("Error getting channel + " + channelId , Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Failure to load the waveforms ends the method before a sequence refers to them.
            result = objCh.LoadWaveforms(wfStruct);
            UpdateErrorMessage(result);
            if (result.ErrorSource != ATErrorSource.None)
                return false;

            // WaveformIndex refers to positions in the wfStruct array just loaded: the ramp plays
            // once, then the file waveform plays once.
            GenerationSequenceStruct[] genSeqStruct = new GenerationSequenceStruct[2];
            genSeqStruct[0].WaveformIndex = 0;
            genSeqStruct[0].Repetitions = 1;
            genSeqStruct[1].WaveformIndex = 1;
            genSeqStruct[1].Repetitions = 1;
            // The sequence is sent with TransferMode.NonReEntrant and the flag true; a nonzero
            // ErrorSource returns false.
            result = objCh.LoadGenerationSequence(genSeqStruct, TransferMode.NonReEntrant, true);
            UpdateErrorMessage(result);
            if (result.ErrorSource != ATErrorSource.None)
                return false;
            return true;
        }
        /// <summary>
        /// Upload DDS FSK modulation to channel
        /// </summary>
        /// <returns></returns>
        private bool UploadDDSFSKChannelData(int channelId)
        {
            // Loads the file carrier into an FSK channel, then a two-step frequency law and a flat
            // amplitude profile; each result is logged, and after the channel check the method
            // returns true.
            FSKChannel objCh=null;
            ATError result;
            // Same 2048-sample carrier read as the Arbitrary uploader: unparsable lines become 0,
            // missing lines stay 0, extra lines are ignored.
            double[] sineStepper = new double[2048];
            double[] amplitudeProfile = new double[256];
            int idx = 0;
            StreamReader sr = new StreamReader(Application.StartupPath + "\\CarrierDDS.txt");
            while (!sr.EndOfStream && idx < sineStepper.Length)
            {
                string str = sr.ReadLine();
                double d;
                if (double.TryParse(str, out d))
                    sineStepper[idx] = d;
                else
                    sineStepper[idx] = 0;
                idx++;
            }
            sr.Close();
            
            WaveformStruct wfStruct = new WaveformStruct();
            wfStruct.Sample = sineStepper;
            wfStruct.Marker = new double[0];
            // The cast holds because the caller dispatches here only for Functionality.FSK.
            objCh = (FSKChannel) device.GetChannel(channelId);
            if (objCh == null)
            {
                MessageBox.Show("Error getting channel + " + channelId, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // The carrier result is logged only; the method goes on to the law whatever it
            // returned.
            result=objCh.LoadCarrier(wfStruct);
            UpdateErrorMessage(result);
            // Two steps, each repeated 125 times: 100e3 then 500e3.
            FrequencyModulationLawStruct[] fmStruct = new FrequencyModulationLawStruct[2];
            fmStruct[0].FrequencyValue = 100e3;
            fmStruct[0].Repetitions = 125;
            fmStruct[1].FrequencyValue = 500e3;
            fmStruct[1].Repetitions = 125;
            result = objCh.LoadFSKModulationLaw(fmStruct, TransferMode.NonReEntrant, true);
            UpdateErrorMessage(result);
            // Flat profile: lower and upper amplitudes 1, FrequencyInf 0, BandWidth 0, and 256
            // samples all set to 1.
            AmplitudeProfileStruct ampStruct = new AmplitudeProfileStruct();
            ampStruct.AmplitudeInf = 1;
            ampStruct.AmplitudeSup = 1;
            ampStruct.FrequencyInf = 0;
            ampStruct.BandWidth = 0;
            for (int i = 0; i < amplitudeProfile.Length; i++)
                amplitudeProfile[i] = 1;
            ampStruct.Samples = amplitudeProfile;
            result = objCh.SetAmplitudeProfile(ampStruct);
            UpdateErrorMessage(result);
            // True even when a load above failed, so the upload loop goes on; failures appear only
            // in the log.
            return true;
        }
        /// <summary>
        /// Upload DDS PSK modulation to channel
        /// </summary>
        /// <returns></returns>
        private bool UploadDDSPSKChannelData(int channelId)
        {
            // PSK counterpart of the FSK uploader: the same carrier file, a two-step phase law, a
            // fixed carrier base frequency and the same flat amplitude profile.
            PSKChannel objCh = null;
            ATError result;
            double[] sineStepper = new double[2048];
            double[] amplitudeProfile = new double[256];
            int idx = 0;
            StreamReader sr = new StreamReader(Application.StartupPath + "\\CarrierDDS.txt");
            while (!sr.EndOfStream && idx < sineStepper.Length)
            {
                string str = sr.ReadLine();
                double d;
                if (double.TryParse(str, out d))
                    sineStepper[idx] = d;
                else
                    sineStepper[idx] = 0;
                idx++;
            }
            sr.Close();
            WaveformStruct wfStruct = new WaveformStruct();
            wfStruct.Sample = sineStepper;
            wfStruct.Marker = new double[0];
            // The cast holds because the caller dispatches here only for Functionality.PSK.
            objCh = (PSKChannel)device.GetChannel(channelId);
            if (objCh == null)
            {
                MessageBox.Show("Error getting channel + " + channelId, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            result=objCh.LoadCarrier(wfStruct);
            UpdateErrorMessage(result);
            // Phase 0 repeated 125 times, then phase 90 once.
            PhaseModulationLawStruct[] pmStruct = new PhaseModulationLawStruct[2];
            pmStruct[0].PhaseValue = 0;
            pmStruct[0].Repetitions = 125;
            pmStruct[1].PhaseValue = 90;
            pmStruct[1].Repetitions = 1;
            result = objCh.LoadPSKModulationLaw(pmStruct, TransferMode.NonReEntrant, true);
            UpdateErrorMessage(result);
            // Base frequency 1e6 passed as a float literal; its result is logged like the rest.
            result=objCh.SetCarrierBaseFrequency(1e6f);
            UpdateErrorMessage(result);
            // Same flat profile as the FSK uploader: amplitudes 1, FrequencyInf 0, BandWidth 0,
            // 256 samples of 1.
            AmplitudeProfileStruct ampStruct = new AmplitudeProfileStruct();
            ampStruct.AmplitudeInf = 1;
            ampStruct.AmplitudeSup = 1;
            ampStruct.FrequencyInf = 0;
            ampStruct.BandWidth = 0;
            for (int i = 0; i < amplitudeProfile.Length; i++)
                amplitudeProfile[i] = 1;
            ampStruct.Samples = amplitudeProfile;
            result=objCh.SetAmplitudeProfile(ampStruct);
            UpdateErrorMessage(result);
            
            // As with FSK, true once the channel exists, whatever the SDK returned.
            return true;
        }
        /// <summary>
        /// Enable or disable channels and parameters not available on 2 channels model
        /// </summary>
        /// <param name="enable"></param>
        private void EnableDisableParameters(bool enable)
        {
            // Turns every channel 3/4 and right-pair control on or off together; called with false
            // only for AWG2000. Later handlers read these Enabled states to decide array sizes
            // and which channels to touch.
            panelCH3.Enabled = enable;
            panelCH4.Enabled = enable;
            checkBoxChan3.Enabled = enable;
            checkBoxChan4.Enabled = enable;
            textBoxPairRightFreq.Enabled = enable;
            panelRightInterpolation.Enabled = enable;
            groupBoxComParCH3.Enabled = enable;
            groupBoxComParCH4.Enabled = enable;
            buttonSetComParCH3.Enabled = enable;
            buttonSetComParCH4.Enabled = enable;
            checkBoxAdvParCH3.Enabled = enable;
            checkBoxAdvParCH4.Enabled = enable;
        }
        /// <summary>
        /// Update run mode depending of channel functionality
        /// </summary>
        private void UpdateComboBoxRunMode()
        {
            // Clearing first keeps repeated initializations from piling items into the lists.
            cbSequenceRunModeCH1.Items.Clear();
            cbSequenceRunModeCH2.Items.Clear();
            cbSequenceRunModeCH3.Items.Clear();
            cbSequenceRunModeCH4.Items.Clear();
            // Arbitrary offers Single, Continuous, Stepped, Burst and enables the prescaler; FSK
            // or PSK offers Single, Continuous, Burst and disables it. Index 2 therefore means
            // Stepped on an Arbitrary channel and Burst on a DDS one, which the set-parameter
            // handlers follow.
            if (radioButtonCH1Arb.Checked)
            {
                cbSequenceRunModeCH1.Items.Add("Single");
                cbSequenceRunModeCH1.Items.Add("Continuous");
                cbSequenceRunModeCH1.Items.Add("Stepped");
                cbSequenceRunModeCH1.Items.Add("Burst");
                textBoxPrescalerCH1.Enabled = true;
            }
            else
            {
                cbSequenceRunModeCH1.Items.Add("Single");
                cbSequenceRunModeCH1.Items.Add("Continuous");
                cbSequenceRunModeCH1.Items.Add("Burst");
                textBoxPrescalerCH1.Enabled = false;
            }
            // Same rule for channel 2.
            if (radioButtonCH2Arb.Checked)
            {
                cbSequenceRunModeCH2.Items.Add("Single");
                cbSequenceRunModeCH2.Items.Add("Continuous");
                cbSequenceRunModeCH2.Items.Add("Stepped");
                cbSequenceRunModeCH2.Items.Add("Burst");
                textBoxPrescalerCH2.Enabled = true;
            }
            else
            {
                cbSequenceRunModeCH2.Items.Add("Single");
                cbSequenceRunModeCH2.Items.Add("Continuous");
                cbSequenceRunModeCH2.Items.Add("Burst");
                textBoxPrescalerCH2.Enabled = false;
            }
            // Same rule for channel 3, applied even when its controls are disabled on the
            // two-channel model.
            if (radioButtonCH3Arb.Checked)
            {
                cbSequenceRunModeCH3.Items.Add("Single");
                cbSequenceRunModeCH3.Items.Add("Continuous");
                cbSequenceRunModeCH3.Items.Add("Stepped");
                cbSequenceRunModeCH3.Items.Add("Burst");
                textBoxPrescalerCH3.Enabled = true;
            }
            else
            {
                cbSequenceRunModeCH3.Items.Add("Single");
                cbSequenceRunModeCH3.Items.Add("Continuous");
                cbSequenceRunModeCH3.Items.Add("Burst");
                textBoxPrescalerCH3.Enabled = false;
            }
            // Same rule for channel 4.
            if (radioButtonCH4Arb.Checked)
            {
                cbSequenceRunModeCH4.Items.Add("Single");
                cbSequenceRunModeCH4.Items.Add("Continuous");
                cbSequenceRunModeCH4.Items.Add("Stepped");
                cbSequenceRunModeCH4.Items.Add("Burst");
                textBoxPrescalerCH4.Enabled = true;
            }
            else
            {
                cbSequenceRunModeCH4.Items.Add("Single");
                cbSequenceRunModeCH4.Items.Add("Continuous");
                cbSequenceRunModeCH4.Items.Add("Burst");
                textBoxPrescalerCH4.Enabled = false;
            }
            // Every list starts at index 0, "Single", so each set-parameter handler always has a
            // run mode to map.
            cbSequenceRunModeCH1.SelectedIndex = 0;
            cbSequenceRunModeCH2.SelectedIndex = 0;
            cbSequenceRunModeCH3.SelectedIndex = 0;
            cbSequenceRunModeCH4.SelectedIndex = 0;

        }
        /// <summary>
        /// Button set channel 1 parameters click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSetComParCH1_Click(object sender, EventArgs e)
        {
            // Result starts null and holds the most recent SDK result for logging.
            ATError result=null;
            Channel objCh;
            ARBChannel objArb;
            DDSChannel objDDS;
            if (device == null)
            {
                MessageBox.Show("Init device first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Zero-based index 0; the prescaler property is set before impedance and run mode,
            // from a value that is at least 1.
            objCh = device.GetChannel(0);
            objCh.SampligRatePrescaler = (ulong)textBoxPrescalerCH1.Value;
            // Maps the impedance index to an OutputImpedance value: 0 gives Ohm50, 1
            // LowImpedance, 2 HighImpedance.
            if (comboBoxImpedanceCH1.SelectedIndex == 0)
                result=objCh.SetOutputImpedance(OutputImpedance.Ohm50);
            else if (comboBoxImpedanceCH1.SelectedIndex == 1)
                result=objCh.SetOutputImpedance(OutputImpedance.LowImpedance);
            else if (comboBoxImpedanceCH1.SelectedIndex == 2)
                result=objCh.SetOutputImpedance(OutputImpedance.HighImpedance);
            UpdateErrorMessage(result);
            // The channel's functionality, fixed at Initialize, picks which cast and which index
            // table apply.
            if (objCh.ChannelFunctionality == Functionality.ARB)
            {
                objArb = (ARBChannel) objCh;
                // Arbitrary table: index 0 Single, 1 Continuous, 2 Stepped, 3 Burst, matching the
                // four items UpdateComboBoxRunMode added.
                if (cbSequenceRunModeCH1.SelectedIndex == 0)
                    result = objArb.SetTriggerMode(TriggerMode.Single);
                else if (cbSequenceRunModeCH1.SelectedIndex == 1)
                    result = objArb.SetTriggerMode(TriggerMode.Continuous);
                else if (cbSequenceRunModeCH1.SelectedIndex == 2)
                    result = objArb.SetTriggerMode(TriggerMode.Stepped);
                else if (cbSequenceRunModeCH1.SelectedIndex == 3)
                    result = objArb.SetTriggerMode(TriggerMode.Burst);
                UpdateErrorMessage(result);
            }
            else
            {
                // DDS path: fetches channel 0 again as DDSChannel and sets the prescaler on it.
                objDDS = (DDSChannel) device.GetChannel(0);
                objDDS.SampligRatePrescaler = (ulong)textBoxPrescalerCH1.Value;
                // DDS table: index 0 Single, 1 Continuous, 2 Burst, matching the three items added
                // for FSK and PSK.
                if (cbSequenceRunModeCH1.SelectedIndex == 0)
                    result = objDDS.SetTriggerMode(TriggerMode.Single);
                else if (cbSequenceRunModeCH1.SelectedIndex == 1)
                    result = objDDS.SetTriggerMode(TriggerMode.Continuous);
                else if (cbSequenceRunModeCH1.SelectedIndex == 2)
                    result = objDDS.SetTriggerMode(TriggerMode.Burst);
                UpdateErrorMessage(result);
            }
        }
        /// <summary>
        /// Button set device parameters click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSetPairsPar_Click(object sender, EventArgs e)
        {
            ATError result = null;
            // Right stays 0 on the two-channel model, since its text is parsed only for
            // AWG4000.
            decimal left=0;
            decimal right=0;
            if (device == null)
            {
                MessageBox.Show("Init device first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Invalid left text stops the handler before any interpolation or frequency is sent.
            if (!decimal.TryParse(textBoxPairLeftFreq.Text, out left))
            {
                MessageBox.Show("Left frequency parameter not valid", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Exactly one interpolation radio is checked in the panel, since Load selects 4X, so
            // one call runs.
            if (radioButtonPairLeftInt1X.Checked)
                result = device.PairLeft.SetFrequencyInterpolation(FrequencyInterpolation.Frequency1X);
            else if (radioButtonPairLeftInt2X.Checked)
                result = device.PairLeft.SetFrequencyInterpolation(FrequencyInterpolation.Frequency2X);
            else if (radioButtonPairLeftInt4X.Checked)
                result = device.PairLeft.SetFrequencyInterpolation(FrequencyInterpolation.Frequency4X);
            UpdateErrorMessage(result);
            // The right pair is configured only on AWG4000; invalid right text returns after
            // the left interpolation has already been sent.
            if (device.AWGModelType == InstrumentType.AWG4000)
            {
                if (!decimal.TryParse(textBoxPairRightFreq.Text, out right))
                {
                    MessageBox.Show("Right frequency parameter not valid", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (radioButtonPairRightInt1X.Checked)
                    result = device.PairRight.SetFrequencyInterpolation(FrequencyInterpolation.Frequency1X);
                else if (radioButtonPairRightInt2X.Checked)
                    result = device.PairRight.SetFrequencyInterpolation(FrequencyInterpolation.Frequency2X);
                else if (radioButtonPairRightInt4X.Checked)
                    result = device.PairRight.SetFrequencyInterpolation(FrequencyInterpolation.Frequency4X);
                UpdateErrorMessage(result);
            }

            // Sampling is set once for both pairs from the internal clock; left and right go by
            // ref and the handler doesn't read them afterwards. With the defaults both are
            // 250000000.
            result = device.SetSamplingFrequency(ref left, ref right, ClockSource.Internal, 0);
            UpdateErrorMessage(result);
        }
        /// <summary>
        /// Button set channel 2 parameters click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSetComParCH2_Click(object sender, EventArgs e)
        {
            // Same steps as the channel 1 handler, on zero-based channel 1 with the CH2 controls.
            ATError result = null;
            Channel objCh;
            ARBChannel objArb;
            DDSChannel objDDS;
            if (device == null)
            {
                MessageBox.Show("Init device first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            objCh = device.GetChannel(1);
            objCh.SampligRatePrescaler = (ulong)textBoxPrescalerCH2.Value;
            if (comboBoxImpedanceCH2.SelectedIndex == 0)
                result = objCh.SetOutputImpedance(OutputImpedance.Ohm50);
            else if (comboBoxImpedanceCH2.SelectedIndex == 1)
                result = objCh.SetOutputImpedance(OutputImpedance.LowImpedance);
            else if (comboBoxImpedanceCH2.SelectedIndex == 2)
                result = objCh.SetOutputImpedance(OutputImpedance.HighImpedance);
            UpdateErrorMessage(result);
            if (objCh.ChannelFunctionality == Functionality.ARB)
            {
                objArb = (ARBChannel)objCh;
                // The Arbitrary path sets the prescaler a second time, on the cast reference,
                // before choosing the run mode.
                objArb.SampligRatePrescaler = (ulong)textBoxPrescalerCH2.Value;
                // Same index tables as channel 1: four Arbitrary modes, three DDS modes.
                if (cbSequenceRunModeCH2.SelectedIndex == 0)
                    result = objArb.SetTriggerMode(TriggerMode.Single);
                else if (cbSequenceRunModeCH2.SelectedIndex == 1)
                    result = objArb.SetTriggerMode(TriggerMode.Continuous);
                else if (cbSequenceRunModeCH2.SelectedIndex == 2)
                    result = objArb.SetTriggerMode(TriggerMode.Stepped);
                else if (cbSequenceRunModeCH2.SelectedIndex == 3)
                    result = objArb.SetTriggerMode(TriggerMode.Burst);
                UpdateErrorMessage(result);
            }
            else
            {
                objDDS = (DDSChannel)objCh;
                objDDS.SampligRatePrescaler = (ulong)textBoxPrescalerCH2.Value;
                if (cbSequenceRunModeCH2.SelectedIndex == 0)
                    result = objDDS.SetTriggerMode(TriggerMode.Single);
                else if (cbSequenceRunModeCH2.SelectedIndex == 1)
                    result = objDDS.SetTriggerMode(TriggerMode.Continuous);
                else if (cbSequenceRunModeCH2.SelectedIndex == 2)
                    result = objDDS.SetTriggerMode(TriggerMode.Burst);
                UpdateErrorMessage(result);
            }
        }
        /// <summary>
        /// Button set channel 3 parameters click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSetComParCH3_Click(object sender, EventArgs e)
        {
            // Same steps for zero-based channel 2, reachable only while its button is enabled (not
            // on AWG2000).
            ATError result = null;
            Channel objCh;
            ARBChannel objArb;
            DDSChannel objDDS;
            if (device == null)
            {
                MessageBox.Show("Init device first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            objCh = device.GetChannel(2);
            objCh.SampligRatePrescaler = (ulong)textBoxPrescalerCH3.Value;
            if (comboBoxImpedanceCH3.SelectedIndex == 0)
                result = objCh.SetOutputImpedance(OutputImpedance.Ohm50);
            else if (comboBoxImpedanceCH3.SelectedIndex == 1)
                result = objCh.SetOutputImpedance(OutputImpedance.LowImpedance);
            else if (comboBoxImpedanceCH3.SelectedIndex == 2)
                result = objCh.SetOutputImpedance(OutputImpedance.HighImpedance);
            UpdateErrorMessage(result);
            if (objCh.ChannelFunctionality == Functionality.ARB)
            {
                objArb = (ARBChannel)objCh;
                objArb.SampligRatePrescaler = (ulong)textBoxPrescalerCH3.Value;
                // Same index tables, read from the CH3 run-mode list.
                if (cbSequenceRunModeCH3.SelectedIndex == 0)
                    result = objArb.SetTriggerMode(TriggerMode.Single);
                else if (cbSequenceRunModeCH3.SelectedIndex == 1)
                    result = objArb.SetTriggerMode(TriggerMode.Continuous);
                else if (cbSequenceRunModeCH3.SelectedIndex == 2)
                    result = objArb.SetTriggerMode(TriggerMode.Stepped);
                else if (cbSequenceRunModeCH3.SelectedIndex == 3)
                    result = objArb.SetTriggerMode(TriggerMode.Burst);
                UpdateErrorMessage(result);
            }
            else
            {
                objDDS = (DDSChannel)objCh;
                objDDS.SampligRatePrescaler = (ulong)textBoxPrescalerCH3.Value;
                if (cbSequenceRunModeCH3.SelectedIndex == 0)
                    result = objDDS.SetTriggerMode(TriggerMode.Single);
                else if (cbSequenceRunModeCH3.SelectedIndex == 1)
                    result = objDDS.SetTriggerMode(TriggerMode.Continuous);
                else if (cbSequenceRunModeCH3.SelectedIndex == 2)
                    result = objDDS.SetTriggerMode(TriggerMode.Burst);
                UpdateErrorMessage(result);
            }
        }
        /// <summary>
        /// Button set channel 4 parameters click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSetComParCH4_Click(object sender, EventArgs e)
        {
            // Same steps for zero-based channel 3, again only while its button is enabled.
            ATError result = null;
            Channel objCh;
            ARBChannel objArb;
            DDSChannel objDDS;
            if (device == null)
            {
                MessageBox.Show("Init device first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            objCh = device.GetChannel(3);
            objCh.SampligRatePrescaler = (ulong)textBoxPrescalerCH4.Value;
            if (comboBoxImpedanceCH4.SelectedIndex == 0)
                result = objCh.SetOutputImpedance(OutputImpedance.Ohm50);
            else if (comboBoxImpedanceCH4.SelectedIndex == 1)
                result = objCh.SetOutputImpedance(OutputImpedance.LowImpedance);
            else if (comboBoxImpedanceCH4.SelectedIndex == 2)
                result = objCh.SetOutputImpedance(OutputImpedance.HighImpedance);
            UpdateErrorMessage(result);
            if (objCh.ChannelFunctionality == Functionality.ARB)
            {
                objArb = (ARBChannel)objCh;
                objArb.SampligRatePrescaler = (ulong)textBoxPrescalerCH4.Value;
                // Same index tables, read from the CH4 run-mode list.
                if (cbSequenceRunModeCH4.SelectedIndex == 0)
                    result = objArb.SetTriggerMode(TriggerMode.Single);
                else if (cbSequenceRunModeCH4.SelectedIndex == 1)
                    result = objArb.SetTriggerMode(TriggerMode.Continuous);
                else if (cbSequenceRunModeCH4.SelectedIndex == 2)
                    result = objArb.SetTriggerMode(TriggerMode.Stepped);
                else if (cbSequenceRunModeCH4.SelectedIndex == 3)
                    result = objArb.SetTriggerMode(TriggerMode.Burst);
                UpdateErrorMessage(result);
            }
            else
            {
                objDDS = (DDSChannel)objCh;
                objDDS.SampligRatePrescaler = (ulong)textBoxPrescalerCH4.Value;
                if (cbSequenceRunModeCH4.SelectedIndex == 0)
                    result = objDDS.SetTriggerMode(TriggerMode.Single);
                else if (cbSequenceRunModeCH4.SelectedIndex == 1)
                    result = objDDS.SetTriggerMode(TriggerMode.Continuous);
                else if (cbSequenceRunModeCH4.SelectedIndex == 2)
                    result = objDDS.SetTriggerMode(TriggerMode.Burst);
                UpdateErrorMessage(result);
            }
        }
        /// <summary>
        /// Button force trigger run click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnForceTrigger_Click(object sender, EventArgs e)
        {
            // Builds the same one-based channel list as btnStart_Click, with channels 3 and 4 only
            // on AWG4000.
            List<byte> channels = new List<byte>();
            ATError atResult;
            if (device == null)
            {
                MessageBox.Show("Init device first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (checkBoxChan1.Checked)
                channels.Add(1);
            if (checkBoxChan2.Checked)
                channels.Add(2);
            if (device.AWGModelType == InstrumentType.AWG4000)
            {
                if (checkBoxChan3.Checked)
                    channels.Add(3);
                if (checkBoxChan4.Checked)
                    channels.Add(4);
            }
            // Forces a trigger on the listed channels; an empty list is passed as is.
            atResult = device.ForceTrigger(channels.ToArray());
            UpdateErrorMessage(atResult);
           
        }
        /// <summary>
        /// Button force stop send click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnForceStop_Click(object sender, EventArgs e)
        {
            // Same one-based channel list as Run and Force Trigger.
            List<byte> channels = new List<byte>();
            ATError atResult;
            if (device == null)
            {
                MessageBox.Show("Init device first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (checkBoxChan1.Checked)
                channels.Add(1);
            if (checkBoxChan2.Checked)
                channels.Add(2);
            if (device.AWGModelType == InstrumentType.AWG4000)
            {
                if (checkBoxChan3.Checked)
                    channels.Add(3);
                if (checkBoxChan4.Checked)
                    channels.Add(4);
            }
            // Forces a stop on the listed channels only, unlike STOP, which takes no list.
            atResult = device.ForceStop(channels.ToArray());
            UpdateErrorMessage(atResult);
           
        }
        /// <summary>
        /// Applies the single shared set of Trigger IN and Trigger OUT controls to each checked and
        /// enabled channel, then sets the BNC trigger output once for the device.
        /// </summary>
        private void buttonSetAdvPar_Click(object sender, EventArgs e)
        {
            ATError result;
            TriggerSource source;
            SensitivityEdge edge;
            TriggerAction action;
            List<TriggerSource> outputs = new List<TriggerSource>();
            Channel objCh=null;
            if (device == null)
            {
                MessageBox.Show("Init device first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The switch maps loop index 0..3 to the matching AdvPar checkbox and zero-based
            // channel; unchecked or disabled channels leave objCh null and are skipped.
            for(int i=0;i<4;i++)
            {
                objCh = null;
                switch (i)
                {
                 case 0:
                    if((checkBoxAdvParCH1.Enabled) && (checkBoxAdvParCH1.Checked))
                        objCh = device.GetChannel(0);
                    break;
                case 1:
                    if ((checkBoxAdvParCH2.Enabled) && (checkBoxAdvParCH2.Checked))
                        objCh = device.GetChannel(1);
                    break;
                case 2:
                    if ((checkBoxAdvParCH3.Enabled) && (checkBoxAdvParCH3.Checked))
                        objCh = device.GetChannel(2);
                    break;
                case 3:
                    if ((checkBoxAdvParCH4.Enabled) && (checkBoxAdvParCH4.Checked))
                        objCh = device.GetChannel(3);
                    break;
                default:
                    objCh = null;
                    break;
                }
                if (objCh != null)
                {
                    // Disabled switches the channel to its internal trigger; otherwise an external
                    // trigger is built from the source, action and edge radios.
                    if (rbTriggerINCH1Disabled.Checked)
                    {
                        result = objCh.SetInternalTrigger();
                        UpdateErrorMessage(result);
                    }
                    else
                    {
                        // None of the source, action or edge radios is checked at start, so
                        // untouched groups fall to the else branches: rear connector, Stop and
                        // falling edge.
                        if (rbTriggerInCH1FP.Checked)
                            source = TriggerSource.FPTriggerIN;
                        else
                            source = TriggerSource.DCTriggerIN;
                        if (rbTriggerInCH1ActionStart.Checked)
                            action = TriggerAction.TriggerStart;
                        else
                            action = TriggerAction.TriggerStop;
                        if (rbTriggerInCH1RisingEdge.Checked)
                            edge = SensitivityEdge.RisingEdge;
                        else
                            edge = SensitivityEdge.FallingEdge;
                        result = objCh.SetExternalTrigger(source, edge, action);
                        UpdateErrorMessage(result);
                    }
                    // Each checked event box adds one TriggerSource to the list sent to
                    // SetTriggerOut.
                    if (cbTriggerOutCH1Start.Checked)
                        outputs.Add(TriggerSource.Start);
                    if (cbTriggerOutCH1Stop.Checked)
                        outputs.Add(TriggerSource.Stop);
                    if (cbTriggerOutCH1Marker.Checked)
                        outputs.Add(TriggerSource.Event_Marker);
                    // Positive polarity maps to the rising edge; anything else, including neither
                    // radio checked, maps to falling.
                    if (rbTriggerOutCH1RisingEdge.Checked)
                        edge = SensitivityEdge.RisingEdge;
                    else
                        edge = SensitivityEdge.FallingEdge;
                    result = objCh.SetTriggerOut(outputs.ToArray(), edge);
                    UpdateErrorMessage(result);
                }
            }   
            
                // Runs once after the loop, whatever channels were checked, with OperationAND
                // for all three arguments.
                result = device.SetupBNCTriggerOut(ChannelOutLogicOperation.OperationAND, ChannelOutLogicOperation.OperationAND, ChannelOutLogicOperation.OperationAND);
                UpdateErrorMessage(result);
        
        }
        /// <summary>
        /// Parses the factor text and assigns it to the AmplitudeCorrectionFactor property of each
        /// checked and enabled channel; no SDK result is logged for it.
        /// </summary>
        private void buttonSetAmpCorrection_Click(object sender, EventArgs e)
        {
            Channel objCh=null;
            if (device == null)
            {
                MessageBox.Show("Init device first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Same channel selection as the trigger handler: loop index 0..3 maps to AdvPar
            // checkbox and zero-based channel.
            for (int i = 0; i < 4; i++)
            {
                objCh = null;
                switch (i)
                {
                    case 0:
                        if ((checkBoxAdvParCH1.Enabled) && (checkBoxAdvParCH1.Checked))
                            objCh = device.GetChannel(0);
                        break;
                    case 1:
                        if ((checkBoxAdvParCH2.Enabled) && (checkBoxAdvParCH2.Checked))
                            objCh = device.GetChannel(1);
                        break;
                    case 2:
                        if ((checkBoxAdvParCH3.Enabled) && (checkBoxAdvParCH3.Checked))
                            objCh = device.GetChannel(2);
                        break;
                    case 3:
                        if ((checkBoxAdvParCH4.Enabled) && (checkBoxAdvParCH4.Checked))
                            objCh = device.GetChannel(3);
                        break;
                    default:
                        objCh = null;
                        break;
                }
                if (objCh != null)
                {
                    double factor;
                    // Parsed with the current culture for each channel, so bad text shows the
                    // warning once per selected channel and leaves that channel's factor
                    // unchanged.
                    if (double.TryParse(textBoxAmpCorrection.Text, out factor))
                        objCh.AmplitudeCorrectionFactor = factor;
                    else
                        MessageBox.Show("Amplitude correction factor parameter not valid", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
    
        }

        /// <summary>
        /// For each checked and enabled Arbitrary channel, loads and enables a fixed amplitude law
        /// or disables it; other channels get a warning.
        /// </summary>
        private void buttonASKModeClick(object sender, EventArgs e)
        {
            ATError result;
            Channel objCh=null;
            ARBChannel objArb = null;
            
            if (device == null)
            {
                MessageBox.Show("Init device first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Same selection loop as the other advanced-tab handlers.
            for (int i = 0; i < 4; i++)
            {
                objCh = null;
                switch (i)
                {
                    case 0:
                        if ((checkBoxAdvParCH1.Enabled) && (checkBoxAdvParCH1.Checked))
                            objCh = device.GetChannel(0);
                        break;
                    case 1:
                        if ((checkBoxAdvParCH2.Enabled) && (checkBoxAdvParCH2.Checked))
                            objCh = device.GetChannel(1);
                        break;
                    case 2:
                        if ((checkBoxAdvParCH3.Enabled) && (checkBoxAdvParCH3.Checked))
                            objCh = device.GetChannel(2);
                        break;
                    case 3:
                        if ((checkBoxAdvParCH4.Enabled) && (checkBoxAdvParCH4.Checked))
                            objCh = device.GetChannel(3);
                        break;
                    default:
                        objCh = null;
                        break;
                }
                if (objCh != null)
                {
                    // Amplitude modulation is offered only on Arbitrary channels; for others the
                    // warning uses the one-based number i+1, so zero-based channel 2 is reported
                    // as "Channel 3".
                    if (objCh.ChannelFunctionality == Functionality.ARB)
                    {
                        objArb = (ARBChannel)objCh;
                        if (rbASKEnabled.Checked)
                        {
                            // Three steps of 125 repetitions each, at amplitudes 0.25, 0.5 and
                            // 0.75.
                            AmplitudeModulationLawStruct[] alStruct = new AmplitudeModulationLawStruct[3];
                            alStruct[0].AmplitudeValue = 0.25;
                            alStruct[0].Repetitions = 125;
                            alStruct[1].AmplitudeValue = 0.5;
                            alStruct[1].Repetitions = 125;
                            alStruct[2].AmplitudeValue = 0.75;
                            alStruct[2].Repetitions = 125;
                            // The law is loaded with TransferMode.NonReEntrant and the flag false, then
                            // enabled on the channel.
                            result=objArb.LoadAmplitudeModulationLaw(alStruct, TransferMode.NonReEntrant, false);
                             UpdateErrorMessage(result);
                            
                            result = objArb.EnableDisableModulationLaw(true);
                            UpdateErrorMessage(result);
                            // Run-mode index 0 ("Single") selects Single; "Continuous"
                            // selects Continuous.
                            if (cbASKRunMode.SelectedIndex == 0)
                                result = objArb.SetModulationTriggerMode(ModulationTriggerMode.Single);
                            else
                                result = objArb.SetModulationTriggerMode(ModulationTriggerMode.Continuous);
                            UpdateErrorMessage(result);
                        }
                        else
                        {
                            // With Disabled checked, only the enable flag is cleared; any law
                            // loaded earlier is not sent again.
                            result = objArb.EnableDisableModulationLaw(false);
                            UpdateErrorMessage(result);
                        }
                    }
                    else
                        MessageBox.Show("Channel " + (i+1).ToString() + " don't allow arbitrary amplitude modulation", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
    }
}
