using System;
using System.Management;

namespace ApofthegmataGR
{
    public static class GetSerialNumper
    {
        /// <summary>
        /// The serial number of this machine's motherboard, or "" where WMI cannot give it.
        /// </summary>
        public static string getSerialNumper()
        {
            try
            {
                using var searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BaseBoard");
                foreach (ManagementBaseObject board in searcher.Get())
                {
                    return (board["SerialNumber"] as string ?? "").Trim();
                }
            }
            catch (Exception)
            {
            }
            return "";
        }
    }
}
