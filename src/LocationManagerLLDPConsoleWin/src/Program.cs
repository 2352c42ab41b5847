using System;
using System.Collections.Generic;
using Windows.Networking.Connectivity;

namespace LocationManagerLLDPConsoleWin
{
    class Program
    {
        /// <summary>
        /// This console app tests the Windows Native UWP interface for getting LLDP Mib Data
        /// USE WITH CAUTION!
        /// This is EXPERIMENTAL.
        /// It's more of a code template than anything else.
        /// Can maybe use it as a basis for writing some kind of real utility.
        /// This is a pure Windows Native UWP API access.
        /// We wrap it up in some extra code so we can access it from C#.
        /// </summary>
        /// <param name="args"></param>
        static void Main(string[] args)
        {
            // Any argument at all switches to echo mode and skips the LAN query entirely.
            if (args.Length == 0)
            {
                string result;

                // This is the meat
                // This is a static call that returns a list of LanIdentifiers
                var lanIdentifierList = NetworkInformation.GetLanIdentifiers();

                // Turn the list into a string to pass to the caller
                // Instead of converting to string, we could parse in-line
                // We are also building in a separator so it's a bit strange
                // In this case we MUST have a separator to parse properly
                string lanIdentifierString = string.Empty;
                if (lanIdentifierList.Count != 0)
                {
                    for(int i=0; i<lanIdentifierList.Count; i++)
                    {
                        lanIdentifierString += GetLanIdentifierData(lanIdentifierList[i]);
                        if (i < lanIdentifierList.Count - 1)
                        {
                            // Records are separated by "\n" with none after the last, but each
                            // record spans several lines itself, so a reader must split records on
                            // the "InterfaceGuid: " prefix rather than on newlines alone.
                            lanIdentifierString += "\n";
                        }
                    }
                    result = lanIdentifierString;
                }
                else
                {
                    // With no identifiers, WriteLine prints just an empty line.
                    result = "";
                }

                // Send the output back to the caller
                // We use Console.WriteLine - that is the proper way to return the result in this case
                System.Console.WriteLine(result);
            }
            else
            {
                // Just a simple function to verify if we can process input arguments properly
                for (int i = 0; i < args.Length; i++)
                {
                    // Each argument is echoed on its own line, e.g. "arg[0] = foo".
                    System.Console.WriteLine(string.Format("arg[{0}] = {1}", i, args[i]));
                }
            }
        }

        internal static string GetLanIdentifierData(LanIdentifier lanIdentifier)
        {
            string result = string.Empty;

            // A null entry yields an empty string, which Main still separates with "\n", so it
            // shows up as a blank line.
            if (lanIdentifier == null)
            {
                return result;
            }

            // Guid.ToString gives lowercase hyphenated digits; the upper-casing keeps the output
            // consistent with the MAC hex.
            string lanId = lanIdentifier.NetworkAdapterId.ToString();
            lanId = lanId.ToUpper();

            // Build a string for the interface guid
            result += "InterfaceGuid: " + lanId;

            // Only include infrastructure id if not null
            if (lanIdentifier.InfrastructureId != null)
            {
                // The newline is added only when a chassis line follows, so a record with neither
                // ID is a single line.
                result += "\n";
                var infrastructureIdBytes = lanIdentifier.InfrastructureId.Value;
                var infrastructureIdType = lanIdentifier.InfrastructureId.Type;
                string infrastructureIdString = GetInfrastructureIdValue(infrastructureIdBytes, infrastructureIdType);
                result += infrastructureIdString;
            }

            // Only include port id if not null
            if (lanIdentifier.PortId != null)
            {
                result += "\n";
                var portIdBytes = lanIdentifier.PortId.Value;
                var portIdType = lanIdentifier.PortId.Type;
                string portIdString = GetPortIdValue(portIdBytes, portIdType);
                result += portIdString;
            }

            return result;
        }

        internal static string GetInfrastructureIdValue(IReadOnlyList<byte> infrastructureIdValue, uint type)
        {
            string result = string.Empty;

            switch (type)
            {
                case 1:
                    // 1 = Unknown - just default to Text representation
                case 2:
                    // 2 = Default text string... IEEE 802.1AB-2009 Standard Specification: 
                case 3:
                    // 3 = Interface Alias... IEEE 802.1AB-2009 Standard Specification: 
                case 6:
                    // 6 = Network Address... IEEE 802.1AB-2009 Standard Specification
                case 7:
                    // 7 = Name of device... IEEE 802.1AB-2009 Standard Specification: 
                    result = GetTextValueString(infrastructureIdValue);
                    break;
                // Chassis codes differ from port codes: MAC is 4 here but 3 in GetPortIdValue, and
                // IPv4 is 5 here but 4 there, so the two switches cannot be merged.
                case 4:
                    // 4 = MAC Address... IEEE 802.1AB-2009 Standard Specification
                    result = GetMacAddressString(infrastructureIdValue);
                    break;
                case 5:
                    // 5 = IPv4 Address... IEEE 802.1AB-2009 Standard Specification: 
                    result = GetIpAddressString(infrastructureIdValue);
                    break;
                default:
                    // Default text string
                    result = GetTextValueString(infrastructureIdValue);
                    break;
            }

            return result;
        }

        internal static string GetPortIdValue(IReadOnlyList<byte> portIdValue, uint type)
        {
            string result = string.Empty;

            switch (type)
            {
                case 1:
                    // 1 = Unknown - just default to Text representation
                case 2:
                    // 2 = Default text string... IEEE 802.1AB-2009 Standard Specification: 
                case 5:
                    // 5 = Interface Alias... IEEE 802.1AB-2009 Standard Specification: 
                case 6:
                    // 6 = Network Address... IEEE 802.1AB-2009 Standard Specification
                case 7:
                    // 7 = Name of device... IEEE 802.1AB-2009 Standard Specification: 
                    result = GetTextValueString(portIdValue);
                    break;
                // Port codes 3 and 4 are MAC and IPv4, one lower than the matching chassis codes.
                case 3:
                    // 3 = MAC Address... IEEE 802.1AB-2009 Standard Specification
                    result = GetMacAddressString(portIdValue);
                    break;
                case 4:
                    // 4 = IPv4 Address... IEEE 802.1AB-2009 Standard Specification: 
                    result = GetIpAddressString(portIdValue);
                    break;
                default:
                    // Default text string
                    result = GetTextValueString(portIdValue);
                    break;
            }

            return result;
        }

        internal static string GetTextValueString(IReadOnlyList<byte> byteArray)
        {
            string result = string.Empty;

            foreach (byte b in byteArray)
            {
                // Each byte becomes the char with the same code, e.g. 0x41 gives "A", so
                // multi-byte text comes out as one char per byte.
                result += Convert.ToChar(b).ToString();
            }

            return result;
        }

        internal static string GetMacAddressString(IReadOnlyList<byte> byteArray)
        {
            string result = string.Empty;

            foreach (byte b in byteArray)
            {
                // Two uppercase hex digits per byte with no separator, e.g. {0x00, 0x1A, 0x2B}
                // gives "001A2B"; an empty list gives "".
                result += b.ToString("X2");
            }

            return result;
        }


        internal static string GetIpAddressString(IReadOnlyList<byte> byteArray)
        {
            string result = string.Empty;

            foreach (byte b in byteArray)
            {
                result += (b.ToString() + ".");
            }

            // Remove the extra decimal
            result = result.TrimEnd('.');

            return result;
        }
    }
}
