// Stand-in for the Windows Runtime's LLDP API (Windows.Networking.Connectivity), which only Windows has.
// On Windows the identifiers come from the LLDP frames each adapter received; here they are read
// from the text file named by the environment variable LLDP_NEIGHBORS, one adapter a line:
// "<adapter GUID> <LLDPDU in hex>", the LLDPDU being the frame's payload after EtherType 88CC.
using System;
using System.Collections.Generic;
using System.IO;

namespace Windows.Networking.Connectivity
{
    public static class NetworkInformation
    {
        /// <summary>
        /// Returns one LanIdentifier for each adapter in the LLDP_NEIGHBORS file,
        /// or an empty list when LLDP_NEIGHBORS is unset, as when no adapter heard a neighbour.
        /// </summary>
        public static IReadOnlyList<LanIdentifier> GetLanIdentifiers()
        {
            var result = new List<LanIdentifier>();
            string path = Environment.GetEnvironmentVariable("LLDP_NEIGHBORS");
            if (string.IsNullOrEmpty(path))
            {
                return result;
            }

            foreach (string line in File.ReadAllLines(path))
            {
                string[] fields = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 0)
                {
                    continue;
                }

                var lanIdentifier = new LanIdentifier { NetworkAdapterId = Guid.Parse(fields[0]) };
                byte[] data = Convert.FromHexString(fields[1]);

                // Each TLV has a 2-byte header: 7-bit type, 9-bit length, then the value
                // Stop at the End TLV (type 0) or the end of the data
                int offset = 0;
                while (offset + 2 <= data.Length)
                {
                    int type = data[offset] >> 1;
                    int length = ((data[offset] & 1) << 8) | data[offset + 1];
                    if (type == 0)
                    {
                        break;
                    }

                    // Chassis ID (type 1) and Port ID (type 2) start with their subtype byte
                    if (type == 1 || type == 2)
                    {
                        var identifierData = new LanIdentifierData
                        {
                            Type = data[offset + 2],
                            Value = data[(offset + 3)..(offset + 2 + length)]
                        };
                        if (type == 1)
                        {
                            lanIdentifier.InfrastructureId = identifierData;
                        }
                        else
                        {
                            lanIdentifier.PortId = identifierData;
                        }
                    }

                    offset += 2 + length;
                }

                result.Add(lanIdentifier);
            }

            return result;
        }
    }

    /// <summary>
    /// The LLDP identifiers one adapter received; an ID is null when the neighbour sent no such TLV.
    /// </summary>
    public class LanIdentifier
    {
        public Guid NetworkAdapterId { get; internal set; }

        public LanIdentifierData InfrastructureId { get; internal set; }

        public LanIdentifierData PortId { get; internal set; }
    }

    /// <summary>
    /// An LLDP ID: its subtype and the bytes that follow it.
    /// </summary>
    public class LanIdentifierData
    {
        public uint Type { get; internal set; }

        public IReadOnlyList<byte> Value { get; internal set; }
    }
}
