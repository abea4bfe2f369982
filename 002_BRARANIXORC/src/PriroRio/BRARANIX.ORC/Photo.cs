/*
 * Takes screenshots into TIFF files and asks ORCManager to find text in them. GetText installs the
 * Spy mouse hook and subscribes ObjectSpy_ObjectCaptured. A left-button press and release then
 * mark two corners, OnSpyFinished saves a full-width strip between their heights, and the hook is
 * removed. CaptureImage saves the whole screen and remembers the file name in imgName, which
 * SearchText combines with a folder to choose the file it searches. The single shared instance
 * from getInstance keeps that name and the last found point between calls.
 */
using System;
using MODI;
using System.Drawing;
using BRARANIX.ObjectSpy;
using System.Threading;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace BRARANIX.ORC
{
    public class Photo
    {
        #region Field
        /// <summary>
        /// Standard Windows message codes for left-button press and release, compared with the code
        /// the spy reports.
        /// </summary>
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;

        int num = 5;
        object obj = new object();
        private Point ptStart = Point.Empty;
        private Point ptEnd = Point.Empty;
        /// <summary>
        /// Set once a release is handled, so a further release without a new press does not make a
        /// second selection.
        /// </summary>
        private bool m_isMouseUp = false;
        Spy spy = new Spy();
        string imgPath = "";
        string imgName = "";
        private Point result = Point.Empty;
        AutoResetEvent[] autoResetEvents = new AutoResetEvent[]{ new AutoResetEvent(false)};

        /// <summary>
        /// Bounds of the screen that holds the desktop origin; whole-screen captures use all of it
        /// and strip captures use its width.
        /// </summary>
        private Rectangle bounds = Screen.GetBounds(Screen.GetBounds(Point.Empty));
        #endregion

        #region Constructors
        public Photo() { }
        #endregion
        private static Photo objInstance = null;

        #region Method
        public static Photo getInstance()
        {
            if (objInstance == null)
                objInstance = new Photo();
            return objInstance;
        }
        public string GetText(string path)
        {
            imgPath = path;
            spy.Hook();
            spy.ObjectCaptured += new Spy.ObjectCapturedEventHandler(ObjectSpy_ObjectCaptured);
            return "";
        }

        public Point SearchText(string text)
        {
            return SearchText(text, Util.INIT_PATH);
        }

        public Point SearchText(string text, string imgPath)
        {
            // An empty imgName means CaptureImage has not run on this instance, so the default
            // file name is used.
            string tifPath = imgPath + (imgName != string.Empty ? imgName : Util.INIT_IMGNAME);

            object[] searchParams = new object[]{
                0,
                tifPath,
                text
            };
            SearchEachText(searchParams);
            return result;
        }
        private void SearchEachText(object obj)
        {
            object[] objParams = (object[])obj;

            int nIndex = (int)objParams[0];

            string tifPath = (string)objParams[1];
            string text = (string)objParams[2];

            // The point is kept in result, which SearchText returns; Point.Empty means no match or
            // failed recognition.
            result = ORCManager.getInstance().bReadOCRByMODIAXCtrl2(tifPath, text);
        }

        void ObjectSpy_ObjectCaptured(int nCode, Point point)
        {
            if (nCode == WM_LBUTTONDOWN)
            {
                ptStart = point;
                m_isMouseUp = false;
            }

            if (nCode == WM_LBUTTONUP)
            {
                if (!m_isMouseUp)
                {
                    // Min and max put the corners in top-left, bottom-right order whichever way
                    // the mouse was dragged, so a press at (300, 400) and a release at (100, 250)
                    // give (100, 250) to (300, 400).
                    int newPtStartX = Math.Min(ptStart.X, point.X);
                    int newPtStartY = Math.Min(ptStart.Y, point.Y);
                    int newPtEndX = Math.Max(ptStart.X, point.X);
                    int newPtEndY = Math.Max(ptStart.Y, point.Y);

                    ptStart = new Point(newPtStartX, newPtStartY);
                    ptEnd = new Point(newPtEndX, newPtEndY);

                    OnSpyFinished();
                }
                m_isMouseUp = true;
                spy.Unhook();
            }
        }

        public void OnSpyFinished()
        {
            int selHeight = Math.Abs(ptEnd.Y - ptStart.Y);
            int locY = Math.Min(ptStart.Y, ptEnd.Y);

            // Only the vertical extent of the drag is used, and the strip spans the screen width
            // from x = 0. A press and release at the same height give zero height, so nothing is
            // saved.
            Rectangle selrectangle = new Rectangle(0, locY, bounds.Width, selHeight);

            if (!(selrectangle.Width <= 0 || selrectangle.Height <= 0))
            {
                // This local name hides the field, so SearchText keeps looking for the file chosen
                // by CaptureImage rather than this strip.
                string imgName = "_.tif";
                string imgSavePath = imgPath + imgName;

                CaptureImage(selrectangle.Location, Point.Empty, selrectangle, imgSavePath);
            }

        }
        
        public void CaptureImage() {
            CaptureImage(Util.INIT_PATH, Util.INIT_IMGNAME);
        }
        public void CaptureImage(string imgPath, string imgName) {
            if (imgPath == "")
                imgPath = Util.INIT_PATH;
            if (imgName == "")
                imgName = Util.INIT_IMGNAME;
            this.imgName = imgName;
            string imgSavePath = imgPath + imgName;

            CaptureImage(Point.Empty, Point.Empty, bounds, imgSavePath);

        }
        private void CaptureImage(Point SourcePoint, Point DestinationPoint, Rectangle SelectionRectangle, string FilePath)
        {
            // The bitmap is sized to the selection, filled from the screen starting at
            // SourcePoint, and written as TIFF to FilePath.
            using (Bitmap temp = new Bitmap(SelectionRectangle.Width, SelectionRectangle.Height))
            {
                using (var g = Graphics.FromImage(temp))
                    g.CopyFromScreen(SourcePoint, DestinationPoint, SelectionRectangle.Size);

                temp.Save(FilePath, ImageFormat.Tiff);
            }
        }
        #endregion
    }
}
