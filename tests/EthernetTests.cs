/*
 * Exercises the two Ethernet searches. Advanced find writes a batch file that pings each host of a
 * subnet, then runs arp -a, and lists entries inside both the subnet and the MAC range. Fast find
 * only runs arp -a and filters by MAC range alone. FindInTable makes a folder holding an arp
 * script the current directory while the form runs, so both searches read a fixed table.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Sd560v2Config.Tests
{
    public class EthernetTests
    {
        /// <summary>Runs the advanced find over 127.0.0.0/29 and returns the batch file it wrote.</summary>
        private static string Find(FormDriver driver)
        {
            driver.Get<TextBox>("EthBatchFileName").Text = "find.bat";
            driver.Click(3, "Find");
            driver.WaitFor(() => driver.Get<Label>("EthStatuslabel").Text != "");
            // The batch file is read from the current directory, where the form wrote it under the
            // name typed above.
            return File.ReadAllText(Path.Combine(Directory.GetCurrentDirectory(), "find.bat"));
        }

        [Fact]
        public void AdvancedFindOverLoopbackCompletesWithAnEmptyList()
        {
            using (FormDriver driver = new FormDriver())
            {
                string batch = Find(driver);
                Assert.Equal(6, batch.Split(new string[] { "ping -n 1 -w 100 127.0.0." }, StringSplitOptions.None).Length - 1);
                // The arp -a redirection follows the last ping at once, so the cache is read after
                // every host has been pinged.
                Assert.Contains("ping -n 1 -w 100 127.0.0.6\narp -a > \"", batch);
                Assert.Equal("0 emulator(s) found", driver.Get<Label>("EthStatuslabel").Text);
                Assert.Empty(driver.Get<ListView>("EthIPMACListBox").Items);
            }
        }

        /// <summary>
        /// Clicks the find with an arp in the start folder, found before the stand-in on PATH, that
        /// prints an ARP cache table in Windows' layout; the MAC range ends at 0f-ff-ff-ff-ff-ff.
        /// </summary>
        private static void FindInTable(int tab, string button, Action<FormDriver> check)
        {
            string folder = Path.Combine(FormDriver.Folder, "arptable");
            Directory.CreateDirectory(folder);
            FormDriver.WriteScript(Path.Combine(folder, "arp"), "cat <<EOF\n\nInterface: 127.0.0.1 --- 0x1\n"
                + "  Internet Address      Physical Address      Type\n"
                + "  127.0.0.2             00-11-22-33-44-55     dynamic\n"
                + "  127.0.0.3             1f-11-22-33-44-55     dynamic\n"
                + "  127.0.1.2             00-11-22-33-44-56     static\n"
                + "  127.0.0.4             0A-11-22-33-44-57     static\nEOF");
            string start = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(folder);
            try
            {
                using (FormDriver driver = new FormDriver())
                {
                    driver.Get<TextBox>("endmac1").Text = "0f";
                    driver.Click(tab, button);
                    check(driver);
                }
            }
            finally
            {
                // Restoring in finally keeps the start folder for later tests even when a check
                // throws.
                Directory.SetCurrentDirectory(start);
            }
        }

        private static string[] Column(ListView list, int column)
        {
            // Reads one sub-item per row in list order: column 0 is the MAC, 1 the IP, 2 the IP in
            // hex.
            return list.Items.Cast<ListViewItem>().Select(item => item.SubItems[column].Text).ToArray();
        }

        [Fact]
        public void ListingKeepsTheEntriesInsideSubnetAndMacRange()
        {
            FindInTable(3, "Find", driver =>
            {
                driver.WaitFor(() => driver.Get<Label>("EthStatuslabel").Text != "");
                Assert.Equal("2 emulator(s) found", driver.Get<Label>("EthStatuslabel").Text);
                ListView list = driver.Get<ListView>("EthIPMACListBox");
                // The uppercase 0A entry is kept and shown as printed, so the MAC range compare
                // does not depend on letter case.
                Assert.Equal(new[] { "00-11-22-33-44-55", "0A-11-22-33-44-57" }, Column(list, 0));
                Assert.Equal(new[] { "127.0.0.2", "127.0.0.4" }, Column(list, 1));
                Assert.Equal(new[] { "7f000002", "7f000004" }, Column(list, 2));
            });
        }

        [Fact]
        public void FastFindListsTheMacRangeOfTheArpCacheAlone()
        {
            FindInTable(2, "EthernetFind", driver =>
            {
                driver.WaitFor(() => driver.Get<Label>("EthernetStatuslabel").Text != "");
                Assert.Equal("3 emulator(s) found", driver.Get<Label>("EthernetStatuslabel").Text);
                Assert.Equal(new[] { "127.0.0.2", "127.0.1.2", "127.0.0.4" }, Column(driver.Get<ListView>("EthernetListView"), 1));
                // Fast find's batch file starts with arp -a, with no ping before it.
                Assert.StartsWith("arp -a > ", File.ReadAllText("ethfind.bat"));
            });
        }

        [Fact]
        public void BadSubnetMaskIsRefusedBeforeAnythingRuns()
        {
            using (FormDriver driver = new FormDriver())
            {
                driver.Get<TextBox>("EthBatchFileName").Text = "refused.bat";
                // The changed subnet octet makes the mask invalid, and the queued OK closes the
                // warning.
                driver.Get<TextBox>("subnet1").Text = "254";
                driver.Answer(DialogResult.OK);
                driver.Click(3, "Find");
                // Neither a batch file nor a status text may appear, showing the find stopped
                // before writing or running anything.
                Assert.False(File.Exists("refused.bat"));
                Assert.Equal("", driver.Get<Label>("EthStatuslabel").Text);
            }
        }
    }
}
