/*
 * Reads the machine's SMBIOS UUID through WMI and returns the first non-null, non-empty string
 * value found among the instances of the queried class.
 */
using log4net;
using System;
using System.Management;

namespace SyvoNor.Utils {
	public static class DeviceUtils {
		private const string kClassComputerSystemProduct = "Win32_ComputerSystemProduct";
		private const string kPropertyUUID = "UUID";

		private static readonly ILog logger = LogManager.GetLogger(typeof(DeviceUtils));

		public static string GetSmBiosUuid() {
			return GetWin32Property(kClassComputerSystemProduct, kPropertyUUID);
		}

		private static string GetWin32Property(string className, string propertyName) {
			try {
				using (var cpuClass = new ManagementClass(className))
				using (var cpuObjects = cpuClass.GetInstances()) {
					foreach (var cpuObj in cpuObjects) {
						// Each instance is disposed as soon as it has been checked.
						using (cpuObj) {
							var value = cpuObj[propertyName] as string;
							if (value != null && !string.IsNullOrEmpty(value)) {
								return value;
							}
						}
					}
				}
			} catch (Exception ex) {
				logger.Error("GetPCProperty(): Failed to get property of " + className, ex);
			}

			// Two cases reach this line: a WMI failure, which is logged first, or no usable value.
			// Both return the literal "NotFound", so callers never receive null.
			return "NotFound";
		}

	}
}
