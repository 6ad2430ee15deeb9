/*
 * Holds the digital pattern, trigger and sequencer settings picked in the form's controls, and
 * turns the display text of those controls into the instrument library's enum values. Each
 * StringTo method compares the text exactly, case included, against fixed labels. It then either
 * stores the matching enum in a field or returns it. The properties expose those fields, and the
 * array properties hand out the live arrays, so a caller's edits and this class share the same
 * storage. Two bit helpers set or clear one bit of a 64-bit word, and suppressKey limits
 * keystrokes to hexadecimal digits and a few editing keys.
 */
using System;
using System.Collections.Generic;
using MelleVex.Instruments ;
using MelleVex.Instruments.AWG4000 ;
using MelleVex.Instruments.AWG4000.Control ;
using System.Windows.Forms ;

namespace ARBSTUDIO_DIG_PATTERN.Classes {
    public class DebugClass {
        /// <summary>
        /// One trigger condition per input, 19 slots, written by index through
        /// StringToEnumTrigCond. Slots never written keep the enum's zero value.
        /// </summary>
        TriggerConditionType[] triggerConditionArray = new TriggerConditionType[19];
        /// <summary>
        /// The starting value matches the "Edge OR Level" label. Its property is read-only, so only
        /// StringToEnumTrigCondType changes it.
        /// </summary>
        Setup_TriggerCondType triggerCond = Setup_TriggerCondType.EdgeORLevel ;
        /// <summary>
        /// Starts as the "Trigger When Changed" entry. Only StringToEnumLevelCond changes it,
        /// because the property has no setter.
        /// </summary>
        Setup_LevelCondType levelCond = Setup_LevelCondType.TriggerWhenChanged ;
        /// <summary>
        /// Starts as the "None" action. It changes only through StringToEnumAction.
        /// </summary>
        ActionType action = ActionType.None ;
        bool condA_B = false;
        byte levelNum = 0 ;
        /// <summary>
        /// Starts as NOP. It changes only through StringToClkStrobe.
        /// </summary>
        ClockStrobeOpType clockStrobe = ClockStrobeOpType.NOP ;
        /// <summary>
        /// Starts as an empty list, so callers can add to it at once.
        /// </summary>
        List<SEQInstructionCodeType> seqInstrList = new List<SEQInstructionCodeType> () ;
        /// <summary>
        /// Stays null until a caller assigns it through SeqInstrArray, so readers must allow for
        /// null.
        /// </summary>
        SEQInstructionCodeType[] seqInstrArray ;
        /// <summary>
        /// One entry per control line, indexes 0 to 3. The constructor sets each to its low-level
        /// trigger value, and StringToCntrRegType toggles them.
        /// </summary>
        Pattern_ControlRegisterType[] controlRegisterArray = new Pattern_ControlRegisterType[4] ;
        /// <summary>
        /// Nine event selection entries, in the fixed order set by the constructor.
        /// </summary>
        Pattern_SelectionRegisterType[] selectionRegister = new Pattern_SelectionRegisterType[9];
        /// <summary>
        /// Public as a field and also through FreqDivision, so writes through either reach the same
        /// value. It starts at 1.
        /// </summary>
        public uint freqDivision  = 1 ;
        byte numbAWGs = 0 ;
        byte masterIndex = 0 ;
        /// <summary>
        /// Held as a decimal with the starting value 125000000. It is changed only through the
        /// FreqCouple setter.
        /// </summary>
        decimal freqCouple = new decimal (125000000) ;

        /// <summary>
        /// Default digital port voltage of 3.3, changeable through DigitalPortVoltage.
        /// </summary>
        float digitalPortVoltage = 3.3f ;

        /// <summary>
        /// Returns a copy of Data with bit i set; Data itself is not changed. For example, Data
        /// 0b0101 with i = 1 builds mask 0b0010 and returns 0b0111. C# uses only the low six bits
        /// of a ulong shift count, so i = 64 acts like i = 0.
        /// </summary>
        public ulong SetHighBit(ulong Data, int i) {
        ulong mask;
        mask = (ulong) 1 << (i);
        return Data | mask;
    } 

    /// <summary>
    /// Returns a copy of Data with bit i cleared by ANDing with the inverted mask. For example,
    /// Data 0b0111 with i = 0 inverts mask 0b0001 and returns 0b0110. The same six-bit wrap of the
    /// shift count applies as in SetHighBit.
    /// </summary>
    public ulong SetLowBit(ulong Data, int i){
        ulong mask;
        mask = (ulong) 1 << (i);
        return Data & ~mask;
    }

