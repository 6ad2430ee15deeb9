using System;
using System.Linq;
using MelleVex.Instruments.AWG4000.Control;
using Xunit;
using static MelleVex.Instruments.AWG4000.Control.Tests.Instruments;

namespace MelleVex.Instruments.AWG4000.Control.Tests
{
    public class ChannelTests
    {
        private static readonly ushort[] settings = { 0x1E0, 0x1D0, 0x1B0, 0x170 };

        [Fact]
        public void ChannelWriteReachesItsOwnFpga()
        {
            Device device = Initialized();
            for (int i = 0; i < 4; i++)
            {
                Ok(device.GetChannel(i).SetOutputImpedance(OutputImpedance.HighImpedance));
                Assert.Equal(2, device.HWInterface.FPGAAddress[i].settingsRegister[3]);
                Assert.Equal(2, Read(device, settings[i], 4)[3]);
                if (i < 3)
                    Assert.Equal(0, Read(device, settings[i + 1], 4)[3]);
            }
        }

        [Fact]
        public void BusyChannelRefusesLoadUntilStopped()
        {
            Device device = Initialized();
            WaveformStruct[] waveform = { new WaveformStruct { Sample = new double[] { 0, 1, 2, 3 } } };
            Ok(device.RUN(new byte[] { 1 }));
            ATError error = ((ARBChannel)device.GetChannel(0)).LoadWaveforms(waveform);
            Assert.Equal(ErrorCodes.E_CHANNEL_STATUS_BUSY, error.ErrorCode);
            Ok(device.STOP());
            Ok(((ARBChannel)device.GetChannel(0)).LoadWaveforms(waveform));
        }

        [Fact]
        public void PatternSegmentsAndSequencerBlockLandInTheirRegisters()
        {
            PatternGenerator pattern = Initialized(Functionality.PatternGen, Functionality.PatternGen, Functionality.PatternGen, Functionality.PatternGen).PairRight.Pattern;
            Device device = Instruments.Open().DeviceList[0];
            Ok(pattern.CreateVectorControlsSegmentation(new uint[] { 3, 2 }, 2));
            Ok(pattern.LoadVectorControls(new uint[] { 0x11111111, 0x22222222, 0x33333333 }, new byte[] { 1, 2, 3 }, 3, 0));
            Ok(pattern.LoadVectorControls(new uint[] { 0x44444444, 0x55555555 }, new byte[] { 4, 5 }, 2, 1));
            Assert.Equal(3u, BitConverter.ToUInt32(Read(device, 0x7B0, 4), 0));
            uint[] vectors = new uint[5];
            Buffer.BlockCopy(Read(device, 0x4B0, 20), 0, vectors, 0, 20);
            Assert.Equal(new uint[] { 0x11111111, 0x22222222, 0x33333333, 0x44444444, 0x55555555 }, vectors);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, Read(device, 0x6B0, 5));

            SEQInstructionCodeType play = new SEQInstructionCodeType { Opcode = SequencerOpcodeType.SEQ_REPEAT_VECTORS, Repetitions = 7, VectorNumber = 1 };
            Ok(pattern.LoadBlock(new[] { play }, 1, 0));
            byte[] block = Read(device, 0x5B0, 16);
            Assert.Equal((byte)SequencerOpcodeType.SEQ_REPEAT_VECTORS, block[0]);
            Assert.Equal(7, BitConverter.ToUInt16(block, 2));
            Assert.Equal(1u, BitConverter.ToUInt32(block, 12));
            Assert.NotEqual(0, pattern.LoadVectorControls(new uint[1], new byte[1], 1, 2).ErrorCode);
        }

        [Fact]
        public void TriggerConditionIsEncodedPerLine()
        {
            PatternGenerator pattern = Initialized(Functionality.ARB, Functionality.ARB, Functionality.PatternGen, Functionality.PatternGen).PairRight.Pattern;
            Device device = Instruments.Open().DeviceList[0];
            TriggerConditionType[] lines = new TriggerConditionType[19];
            lines[0] = TriggerConditionType.HighLevel;
            lines[1] = TriggerConditionType.RisingEdge;
            lines[2] = TriggerConditionType.FallingEdge;
            lines[18] = TriggerConditionType.LowLevel;
            Ok(pattern.SetTriggerCondition(lines, Setup_TriggerCondType.EdgeANDLevel, Setup_LevelCondType.TriggerWhenChanged, ActionType.Trigger, false, 3, 0));
            byte[] trigger = Read(device, 0x8B0, 41);
            Assert.Equal(3, trigger[0]);
            Assert.Equal(0u, BitConverter.ToUInt32(trigger, 5));
            Assert.Equal(1u | (2u << 3) | (1u << 5), BitConverter.ToUInt32(trigger, 17));
            Assert.Equal(0x3u, BitConverter.ToUInt32(trigger, 21));
            Assert.Equal(0x40007u, BitConverter.ToUInt32(trigger, 25));
            Assert.Equal(0x24ul, BitConverter.ToUInt64(trigger, 29));
            Assert.NotEqual(0, pattern.SetTriggerCondition(new TriggerConditionType[3], Setup_TriggerCondType.Always, Setup_LevelCondType.TriggerWhenEqual, ActionType.None, true, 0, 0).ErrorCode);
        }
    }
}
