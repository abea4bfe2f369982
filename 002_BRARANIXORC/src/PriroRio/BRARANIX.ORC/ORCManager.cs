/*
 * Runs MODI optical character recognition on image files and either returns the recognized words
 * as one string or finds a phrase and returns the pixel point at its middle. The single shared
 * instance from getInstance keeps the last recognized document in IDobj. It also keeps
 * sOCRFileKey, the file path joined with its last write time, so repeated searches on an unchanged
 * file skip the slow recognition step. Reset closes that cached document and clears the key so the
 * next search recognizes again, while bReadOCRByMODI uses its own local document and leaves the
 * cache alone.
 */
using System;
using MODI;
using System.Drawing;
using System.IO;
using BRARANIX.Log;

namespace BRARANIX.ORC
{
    public class ORCManager
    {
        public ORCManager() { }
        object obj = new object();

        /// <summary>
        /// Cached recognized document reused by bReadOCRByMODIAXCtrl2 while sOCRFileKey still
        /// matches; null means the next search must run recognition.
        /// </summary>
        public IDocument IDobj=null;
        private static ORCManager objInstance = null;

        /// <summary>
        /// Path plus last-write ticks of the file that IDobj was recognized from; emptied by Reset.
        /// </summary>
        public string sOCRFileKey = "";
        public static ORCManager getInstance()
        {
            if (objInstance == null)
                objInstance = new ORCManager();
            return objInstance;
        }
        public void Reset()
        {
            sOCRFileKey = "";
            if (IDobj != null)
            {
                // Close(false) releases the document without saving it before the reference is
                // dropped.
                IDobj.Close(false);
                IDobj = null;
            }
        }

        /// <summary>
        /// Recognizes only the first image of the file and returns its words in layout order, each
        /// followed by one space, so the words "Save" and "As" give "Save As ". The local IDobj
        /// hides the field, so this call neither uses nor replaces the cached document.
        /// </summary>
        public string bReadOCRByMODI(string csFilePath)
        {
            //创建图像操作对象
            IDocument IDobj = null;
            ILayout ILayoutObj = null;
            IImage IImageObj = null;
            IWords IWordsObj = null;
            IWord IWordObj = null;
            String showString = "";

            IDobj = new Document();

            //添加图像文件到IDocument对象
            IDobj.Create(csFilePath);
            //对图像进行识别
            IDobj.OCR((MiLANGUAGES)2061, true, true);
            Int64 countObj = 0;
            int pageObj = 0;
            countObj = IDobj.Images.Count;
            IImageObj = (IImage)IDobj.Images[pageObj];
            ILayoutObj = IImageObj.Layout;
            Int64 allObj = 0;
            allObj = ILayoutObj.NumWords;

            IWordsObj = ILayoutObj.Words;
            allObj = IWordsObj.Count;

            //遍历图像中所有单词
            for (int j = 0; j < allObj; j++)
            {
                IWordObj = (IWord)IWordsObj[j];
                String sWord = IWordObj.Text;
                showString += sWord;
                showString += " ";
            }

            IImageObj = null;
            ILayoutObj = null;
            IWordsObj = null;
            IWordObj = null;
            IDobj=null;

            return showString;
        }

