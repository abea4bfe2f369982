using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BRARANIX.ORC;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace TestProject
{
    //在Xvfb的屏幕上运行 (xvfb-run)
    [TestClass]
    public class ORCTest
    {
        private static readonly string dir = AppDomain.CurrentDomain.BaseDirectory + "/";

        private static Form ShowText(string text)
        {
            Form form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(50, 150), Size = new Size(700, 300), BackColor = Color.White };
            form.Controls.Add(new Label { Text = text, AutoSize = true, Location = new Point(30, 60), Font = new Font("DejaVu Sans", 28) });
            form.Show();
            for (int i = 0; i < 10; i++)
            {
                form.Refresh();
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return form;
        }

        [TestMethod]
        public void SearchTextGivesTheMiddleOfTextOnTheScreen()
        {
            using (Form form = ShowText("Order Submit Quickly"))
            {
                Label label = (Label)form.Controls[0];
                Rectangle bounds = form.RectangleToScreen(label.Bounds);
                Photo.getInstance().CaptureImage(dir, "search.tif");

                Point point = Photo.getInstance().SearchText("OrderSubmit", dir);
                Assert.AreEqual(bounds.X + TextRenderer.MeasureText("Order Submit", label.Font).Width / 2, point.X, 15);
                Assert.AreEqual(bounds.Y + bounds.Height / 2, point.Y, 10);
                Assert.AreEqual(Point.Empty, Photo.getInstance().SearchText("Nowhere", dir));
                Assert.AreEqual(Point.Empty, Photo.getInstance().SearchText("OrderQuickly", dir));
            }
        }

        [TestMethod]
        public void SearchTextLogsAndGivesEmptyWhenOCRFails()
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BRARANIX.log");
            File.Delete(log);
            Photo.getInstance().CaptureImage(dir, "missing.tif");
            File.Delete(dir + "missing.tif");

            Assert.AreEqual(Point.Empty, Photo.getInstance().SearchText("Order", dir));
            StringAssert.Contains(File.ReadAllText(log), "missing.tif");
        }

        [TestMethod]
        public void ReadOCRByMODIReadsEveryWordAndReadsANewCaptureAgain()
        {
            string path = dir + "words.tif";
            using (ShowText("Alpha Beta Gamma"))
                Photo.getInstance().CaptureImage(dir, "words.tif");
            Assert.AreEqual("Alpha Beta Gamma ", ORCManager.getInstance().bReadOCRByMODI(path));
            Assert.AreNotEqual(Point.Empty, ORCManager.getInstance().bReadOCRByMODIAXCtrl2(path, "Beta"));

            using (ShowText("Delta"))
                Photo.getInstance().CaptureImage(dir, "words.tif");
            Assert.AreNotEqual(Point.Empty, ORCManager.getInstance().bReadOCRByMODIAXCtrl2(path, "Delta"));
            Assert.AreEqual(Point.Empty, ORCManager.getInstance().bReadOCRByMODIAXCtrl2(path, "Beta"));
        }

        [TestMethod]
        public void GetTextSavesTheBandDraggedByMouse()
        {
            string band = dir + "_.tif";
            File.Delete(band);
            Photo.getInstance().GetText(dir);
            Process.Start("xdotool", "mousemove 20 100 mousedown 1 sleep 0.2 mousemove 300 180 sleep 0.2 mouseup 1").WaitForExit();
            for (int i = 0; i < 50 && !File.Exists(band); i++)
                Thread.Sleep(100);
            Thread.Sleep(500);

            using (Image image = Image.FromFile(band))
            {
                Assert.AreEqual(80, image.Height);
                Assert.AreEqual(Screen.PrimaryScreen.Bounds.Width, image.Width);
            }
        }
    }
}
