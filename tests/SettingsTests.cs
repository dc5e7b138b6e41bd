/*
 * Checks that typed settings outlive the form: one form gets an editor path, a file name and a
 * number, and is closed; a second form then opens and must show the same values.
 */
using System.Windows.Forms;
using Xunit;

namespace Sd560v2Config.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ConfigurationValuesAreKeptAcrossRuns()
        {
            using (FormDriver first = new FormDriver())
            {
                first.Get<TextBox>("ConfigFileEditor").Text = "/usr/bin/editor";
                first.Get<TextBox>("EthARPFileName").Text = "kept.txt";
                first.Get<NumericUpDown>("DJHighFrequency").Value = 40;
            }
            // Passing true keeps the settings file that the first form left behind. Without it,
            // the second form would start with no settings.
            using (FormDriver second = new FormDriver(true))
            {
                Assert.Equal("/usr/bin/editor", second.Get<TextBox>("ConfigFileEditor").Text);
                Assert.Equal("kept.txt", second.Get<TextBox>("EthARPFileName").Text);
                Assert.Equal(40, second.Get<NumericUpDown>("DJHighFrequency").Value);
            }
        }
    }
}
