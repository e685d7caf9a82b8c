using System;

namespace SharpBoy.GBMachine
{
    /// <summary>
    /// In charge of emulating serial transfer.
    /// Not many usages for it, considering it
    /// links two separate Gameboys.
    /// </summary>
    public class Serial
    {
        // Serial clock cycle count (GB / GBC fast mode)
        public static int SERIAL_FULLCYCLE_GB = 512;
        /// <summary>
        /// These are cycles per bit. The full byte time is set as eight times this value when
        /// 0xFF02 is written.
        /// </summary>
        public static int SERIAL_FULLCYCLE_GBC = 16;

        /// <summary>
        /// This class can connect to anything,
        /// or actually nothing at all.
        /// </summary>
        public int DeviceConnected = DEVICE_BARCODE;

        // Device types
        public static int DEVICE_NONE = 0;
        public static int DEVICE_BARCODE = 1;

        // Our own *Machine* handler
        private Machine ThisMachine;

        // Serial states 
        public Boolean DataTrans;  // Set if data transfer requested by serial control
        public Byte DataSent;  // Last byte sent
        public int ExternalClock;  // Transmission is current

        // Serial output barcode data
        public Byte[] Barcode = new Byte[] { 0x01, 0x07, 0x00, 0x02, 0x01, 0x04, 0x09, 0x04, 0x00, 0x01, 0x07, 0x00, 0x02, 0x01, 0x04, 0x09, 0x04, 0x00 };
        /// <summary>
        /// This must match the length of Barcode. Bytes 0-8 and 9-17 hold the same code twice.
        /// </summary>
        public static int BARCODE_LEN = 18;

        // Barcode states
        public int BarcodeIndex;
        public int BarcodeState;

        // Remaining cycles until the current byte is fully sent
        public int SerialCycles;
        public int SerialBits;

        // Serial function delegate
        public delegate Byte SerialFunctionDelegate(int Stat);
        public SerialFunctionDelegate SerialFunc;

        public Serial()
        {

        }

        /// <summary>
        /// The device is chosen once, from the field value at construction time. Changing
        /// DeviceConnected later does not swap SerialFunc.
        /// </summary>
        public Serial(Machine NewMachine)
        {
            ThisMachine = NewMachine;

            // Set the serial function
            if (DeviceConnected == DEVICE_NONE)
                SerialFunc = SerialFunctionNone;
            else if (DeviceConnected == DEVICE_BARCODE)
                SerialFunc = SerialFunctionBarcode;

            // Seed the random generator used for barcodes
            xdHelpers.RandomEx.Randomize();

            // Reset barcode state
            BarcodeIndex = 0;
            // State 1 means the barcode is being streamed, state 2 means the reader has answered
            // the handshake, and 0 means idle.
            BarcodeState = 1;
            ExternalClock = 0;
        }

        /// <summary>
        /// Process serial stuff
        /// </summary>
        /// <param name="Cycles"></param>
        public void Process(int Cycles)
        {
            // Handle serial send/receive
            if (Convert.ToBoolean(ThisMachine.Memory.IOHRAM[0x02] & 0x80))
            {
                // Internal Clock
                if (Convert.ToBoolean(ThisMachine.Memory.IOHRAM[0x02] & 0x01))
                {
                    // With the internal clock, the byte finishes after the cycles set when 0xFF02
                    // was written. The reply then replaces 0xFF01 and raises the serial interrupt
                    // (bit 3).
                    SerialCycles -= Cycles;
                    if (SerialCycles <= 0)
                    {
                        ThisMachine.Memory.IOHRAM[0x01] = SerialFunc(0);
                        SerialCycles = 0;

                        ThisMachine.Memory.IOHRAM[0x02] &= 0x7F;

                        ThisMachine.Interrupt.Request(0x08);

                        SerialBits = 0;
                    }
                }
                // External clock
                else if (DeviceConnected != DEVICE_NONE && ExternalClock != 0)
                {
                    SerialCycles -= Cycles;

                    if (SerialCycles <= 0)
                    {
                        // Transfer data
                        ThisMachine.Memory.IOHRAM[0x01] = SerialFunc.Invoke(1);
                        SerialCycles = 0;

                        // Reset SC
                        ThisMachine.Memory.IOHRAM[0x02] &= 0x7F;
                        // IRQ
                        ThisMachine.Interrupt.Request(0x08);

                        // Reset bit counter
                        SerialBits = 0;
                    }

                }
            }
        }

        // Serial function : None
        public Byte SerialFunctionNone(int Stat)
        {
            return 0xFF;
        }

        // Randomly set the barcode
        private void BarcodeRandomize()
        {
            // Positions 4-8 and their copies at 13-17 are redrawn as digits 0-9, so both halves
            // stay identical.
            Barcode[4] = Barcode[13] = xdHelpers.RandomEx.GetByte(10);
            Barcode[5] = Barcode[14] = xdHelpers.RandomEx.GetByte(10);
            Barcode[6] = Barcode[15] = xdHelpers.RandomEx.GetByte(10);
            Barcode[7] = Barcode[16] = xdHelpers.RandomEx.GetByte(10);
            Barcode[8] = Barcode[17] = xdHelpers.RandomEx.GetByte(10);
        }

        // Serial function : Barcode input
        public Byte SerialFunctionBarcode(int Stat)
        {
            // Stat 0 is called for a byte the console sent, and it decides the reader state from
            // that byte. Stat 1 is called for a byte the reader sends on its own clock.
            if (Stat == 0)
            {
                BarcodeIndex = 0;

                switch (ThisMachine.Memory.IOHRAM[0x01])
                {
                    case 0x10:
                        BarcodeState = 2;
                        ExternalClock = 1;
                        return 0x10;
                    case 0x07:
                        BarcodeState = 1;
                        return 0xFF;
                    case 0x55:
                        BarcodeState = 3;
                        return 0xFF;
                    default:
                        BarcodeState = 0;
                        return 0xFF;
                }
            }
            else
            {
                if (BarcodeState == 2)
                    return 7;

                if (BarcodeState == 1)
                {
                    // The byte is read before the index advances, so a code streams from byte 0.
                    // After the last byte a new code is drawn, and the reader goes idle.
                    Byte Data = Barcode[BarcodeIndex];
                    if (++BarcodeIndex >= BARCODE_LEN)
                    {
                        BarcodeIndex = 0;
                        BarcodeRandomize();
                        BarcodeState = 0;
                    }
                    return Data;
                }
            }
            return 0xFF;
        }
    }
}