        /// <summary>
        /// Fills the selection and control register arrays with their starting values. The other
        /// fields rely on their declared initializers.
        /// </summary>
        public DebugClass () {
            // Four Event entries, then four EventB entries, then Ignore in the last slot.
            selectionRegister[0] = Pattern_SelectionRegisterType.Event_1 ;
            selectionRegister[1] = Pattern_SelectionRegisterType.Event_2 ;
            selectionRegister[2] = Pattern_SelectionRegisterType.Event_3 ;
            selectionRegister[3] = Pattern_SelectionRegisterType.Event_4 ;
            selectionRegister[4] = Pattern_SelectionRegisterType.EventB_1 ;
            selectionRegister[5] = Pattern_SelectionRegisterType.EventB_2 ;
            selectionRegister[6] = Pattern_SelectionRegisterType.EventB_3 ;
            selectionRegister[7] = Pattern_SelectionRegisterType.EventB_4 ;
            selectionRegister[8] = Pattern_SelectionRegisterType.Ignore ;

            // Every control line starts at its low-level trigger. StringToCntrRegType later
            // switches single entries to high level.
            controlRegisterArray[0] = Pattern_ControlRegisterType.Ctrl_1_Low_Level_Trigger ;
            controlRegisterArray[1] = Pattern_ControlRegisterType.Ctrl_2_Low_Level_Trigger ;
            controlRegisterArray[2] = Pattern_ControlRegisterType.Ctrl_3_Low_Level_Trigger ;
            controlRegisterArray[3] = Pattern_ControlRegisterType.Ctrl_4_Low_Level_Trigger ;
        }


        public byte MasterIndex {
            get { return masterIndex ; }
            set { masterIndex = value ;}
        }

        public byte NumbAWGs {
            get { return numbAWGs ; }
            set { numbAWGs = value ;}
        }

        public uint FreqDivision {
            get { return freqDivision ; }
            set { freqDivision = value ;}
        }

        /// <summary>
        /// The getter returns the array itself, not a copy. Changes made by a caller appear here,
        /// and the setter swaps in the caller's array.
        /// </summary>
        public Pattern_SelectionRegisterType[] SelectionRegister {
            get { return selectionRegister ; }
            set { selectionRegister = value ; }
        }

        /// <summary>
        /// Returns the live array that StringToCntrRegType writes. Replacing it through the setter
        /// means later writes go to the new array, which must hold at least four entries.
        /// </summary>
        public Pattern_ControlRegisterType[] ControlRegisterArray {
            get { return controlRegisterArray ; }
            set { controlRegisterArray = value ; }
        }

        /// <summary>
        /// Returns whatever array was last assigned, which is null until the first assignment.
        /// </summary>
        public SEQInstructionCodeType[] SeqInstrArray {
            get { return seqInstrArray ; }
            set { seqInstrArray = value ; }
        }

        /// <summary>
        /// The setter replaces the list reference, so the old list is no longer updated by this
        /// class.
        /// </summary>
        public List<SEQInstructionCodeType> SeqInstrList {
            get { return seqInstrList ; }
            set { seqInstrList = value ; }
        }

        /// <summary>
        /// No setter, but the returned array is the live one, so a caller can still change its
        /// elements.
        /// </summary>
        public TriggerConditionType[] TriggerConditionArray {
            get { return triggerConditionArray ;}
        }

        public Setup_TriggerCondType TriggerCond {
            get { return triggerCond ;}
        }

        public Setup_LevelCondType LevelCond {
            get { return levelCond ; }
        }

        public ActionType Action {
            get { return action ;}
        }

        public bool CondA_B {
            get { return condA_B ; }
            set { condA_B = value ; } 
        }

        public byte LevelNum {
            get { return levelNum ; }
            set { levelNum = value ; }
        }

        public ClockStrobeOpType ClockStrobe {
            get { return clockStrobe ;}
        }

        public decimal FreqCouple {
            get { return freqCouple ; }
            set { freqCouple = value ; }
        }

        public float DigitalPortVoltage {
            get { return digitalPortVoltage ; }
            set { digitalPortVoltage = value ; }
        }

