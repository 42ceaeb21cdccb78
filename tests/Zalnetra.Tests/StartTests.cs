using System.Windows.Forms;
using Xunit;

namespace Zalnetra.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainFormStartsWithTheShippedDevicesAndProfiles()
        {
            MainForm form = TestApp.Start();
            try
            {
                Assert.Equal("Standard", TestApp.Controller(form).GetProfile("iPod|Standard").GetName());
                Assert.True(form.Visible);
            }
            finally
            {
                form.Close();
            }
        }
    }
}
