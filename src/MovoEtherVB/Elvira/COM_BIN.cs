/*
 * Holds an address as GetComAddr parses it: "1A0:16" gives addr 0x1A0 and size 2. Sequential
 * layout keeps addr before size.
 */
using System;
using System.Runtime.InteropServices;

namespace MovoEtherVB.Elvira
{
    //*******************************************
    //* Com address as GetComAddr parses it, size in bytes (1, 2, 4)
    //*******************************************
    [StructLayout(LayoutKind.Sequential)]
    public struct COM_BIN
    {
        public UInt16 addr;
        public UInt16 size;
    }
}