        /// <summary>
        /// Writes one slot of triggerConditionArray for a combo box label. Index must lie in 0 to
        /// 18, or the array access throws IndexOutOfRangeException. A label that matches no case
        /// leaves the slot as it was. For example, ("Rising Edge", 3) sets slot 3 to RisingEdge.
        /// </summary>
        public void StringToEnumTrigCond(string ComboBoxString, int index) {
            switch (ComboBoxString) {
                // Labels must match exactly, including spaces and case. "rising edge" falls
                // through and changes nothing.
                case "DC":
                    triggerConditionArray[index] = TriggerConditionType.DC ;
                    break ;
                case "High Level":
                    triggerConditionArray[index] = TriggerConditionType.HighLevel ;
                    break ;
                case "Low Level":
                    triggerConditionArray[index] = TriggerConditionType.LowLevel ;
                    break;
                case "Rising Edge":
                    triggerConditionArray[index] = TriggerConditionType.RisingEdge ;
                    break ;
                case "Falling Edge":
                    triggerConditionArray[index] = TriggerConditionType.FallingEdge ;
                    break ;
                case "All Edge":
                    triggerConditionArray[index] = TriggerConditionType.AllEdge ;
                    break ;
            }

        }

        /// <summary>
        /// Sets triggerCond from the label of the trigger condition type. Unknown text keeps the
        /// previous value instead of resetting it.
        /// </summary>
        public void StringToEnumTrigCondType(string ComboBoxString) {
            switch (ComboBoxString) {
                case "Edge OR Level":
                    triggerCond = Setup_TriggerCondType.EdgeORLevel ;
                    break ;
                case "Edge AND Level":
                    triggerCond = Setup_TriggerCondType.EdgeANDLevel ;
                    break ;
                case "Edge Before Level":
                    triggerCond = Setup_TriggerCondType.EdgeBeforeLevel ;
                    break;
                case "Edge After Level":
                    triggerCond = Setup_TriggerCondType.EdgeAfterLevel ;
                    break ;
                case "Always":
                    triggerCond = Setup_TriggerCondType.Always ;
                    break ;
                case "Never":
                    triggerCond = Setup_TriggerCondType.Never ;
                    break ;
            }
        }

        /// <summary>
        /// Sets levelCond for the three level-condition labels. Any other text, including null,
        /// leaves it unchanged.
        /// </summary>
        public void StringToEnumLevelCond(string ComboBoxString) {
            switch (ComboBoxString) {
                case "Trigger When Equal":
                    levelCond = Setup_LevelCondType.TriggerWhenEqual ;
                    break ;
                case "Trigger When Not Equal":
                    levelCond = Setup_LevelCondType.TriggerWhenNotEqual ;
                    break ;
                case "Trigger When Changed":
                    levelCond = Setup_LevelCondType.TriggerWhenChanged ;
                    break;
            }
        }

