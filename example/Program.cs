// Plugs in one simulated FX2 device whose data are the bytes of the file named by the
// first argument, then opens, sets up, reads, resets and closes it through cypr_USB.
using System;
using System.IO;
using CyUSB;

CyFX2Device device = new CyFX2Device(0x04B4, 0x1004);
foreach (byte b in File.ReadAllBytes(args[0]))
  device.BulkInEndPt.Data.Enqueue(b);
// Plugged in before Open, since each USBDeviceList copies Attached when it is built.
USBDeviceList.Attached.Add(device);

Console.WriteLine("Open: " + cypr_USB.Open(0x04B4, 0x1004) + " devices, " + cypr_USB.Count() + " opened");
unsafe
{
  int size = 300, timeout = 1000;
  // The size is rounded up to a multiple of 256 and written back, so 300 becomes 512.
  Console.WriteLine("buffer_Len: " + cypr_USB.buffer_Len(0, &size) + ", buffer size " + cypr_USB.buffer_Len(0) + " words");
  Console.WriteLine("timeout_Len: " + cypr_USB.timeout_Len(0, &timeout) + ", timeout " + cypr_USB.timeout_Len(0) + " ms");

  int len = cypr_USB.buffer_Len(0);
  ushort[] words = new ushort[len];
  int read;
  fixed (ushort* buffer = words)
    read = cypr_USB.Read(0, buffer, &len);
  if (read != 0)
    len = 0;   // a failed read gives no words
  Console.WriteLine("Read: " + read + ", " + len + " words read");
  for (int i = 0; i < len; i++)
    Console.Write(words[i].ToString("X4") + (i % 16 == 15 || i == len - 1 ? "\n" : " "));
}
Console.WriteLine("Reset: " + cypr_USB.Reset(0));
Console.WriteLine("Close: " + cypr_USB.Close() + ", " + cypr_USB.Count() + " opened");
