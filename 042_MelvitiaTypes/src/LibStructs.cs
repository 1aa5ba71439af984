/*
 * Declares the value records of two parallel families, Lib* and LibD*, each with configuration,
 * channel configuration, record parameter, sample and interrupt records. Sequential layout places
 * fields in declaration order, so a field's position, not its name, fixes which native bytes it
 * maps to.
 */
using System.Runtime.InteropServices;

namespace Melvitia.Types
{
    // Records exchanged with the native RS logger and D logger decoding libraries (019). Only the
    // fields the program reads are declared; the libraries are Windows DLLs not shipped here.

    [StructLayout(LayoutKind.Sequential)]
    public struct LibConfiguration
    {
        /// <summary>
        /// Firmware comes first and DeviceType second; swapping them would swap the native ints
        /// each one reads.
        /// </summary>
        public int Firmware;
        public int DeviceType;

        /// <summary>
        /// A new struct is already all zero, so this matters only for a value being reused.
        /// </summary>
        public void Initialize()
        {
            Firmware = 0;
            DeviceType = 0;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct LibChannelConfiguration
    {
        /// <summary>
        /// With no fields, this call leaves the value unchanged.
        /// </summary>
        public void Initialize()
        {
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct LibRecordParameters
    {
        /// <summary>
        /// Four ints in this order; the LibD form keeps only the two analog counts.
        /// </summary>
        public int analogSamplesCount;
        public int binarSamplesCount;
        public int analogInterruptsCount;
        public int binarInterruptsCount;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct LibAnalogSample
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct LibBinarSample
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct LibAnalogInterrupt
    {
        /// <summary>
        /// As the only field, it sits at offset zero as an 8-byte double.
        /// </summary>
        public double BeginTime;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct LibBinarInterrupt
    {
        public double BeginTime;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct LibDConfiguration
    {
        public int Firmware;

        public void Initialize()
        {
            Firmware = 0;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct LibDChannelConfiguration
    {
        public void Initialize()
        {
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct LibDRecordParameters
    {
        public int analogSamplesCount;
        public int analogInterruptsCount;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct LibDAnalogSample
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct LibDBinarSample
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct LibDAnalogInterrupt
    {
        public double BeginTime;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct LibDBinarInterrupt
    {
        public double BeginTime;
    }
}