        /// <summary>
        /// Maps "None", "Trigger" and "Jump To Level 0" through "Jump To Level 31" onto ActionType.
        /// Text outside those labels keeps the current action. For example, "Jump To Level 7"
        /// stores JumpToLevel7.
        /// </summary>
        public void StringToEnumAction(string ComboBoxString) {
            switch (ComboBoxString) {
                case "None":
                    action = ActionType.None;
                    break;
                case "Trigger":
                    action = ActionType.Trigger;
                    break;
                case "Jump To Level 0":
                    action = ActionType.JumpToLevel0;
                    break;
                case "Jump To Level 1":
                    action = ActionType.JumpToLevel1;
                    break;
                case "Jump To Level 2":
                    action = ActionType.JumpToLevel2;
                    break;
                case "Jump To Level 3":
                    action = ActionType.JumpToLevel3;
                    break;
                case "Jump To Level 4":
                    action = ActionType.JumpToLevel4;
                    break;
                case "Jump To Level 5":
                    action = ActionType.JumpToLevel5;
                    break;
                case "Jump To Level 6":
                    action = ActionType.JumpToLevel6;
                    break;
                case "Jump To Level 7":
                    action = ActionType.JumpToLevel7;
                    break;
                case "Jump To Level 8":
                    action = ActionType.JumpToLevel8;
                    break;
                case "Jump To Level 9":
                    action = ActionType.JumpToLevel9;
                    break;
                case "Jump To Level 10":
                    action = ActionType.JumpToLevel10;
                    break;
                case "Jump To Level 11":
                    action = ActionType.JumpToLevel11;
                    break;
                case "Jump To Level 12":
                    action = ActionType.JumpToLevel12;
                    break;
                case "Jump To Level 13":
                    action = ActionType.JumpToLevel13;
                    break;
                case "Jump To Level 14":
                    action = ActionType.JumpToLevel14;
                    break;
                case "Jump To Level 15":
                    action = ActionType.JumpToLevel15;
                    break;
                case "Jump To Level 16":
                    action = ActionType.JumpToLevel16;
                    break;
                case "Jump To Level 17":
                    action = ActionType.JumpToLevel17;
                    break;
                case "Jump To Level 18":
                    action = ActionType.JumpToLevel18;
                    break;
                case "Jump To Level 19":
                    action = ActionType.JumpToLevel19;
                    break;
                case "Jump To Level 20":
                    action = ActionType.JumpToLevel20;
                    break;
                case "Jump To Level 21":
                    action = ActionType.JumpToLevel21;
                    break;
                case "Jump To Level 22":
                    action = ActionType.JumpToLevel22;
                    break;
                case "Jump To Level 23":
                    action = ActionType.JumpToLevel23;
                    break;
                case "Jump To Level 24":
                    action = ActionType.JumpToLevel24;
                    break;
                case "Jump To Level 25":
                    action = ActionType.JumpToLevel25;
                    break;
                case "Jump To Level 26":
                    action = ActionType.JumpToLevel26;
                    break;
                case "Jump To Level 27":
                    action = ActionType.JumpToLevel27;
                    break;
                case "Jump To Level 28":
                    action = ActionType.JumpToLevel28;
                    break;
                case "Jump To Level 29":
                    action = ActionType.JumpToLevel29;
                    break;
                case "Jump To Level 30":
                    action = ActionType.JumpToLevel30;
                    break;
                case "Jump To Level 31":
                    action = ActionType.JumpToLevel31;
                    break;
            }
        }

        /// <summary>
        /// Sets clockStrobe from the operator label, written in upper case with an underscore in
        /// the FORCE labels. Unmatched text keeps the previous operator.
        /// </summary>
        public void StringToClkStrobe(string ComboBoxString) {
            switch (ComboBoxString) {
                case "NOP":
                    clockStrobe = ClockStrobeOpType.NOP ;
                    break ;
                case "OR":
                    clockStrobe = ClockStrobeOpType.OR ;
                    break ;
                case "AND":
                    clockStrobe = ClockStrobeOpType.AND ;
                    break ;
                case "XOR":
                    clockStrobe = ClockStrobeOpType.XOR ;
                    break ;
                case "FORCE_0":
                    clockStrobe = ClockStrobeOpType.FORCE_0 ;
                    break ; 
                case "NOT":
                    clockStrobe = ClockStrobeOpType.NOT ;
                    break ;
                case "NOR":
                    clockStrobe = ClockStrobeOpType.NOR ;
                    break ;
                case "NAND":
                    clockStrobe = ClockStrobeOpType.NAND ;
                    break ;
                case "XNOR":
                    clockStrobe = ClockStrobeOpType.XNOR ;
                    break ;
                case "FORCE_1":
                    clockStrobe = ClockStrobeOpType.FORCE_1 ;
                    break ;
            }
        }

        /// <summary>
        /// Unlike the setters above, this returns a value and stores nothing. seq starts as
        /// SEQ_NOP, so any unmatched label also yields SEQ_NOP. For example, "JUMP TO" returns
        /// SEQ_JUMP_TO, while "jump to" returns SEQ_NOP.
        /// </summary>
        public SequencerOpcodeType StringToSeqOp(string ComboBoxString) {
            SequencerOpcodeType seq = SequencerOpcodeType.SEQ_NOP ;
            switch (ComboBoxString) {
                case "NOP":
                    seq = SequencerOpcodeType.SEQ_NOP ;
                    break ;
                // The label has a space where the enum has an underscore, as with the other
                // multi-word opcodes.
                case "NOP RESET":
                    seq = SequencerOpcodeType.SEQ_NOP_RESET ;
                    break  ;
                case "REPEAT VECTORS":
                    seq = SequencerOpcodeType.SEQ_REPEAT_VECTORS ;
                    break ;
                case "SYNC REPEAT VECTORS":
                    seq = SequencerOpcodeType.SEQ_SYNC_REPEAT_VECTORS ;
                    break;
                case "WAIT EVENT":
                    seq = SequencerOpcodeType.SEQ_WAIT_EVENT ;
                    break;
                case "JUMP IF EVENT":
                    seq = SequencerOpcodeType.SEQ_JUMP_IF_EVENT ;
                    break;
                case "JUMP TO":
                    seq = SequencerOpcodeType.SEQ_JUMP_TO ;
                    break;
                case "LOAD MASK":
                    seq = SequencerOpcodeType.SEQ_LOAD_MASK ;
                    break;
                case "RETURN":
                    seq = SequencerOpcodeType.SEQ_RETURN ;
                    break;
            }
            return seq ;
            }

