/*
 * Tests the static cypr_USB wrapper against simulated FX2 devices. Each test starts from an empty
 * device list, plugs devices in through Attach, opens those with the wanted vendor and product
 * IDs, and then checks return codes: 0 for success and -1 for an index past the opened devices or
 * a failed read.
 */
using CyUSB;
using Xunit;

// cypr_USB is static: its tests stay in this one class, which xunit never runs in parallel.
public unsafe class cypr_USBTests
{
  public cypr_USBTests()
  {
    // Attached is static, so without this clearing the devices from earlier tests would also be
    // opened.
    USBDeviceList.Attached.Clear();
  }

  /// <summary>
  /// The device's bulk-in endpoint sends data in the given order.
  /// </summary>
  static CyFX2Device Attach(int vendorID, int productID, params byte[] data)
  {
    CyFX2Device device = new CyFX2Device(vendorID, productID);
    foreach (byte b in data)
      device.BulkInEndPt.Data.Enqueue(b);
    USBDeviceList.Attached.Add(device);
    return device;
  }

  [Fact]
  public void Open_opens_the_matching_devices_and_Close_releases_them()
  {
    Attach(0x04B4, 0x1004);
    Attach(0x04B4, 0x8613);
    Attach(0x04B4, 0x1004);
    // Open is expected to return 3, one for each attached device, while Count gives 2 for the
    // matching ones, so index 2 is out of range.
    Assert.Equal(3, cypr_USB.Open(0x04B4, 0x1004));
    Assert.Equal(2, cypr_USB.Count());
    Assert.Equal(1500, cypr_USB.timeout_Len(1));
    Assert.Equal(-1, cypr_USB.timeout_Len(2));
    Assert.Equal(0, cypr_USB.Close());
    Assert.Equal(0, cypr_USB.Count());
    // After Close, index 0 names no opened device.
    Assert.Equal(-1, cypr_USB.Reset(0));
  }

  [Fact]
  public void buffer_Len_rounds_up_to_a_multiple_of_256()
  {
    Attach(0x04B4, 0x1004);
    cypr_USB.Open(0x04B4, 0x1004);
    int size = 300;
    Assert.Equal(0, cypr_USB.buffer_Len(0, &size));
    // 300 rounds up to 512, the next multiple of 256, written back through the pointer.
    Assert.Equal(512, size);
    Assert.Equal(512, cypr_USB.buffer_Len(0));
    size = 256;
    cypr_USB.buffer_Len(0, &size);
    Assert.Equal(256, cypr_USB.buffer_Len(0));
    Assert.Equal(-1, cypr_USB.buffer_Len(1, &size));
    Assert.Equal(-1, cypr_USB.buffer_Len(-1));
  }

  [Fact]
  public void timeout_Len_turns_a_negative_timeout_into_500()
  {
    Attach(0x04B4, 0x1004);
    cypr_USB.Open(0x04B4, 0x1004);
    int timeout = -1;
    Assert.Equal(0, cypr_USB.timeout_Len(0, &timeout));
    Assert.Equal(500, timeout);
    Assert.Equal(500, cypr_USB.timeout_Len(0));
    Assert.Equal(-1, cypr_USB.timeout_Len(1, &timeout));
  }

  [Fact]
  public void Read_makes_little_endian_words_and_shortens_len()
  {
    // Bytes 0x34, 0x12 make word 0x1234, low byte first, so four bytes give two words and len
    // drops from 3 to 2.
    Attach(0x04B4, 0x1004, 0x34, 0x12, 0xCD, 0xAB);
    cypr_USB.Open(0x04B4, 0x1004);
    ushort[] words = new ushort[3];
    int len = 3;
    fixed (ushort* buffer = words)
    {
      Assert.Equal(0, cypr_USB.Read(0, buffer, &len));
      Assert.Equal(-1, cypr_USB.Read(0, buffer, &len));   // nothing left to send
      Assert.Equal(-1, cypr_USB.Read(1, buffer, &len));
    }
    Assert.Equal(2, len);
    Assert.Equal(new ushort[] { 0x1234, 0xABCD, 0 }, words);
  }

  [Fact]
  public void Reset_reaches_the_device()
  {
    CyFX2Device device = Attach(0x04B4, 0x1004);
    cypr_USB.Open(0x04B4, 0x1004);
    Assert.Equal(0, cypr_USB.Reset(0));
    Assert.Equal(1, device.Resets);
    Assert.Equal(-1, cypr_USB.Reset(1));
  }
}
