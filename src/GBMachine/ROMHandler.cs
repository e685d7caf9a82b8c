using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace SharpBoy.GBMachine
{
    /// <summary>
    /// Reads a cartridge image, from a .gb/.gbc file or the first such entry of a .zip, and takes
    /// the header fields the other parts use.
    /// </summary>
    public class ROMHandler
    {
        public struct CartDataStruct
        {
            public int MBC;
            public bool HasRTC;
            public bool HasRumble;
        }

        private Machine ThisMachine;

        public byte[] ROMData;
        public string ROMFilename;
        public string GameTitle;
        public int SystemType;
        public int ROMSize;
        public int RAMSize;
        public CartDataStruct CartData;
        public bool Loaded;

        public ROMHandler(Machine NewMachine)
        {
            ThisMachine = NewMachine;
        }

        public void Load(string FilePath)
        {
            Loaded = false;
            byte[] Data;
            string Name = Path.GetFileName(FilePath);

            // Only I/O, archive and access errors count as an unreadable file; other exceptions
            // still propagate.
            try
            {
                if (Path.GetExtension(FilePath).ToLowerInvariant() == ".zip")
                    Data = ReadZip(FilePath, ref Name);
                else
                    Data = File.ReadAllBytes(FilePath);
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException)
            {
                Data = null;
            }

            // Two 16 KB banks are the smallest cartridge
            if (Data == null || Data.Length < 0x8000)
            {
                Program.AddMessage("'" + Path.GetFileName(FilePath) + "' is no Game Boy ROM.", Color.Red);
                return;
            }

            ROMData = Data;
            ROMFilename = Name;
            StringBuilder Title = new StringBuilder();
            // At most 16 bytes, stopping at the first unprintable one, so a GBC flag at 0143 (80
            // or C0) ends the title.
            for (int i = 0x134; i <= 0x143 && Data[i] >= 0x20 && Data[i] < 0x7F; i++)
                Title.Append((char)Data[i]);
            GameTitle = Title.ToString().Trim();
            SystemType = Data[0x143];
            ROMSize = Data[0x148];
            RAMSize = Data[0x149];

            int Type = Data[0x147];
            // Any type not matched below, including plain ROM, stays 0.
            CartData.MBC = 0;
            if (Type >= 0x01 && Type <= 0x03) CartData.MBC = 1;
            else if (Type == 0x05 || Type == 0x06) CartData.MBC = 2;
            else if (Type >= 0x0F && Type <= 0x13) CartData.MBC = 3;
            else if (Type >= 0x19 && Type <= 0x1E) CartData.MBC = 5;
            else if (Type == 0x22) CartData.MBC = 7;
            else if (Type == 0xFC) CartData.MBC = 11;
            CartData.HasRTC = Type == 0x0F || Type == 0x10;
            CartData.HasRumble = Type >= 0x1C && Type <= 0x1E;
            Loaded = true;

            // Runs after ROMData and the header fields are set, since the reset reads them.
            ThisMachine.Reset();
            ThisMachine.Ready = true;

            if (ThisMachine.Setup.RecentROMs == null)
                ThisMachine.Setup.RecentROMs = new List<string>();
            // Newest first. A path already in the list is inserted again rather than moved.
            ThisMachine.Setup.RecentROMs.Insert(0, FilePath);

            Program.AddMessage("ROM '" + GameTitle + "' loaded from " + Name + " (cartridge type " + Type.ToString("X2") + ").");
        }

        // The first .gb or .gbc entry of the archive; its name becomes the ROM's file name
        private static byte[] ReadZip(string FilePath, ref string Name)
        {
            // Returns null when no entry matches, which Load reports as no ROM and leaves Name
            // unchanged.
            using (ZipArchive Archive = ZipFile.OpenRead(FilePath))
            {
                foreach (ZipArchiveEntry Entry in Archive.Entries)
                {
                    string Extension = Path.GetExtension(Entry.Name).ToLowerInvariant();
                    if (Extension != ".gb" && Extension != ".gbc")
                        continue;
                    // Entry.Name carries no folder path, only the file name.
                    Name = Entry.Name;
                    using (Stream Input = Entry.Open())
                    using (MemoryStream Output = new MemoryStream())
                    {
                        Input.CopyTo(Output);
                        return Output.ToArray();
                    }
                }
            }
            return null;
        }
    }
}