        public Point bReadOCRByMODIAXCtrl2(string csFilePath,string searchText)
        {
            //创建图像操作对象
            ILayout ILayoutObj = null;
            IImage IImageObj = null;
            IWords IWordsObj = null;
            IWord IWordObj = null;
            IMiRects IMiRectsObj = null ;
            IMiRect IMiRectObj = null;
            string showString = "";

            Int64 ItemTop = 0;
            Int64 ItemLeft = 0;
            Int64 ItemBottom = 0;
            Int64 ItemRight = 0;

            Int64 UnitTop = 0;
            Int64 UnitLeft = 0;
            Int64 UnitBottom = 0;
            Int64 UnitRight = 0;
            Int64 IconX = 0;
            Int64 IconY = 0;
            
            Point result = Point.Empty;
            try
            {
                // Tying the key to the write time means a screenshot saved again under the same
                // name forces new recognition.
                string sFileKey = csFilePath + File.GetLastWriteTimeUtc(csFilePath).Ticks;
                //如果IDobj对象没发生过改变
                if (!(IDobj == null || !sFileKey.Equals(sOCRFileKey)))
                {
                    //则没必要重新创建IDocument对象
                }
                else
                {
                    IDobj = new Document();

                    try
                    {
                        //添加图像文件到IDocument对象
                        IDobj.Create(csFilePath);
                        //对图像进行识别
                        IDobj.OCR(MiLANGUAGES.miLANG_CHINESE_SIMPLIFIED, true, true);
                        // The key is stored only after OCR succeeds, so a failed attempt leaves
                        // nothing that could match later.
                        sOCRFileKey = sFileKey;
                    }
                    catch (Exception e)
                    {
                        // On a recognition failure the half-built document is closed and dropped,
                        // and Point.Empty is returned, the same value as no match.
                        LogService.Write(e.ToString());
                        IDobj.Close(false);
                        IDobj = null;

                        return result;
                    }
                }
                
                Int64 countObj = 0;
                int pageObj = 0;
                countObj = IDobj.Images.Count;
                // All pages are scanned, and the break below leaves only the word loop, so a match
                // on a later page replaces a point found earlier.
                for (pageObj = 0; pageObj < countObj; pageObj++)
                {
                    IImageObj = (IImage)IDobj.Images[pageObj];
                    ILayoutObj = IImageObj.Layout;
                    Int64 allObj = 0;
                    allObj = ILayoutObj.NumWords;
                    IWordsObj = ILayoutObj.Words;
                    allObj = IWordsObj.Count;
                    //遍历图像中所有单词
                    for (int j = 0; j < allObj; j++)
                    {
                        
                        IWordObj = (IWord)IWordsObj[j];
 
                        string sWord = IWordObj.Text;
                        
                        
                        // Words are matched as fragments of searchText and joined without spaces.
                        // A word found at index 0 starts a new candidate and records the corners
                        // of its first rectangle. A word found elsewhere extends a candidate
                        // already started, and a word not found at all discards it.
                        int isFind = searchText.IndexOf(sWord);
                        if (isFind != -1)
                        {
                            
                            if (isFind == 0)
                            {
                                showString = "";
                                
                                //获取坐标
                                IMiRectsObj = IWordObj.Rects;
                                Int64 c = IMiRectsObj.Count;
                                if (c > 0)
                                {
                                    IMiRectObj = (IMiRect)IMiRectsObj[0];
                                    ItemTop = IMiRectObj.Top;
                                    ItemLeft = IMiRectObj.Left;
                                    ItemBottom = IMiRectObj.Bottom;
                                    ItemRight = IMiRectObj.Right;
                                }

                                showString += sWord;
                            }
                            else
                            {
                                
                                if (showString == "")
                                    continue;

                                showString += sWord;
                            }

                            // When the joined words equal searchText, the point is the middle of
                            // the box from the first word's top-left to this last word's
                            // bottom-right. For searchText "OpenFile" with words "Open" (Left 100,
                            // Top 40) and "File" (Right 220, Bottom 60), the result is
                            // ((100+220)/2, (40+60)/2) = (160, 50). A single word equal to
                            // searchText uses its own rectangle for both corners.
                            if (showString.Equals(searchText))
                            {
                                //提取单词的编辑状态

                                IMiRectsObj = IWordObj.Rects;
                                Int64 c = IMiRectsObj.Count;
                                if (c > 0)
                                {
                                    IMiRectObj = (IMiRect)IMiRectsObj[0];
                                    UnitTop = IMiRectObj.Top;
                                    UnitLeft = IMiRectObj.Left;
                                    UnitBottom = IMiRectObj.Bottom;
                                    UnitRight = IMiRectObj.Right;
                                    IconX = (ItemLeft + UnitRight) / 2;
                                    IconY = (ItemTop + UnitBottom) / 2;
                                }
                                // If this word has no rectangle, IconX and IconY keep whatever
                                // values they already held, starting at 0.
                                result.X = (int)IconX;
                                result.Y = (int)IconY;
                                break;
                            }
                        }
                        else
                            showString = "";
                    }


                    IWordObj = null;
                    //优化资源耗费
                    IWordsObj = null;
                    ILayoutObj = null;
                    IImageObj = null;
                }
                ILayoutObj = null;
                IImageObj = null;
                IWordsObj = null;
                IWordObj = null;
            }
            catch (InvalidCastException ex)
            {
                throw ex;
            }

            return result;
        }
    }
}