            /// <summary>
            /// Returns the loop mode for a label and stores nothing. loop starts as NO_LOOP, so
            /// unknown text gives NO_LOOP.
            /// </summary>
            public SequencerLoopType StringToSeqLoopMode(string ComboBoxString) {
                SequencerLoopType loop = SequencerLoopType.NO_LOOP ;
                switch (ComboBoxString) {
                    case "NO LOOP":
                        loop = SequencerLoopType.NO_LOOP ;
                        break ;
                    case "LOOP END":
                        loop = SequencerLoopType.LOOP_END ;
                        break ;
                    case "LOOP BEGIN":
                        loop = SequencerLoopType.LOOP_BEGIN ;
                        break;
                }
                return loop ;
        }

        /// <summary>
        /// Index picks the control line, 0 to 3. The text "Checked" selects that line's high-level
        /// trigger, and any other string, null included, selects low level. An index outside 0 to 3
        /// matches no case and changes nothing. For example, ("Checked", 2) sets entry 2 to
        /// Ctrl_3_High_Level_Trigger.
        /// </summary>
        public void StringToCntrRegType(string ComboBoxString, int Index) {
            switch (Index) {
                case 0 :
                    if (ComboBoxString == "Checked") controlRegisterArray[0] = Pattern_ControlRegisterType.Ctrl_1_High_Level_Trigger ;
                    else controlRegisterArray[0] = Pattern_ControlRegisterType.Ctrl_1_Low_Level_Trigger ;
                    break ;
                case 1 :
                    if (ComboBoxString == "Checked") controlRegisterArray[1] = Pattern_ControlRegisterType.Ctrl_2_High_Level_Trigger ;
                    else controlRegisterArray[1] = Pattern_ControlRegisterType.Ctrl_2_Low_Level_Trigger ;
                    break ;
                case 2 :
                    if (ComboBoxString == "Checked") controlRegisterArray[2] = Pattern_ControlRegisterType.Ctrl_3_High_Level_Trigger ;
                    else controlRegisterArray[2] = Pattern_ControlRegisterType.Ctrl_3_Low_Level_Trigger ;
                    break ;
                case 3 :
                    if (ComboBoxString == "Checked") controlRegisterArray[3] = Pattern_ControlRegisterType.Ctrl_4_High_Level_Trigger;
                    else controlRegisterArray[3] = Pattern_ControlRegisterType.Ctrl_4_Low_Level_Trigger ;
                    break;
            }
        }

        /// <summary>
        /// Lets a key through only when KeyData is exactly one of the listed keys and suppresses
        /// every other key. KeyData includes modifier flags, so Shift+A or Ctrl+C do not match and
        /// are suppressed. Numeric keypad digits are not listed either, so they are blocked as
        /// well.
        /// </summary>
        public void suppressKey (System.Windows.Forms.KeyEventArgs e) {
        switch (e.KeyData) {
            // Cancel, Back, Clear and Delete remain allowed so the user can still edit the text.
            case Keys.Cancel:
            case Keys.Back:
            case Keys.Clear:
            case Keys.Delete:
            // The top-row digits D0 to D9 and the letters A to F make up the allowed hexadecimal
            // characters.
            case Keys.D0:
            case Keys.D1:
            case Keys.D2:
            case Keys.D3:
            case Keys.D4:
            case Keys.D5:
            case Keys.D6:
            case Keys.D7:
            case Keys.D8:
            case Keys.D9:
            case Keys.A:
            case Keys.B:
            case Keys.C:
            case Keys.D:
            case Keys.E:
            case Keys.F:
                // Setting false explicitly clears any suppression set earlier for the same event.
                e.SuppressKeyPress = false;
                break;
            default:
                // Suppressing the key press keeps the character out of the control's text.
                e.SuppressKeyPress = true;
                break;
            }
        }
    }
}
