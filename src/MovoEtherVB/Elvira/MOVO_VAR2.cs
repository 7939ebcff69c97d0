/*
 * Pairs a command with the device address for Movo_DataIO; sequential layout keeps cmd ahead of
 * addr in memory.
 */
using System;
using System.Runtime.InteropServices;

namespace MovoEtherVB.Elvira
{
    //*******************************************
    //* Command and device address of Movo_DataIO
    //*******************************************
    [StructLayout(LayoutKind.Sequential)]
    public struct MOVO_VAR2
    {
        public UInt16 cmd;
        public UInt16 addr;
    }
}
