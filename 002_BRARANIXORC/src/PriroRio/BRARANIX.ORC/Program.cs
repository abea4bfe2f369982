/*
 * Starts the drag-to-capture mouse hook and keeps running until Enter is pressed.
 */
using System;

namespace BRARANIX.ORC
{
    class Program
    {
        public static void Main(String[] args)
        {
            string path = Util.INIT_PATH;

            //初始化识别截图
            Photo.getInstance().GetText(path);

            Console.ReadLine();
        }
    }
}
