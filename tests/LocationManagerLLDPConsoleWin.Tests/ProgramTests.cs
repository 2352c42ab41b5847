using System;
using System.IO;
using Xunit;

namespace LocationManagerLLDPConsoleWin.Tests
{
    /// <summary>
    /// Tests of Program. They share one class so the tests that capture Console don't run in parallel.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Starts the program through its entry point and returns what it wrote to Console.
        /// </summary>
        private static string Run(params string[] args)
        {
            var output = new StringWriter();
            TextWriter consoleOut = Console.Out;
            Console.SetOut(output);
            try
            {
                // The args array is wrapped in an object[] so that it arrives as Main's single
                // string[] parameter rather than being spread into separate arguments.
                typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(consoleOut);
            }
            return output.ToString();
        }

        [Fact]
        public void ReportsEachAdaptersDecodedIdentifiers()
        {
            // One adapter with a MAC chassis ID and a text port ID, one whose neighbour sent neither
            string path = Path.GetTempFileName();
            // Tracing the first LLDPDU: 0207 is type 1 with length 7, holding subtype 04 and six
            // MAC bytes. 0409 is type 2 with length 9, holding subtype 05 and "Gi1/0/24". 0602 is
            // the TTL TLV, and 0000 ends the data.
            File.WriteAllLines(path, new[]
            {
                "3f2504e0-4f89-11d3-9a0c-0305e82c3301 020704001B54C28A000409054769312F302F3234060200780000",
                "7c9e6679-7425-40de-944b-e07fc1f90ae7 060200780000",
            });
            Environment.SetEnvironmentVariable("LLDP_NEIGHBORS", path);
            try
            {
                // The second adapter's neighbour sent neither ID, so only its GUID line is
                // printed.
                Assert.Equal(
                    "InterfaceGuid: 3F2504E0-4F89-11D3-9A0C-0305E82C3301\n001B54C28A00\nGi1/0/24\n" +
                    "InterfaceGuid: 7C9E6679-7425-40DE-944B-E07FC1F90AE7" + Environment.NewLine,
                    Run());
            }
            finally
            {
                // Clearing the variable in the finally block means later tests see no adapters
                // even if the assertion fails.
                Environment.SetEnvironmentVariable("LLDP_NEIGHBORS", null);
                File.Delete(path);
            }
        }

        [Fact]
        public void EchoesArguments()
        {
            Assert.Equal("arg[0] = a" + Environment.NewLine + "arg[1] = b" + Environment.NewLine, Run("a", "b"));
        }

        [Theory]
        [InlineData(4u, "001B54C28A00", "001B54C28A00")]
        [InlineData(5u, "C0A80001", "192.168.0.1")]
        [InlineData(3u, "657468302F31", "eth0/1")]
        public void DecodesInfrastructureIdBySubtype(uint type, string hex, string expected)
        {
            Assert.Equal(expected, Program.GetInfrastructureIdValue(Convert.FromHexString(hex), type));
        }

        [Theory]
        [InlineData(3u, "001B54C28A00", "001B54C28A00")]
        [InlineData(4u, "C0A80001", "192.168.0.1")]
        [InlineData(5u, "657468302F31", "eth0/1")]
        public void DecodesPortIdBySubtype(uint type, string hex, string expected)
        {
            Assert.Equal(expected, Program.GetPortIdValue(Convert.FromHexString(hex), type));
        }

        [Fact]
        public void NoLanIdentifierGivesEmptyString()
        {
            Assert.Equal(string.Empty, Program.GetLanIdentifierData(null));
        }
    }
}
