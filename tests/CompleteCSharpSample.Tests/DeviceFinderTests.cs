/*
 * Opens the main window, opens the device finder from it and scans, then connects only one checked
 * device. The connector dialog that opens must show that device as connected. The buttons do not
 * return the dialogs they open, so the test finds them through Application.OpenForms.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CompleteCSharpSample.Tests
{
    public class DeviceFinderTests
    {
        private static void Click(Form form, string buttonName)
        {
            ((Button)form.Controls.Find(buttonName, true)[0]).PerformClick();
        }

        private static ListView List(Form form, string listViewName)
        {
            return (ListView)form.Controls.Find(listViewName, true)[0];
        }

        [Fact]
        public void ScanAndConnectOpensConnectedDialogsForTheCheckedDevices()
        {
            DialogMain dialogMain = null;
            DialogDeviceFinder finder = null;
            List<DialogDeviceProxies> opened = null;
            UiThread.Run(delegate ()
            {
                // The main window opens the finder, which scans.
                dialogMain = new DialogMain("", "", "");
                dialogMain.Show();
                Click(dialogMain, "ButtonDeviceFinder");
                // Last picks the finder that this click has just opened.
                finder = Application.OpenForms.OfType<DialogDeviceFinder>().Last();
                Click(finder, "ButtonScan");

                // The list shows the device infos kept in the finder's state.
                ListView devices = List(finder, "ListViewDevices");
                // Each item's Tag holds the StateDeviceInfo it shows; the scan must list both
                // addresses in this order.
                Assert.Equal(new[] { "127.0.0.1", "127.0.0.2" }, devices.Items.Cast<ListViewItem>().Select(item => ((StateDeviceInfo)item.Tag).IPAddress));

                // Connect the second device only.
                List<DialogDeviceProxies> before = Application.OpenForms.OfType<DialogDeviceProxies>().ToList();
                devices.Items[1].Checked = true;
                Click(finder, "ButtonConnect");
                opened = Application.OpenForms.OfType<DialogDeviceProxies>().Except(before).ToList();
            });

            Assert.Single(opened);
            Assert.True(UiThread.WaitFor(delegate ()
            {
                ListView deviceProxies = List(opened[0], "ListViewDeviceProxies");
                // Column 1 holds the address and column 2 the status; the status reads Connected
                // only after the connect completes, so it is polled.
                return deviceProxies.Items.Count == 1 && deviceProxies.Items[0].SubItems[1].Text == "127.0.0.2" && deviceProxies.Items[0].SubItems[2].Text == "Connected";
            }));
            UiThread.Run(delegate () { dialogMain.Close(); });
        }
    }
}
