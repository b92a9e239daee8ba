/*
 * Runs the real USBDriver with no matching device attached: Connect fails, the driver stays
 * disconnected and Send returns -1.
 */
using PelreNor.Models;
using Xunit;

namespace PelreNor.Tests
{
    public class USBDriverTests
    {
        [Fact]
        public void ConnectFindsNoKeyboardThatIsNotAttached()
        {
            var driver = new USBDriver();

            Assert.False(driver.Connect(0, new[] { 22 }, "mi_00"));
            Assert.False(driver.IsConnected);
            Assert.Equal(-1, driver.Send(new byte[ConstDefinition.BufferSizeUSB], 100));
        }
    }
}
