using System;

internal class cypr_USB
{
  private static CyUSB.USBDeviceList  USBDevice;           /*USB Device List*/  
  private static CyUSB.CyFX2Device[]  CMPDevice;           /*CMP CyUSB Device*/
  
    //
    // Summary:
    //     This function opens the driver.  
    // Parameter:
    //     VendorID (IN): the ID of Vendor
    //     ProductID (IN): the ID of product
    // Returns:
    //     The number of USB devices found
    public static int Open ( int VendorID, int ProductID )
    {		       
      USBDevice = new CyUSB.USBDeviceList(CyUSB.CyConst.DEVICES_CYUSB);       
      System.Array.Resize(ref CMPDevice, 0);      
      for (int i = 0; i < USBDevice.Count; i++)
      {
        if (USBDevice[i].VendorID == VendorID && USBDevice[i].ProductID == ProductID)
        {
	       System.Array.Resize<CyUSB.CyFX2Device>(ref CMPDevice, CMPDevice.Length + 1);           
           CMPDevice[CMPDevice.Length-1] = (CyUSB.CyFX2Device)USBDevice[i];                   
           CMPDevice[CMPDevice.Length-1].BulkInEndPt.TimeOut = 1500;   //CMP default
        }
      }  
      return USBDevice.Count;
    }           //Open

    public static int Close()        
    {      
      System.Array.Resize(ref CMPDevice, 0);
      return 0;
    }  // CMP_Close
    
    public static int Reset(int devID)
    {
      if(devID>=0&&devID<CMPDevice.Length)
      {
        CMPDevice[devID].BulkInEndPt.Abort();
        CMPDevice[devID].BulkOutEndPt.Abort();
        CMPDevice[devID].Reset();    
        return 0;    
      }
      return -1;
    }             //CMP_Reset

    //
    // Summary:
    //     Set buffer size that the application use this current device.  
    // Parameter:
    //     devID (IN): ID of USB device
    //     buffSize (IN): size of Buffer
    // Returns:
    //     0 successfully otherwise -1
    public static unsafe int buffer_Len ( int devID, int* buffSize )
    {      
      if(devID>=0&&devID<CMPDevice.Length)
      {
         if(*buffSize%256!=0)
         {
           *buffSize =(*buffSize/256+1)*256;
         }
         CMPDevice[devID].BulkInEndPt.XferSize = *buffSize*2; 
        return 0;
      }
      return -1;
    }  //SetBufferSize,

    
    //
    // Summary:
    //     Check buffer size of current USB device.  
    // Parameter:
    //     devID (IN): ID of USB device
    // Returns:
    //     buffer size of current USB device otherwise -1
    public static int buffer_Len ( int devID ) 
    {      
      if(devID>=0&&devID<CMPDevice.Length)
         return CMPDevice[devID].BulkInEndPt.XferSize/2;      
      return -1;
    }  //GetBufferSize   
    
    public static unsafe int timeout_Len(int devID, int *timeout) 
    {      
      if(devID>=0&&devID<CMPDevice.Length)
      {
        if(*timeout < 0)
        {
          *timeout = 500;
        }
        CMPDevice[devID].BulkInEndPt.TimeOut = (UInt32)(*timeout);
        return 0;
      }
      return -1;
    }   //Set_TimeOut

    public static int timeout_Len(int devID) 
    {      
      if(devID>=0&&devID<CMPDevice.Length)
        return (int)(CMPDevice[devID].BulkInEndPt.TimeOut);
      return -1;
    }   //Get_TimeOut

    //
    // Summary:
    //     Count the number of USB device.  
    // Parameter:
    //     none
    // Returns:
    //     number of USB devices that  this current application has opened
    public static int Count ( ) 
    {      
      return CMPDevice.Length;
    } //GET_DeviceCounts
    //
    // Summary:
    //     Read the data from USB device.  
    // Parameter:
    //     devID (IN): ID of device
    //     bufffer (OUT): data from USB device
    //     len (IN/OUT): the number of data that application want to receive. len is 16 bits.
    // Returns:
    //     -1 unsuccessfully otherwise zero
    public static unsafe int Read (int devID, ushort *buffer, int *len)
    {
      int i,j;
      byte[]  buf = null;
			int length;
      if(devID>=0&&devID<CMPDevice.Length)
      {
        length = (*len)*2;
        buf = new Byte[length];
        if(!CMPDevice[devID].BulkInEndPt.XferData(ref buf, ref length)) return -1;  
        j = 0;
			  if (j<(*len))
		    {
    			i = 1;
				   do
				   {
                	*((byte*)buffer+i-1) = buf[i-1];
                	*((byte*)buffer+i) = buf[i];  
                	j=j+1;		 
                	i = i+2;
				   }while(j<*len);
		    }
        if(*len*2!=length) *len = length/2; //if lengths are not the same, length should be length2.
        return 0;
      }
      return -1;
    }        //END_CMP_ReadData
    
    static cypr_USB ( )
    {
    }
}
