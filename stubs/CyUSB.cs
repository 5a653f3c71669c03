// Stand-in for Cypress's CyUSB.dll and the FX2 devices attached to it, with only the members
// that cypr_USB calls. A device is plugged in by adding it to USBDeviceList.Attached; its
// bulk-in endpoint sends the bytes queued on it in Data.
using System.Collections.Generic;

namespace CyUSB
{
  public static class CyConst
  {
    public const byte DEVICES_CYUSB = 1;
  }

  public class USBDeviceList
  {
    public static List<CyFX2Device> Attached = new List<CyFX2Device>();   /*devices plugged in now*/
    private List<CyFX2Device> devices;

    /// <summary>
    /// The mask is ignored here, unlike CyUSB, which lists only devices of the drivers it selects.
    /// </summary>
    public USBDeviceList(byte deviceMask)
    {
      devices = new List<CyFX2Device>(Attached);
    }

    public int Count { get { return devices.Count; } }

    public CyFX2Device this[int index] { get { return devices[index]; } }
  }

  public class CyFX2Device
  {
    public int VendorID;
    public int ProductID;
    public int Resets;               /*number of resets that reached the device*/
    public CyBulkEndPoint BulkInEndPt = new CyBulkEndPoint();
    public CyBulkEndPoint BulkOutEndPt = new CyBulkEndPoint();

    public CyFX2Device(int vendorID, int productID)
    {
      VendorID = vendorID;
      ProductID = productID;
    }

    public void Reset()
    {
      Resets++;
    }
  }

  public class CyBulkEndPoint
  {
    public uint TimeOut;
    public int XferSize;
    public Queue<byte> Data = new Queue<byte>();   /*bytes the device sends*/

    public void Abort()
    {
      // transfers complete at once, so none is pending to cancel
    }

    // Copies up to len queued bytes into buf without waiting; len becomes the number copied.
    public bool XferData(ref byte[] buf, ref int len)
    {
      int n = 0;
      while (n < len && Data.Count > 0)
        buf[n++] = Data.Dequeue();
      len = n;
      return n > 0;
    }
  }
}
