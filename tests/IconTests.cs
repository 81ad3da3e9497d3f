/*
 * Checks that each listed icon loads as a resource scoped to the process type's namespace and is
 * 16 pixels wide.
 */
using System.Drawing;
using TellaVio.TimerSwitchOff;
using Xunit;

namespace TimerSwitchOff.Tests
{
    public class IconTests
    {
        [Theory]
        [InlineData("_power.ico")]
        [InlineData("_Vertical.ico")]
        public void TrayIconLoadsFromTheProgramsResources(string name)
        {
            using (var icon = new Icon(typeof(process), name))
                Assert.Equal(16, icon.Width);
        }
    }
}
