/*
 * Passes the command, a set or get of 8, 16 or 32 bits, to the DataRequest calls by reference.
 */
using System;
using System.Runtime.InteropServices;

namespace MovoEtherVB.Elvira
{
    //*******************************************
    //* Command of a DataRequest (MOVO_SET8/16/32 or MOVO_GET8/16/32)
    //*******************************************
    [StructLayout(LayoutKind.Sequential)]
    public struct MOVO_VAR
    {
        public UInt16 cmd;
    }
}
