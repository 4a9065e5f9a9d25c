/*
 * Plain holder of device description strings, memory size included, with a parameterless
 * constructor and public getters and setters for each value.
 */
using System;

using LitJson;

public class DeviceInfo
{
  public DeviceInfo() {
  }

  public System.String deviceModel {
    get; set;
  }

  public System.String deviceName {
    get; set;
  }

  public System.String deviceType {
    get; set;
  }

  public System.String deviceUniqueIdentifier {
    get; set;
  }

  public System.String operatingSystem {
    get; set;
  }

  public System.String systemMemorySize {
    get; set;
  }

  public System.String ua {
    get; set;
  }

}
