using Microsoft.VisualStudio.TestTools.UnitTesting;
using System.Xml;

namespace TestProject
{
    [TestClass]
    public class UnitTest1
    {
        public UnitTest1()
        {
        }

        private TestContext testContextInstance;

        /// <summary>
        ///获取或设置测试上下文，该上下文提供
        ///有关当前测试运行及其功能的信息。
        ///</summary>
        public TestContext TestContext
        {
            get
            {
                return testContextInstance;
            }
            set
            {
                testContextInstance = value;
            }
        }

        [TestMethod]
        public void TestMethod1()
        {
            XmlDocument DefDoc = new XmlDocument();
            DefDoc.Load("D:\\Projects\\Alldaytest2\\GATE\\XML\\ObjectDefinition.xml");
            XmlDocument TmpDoc = new XmlDocument();
            TmpDoc.Load("D:\\Projects\\Alldaytest2\\GATE\\XML\\Template.xml");
            XmlDocument OutputDoc = BRARANIX.Plugins.Performance.Script.Translator.getInstance().ObjDefinitionToXml(DefDoc.OuterXml, TmpDoc.OuterXml);
            OutputDoc.Save("D:\\Projects\\Alldaytest2\\GATE\\XML\\1.xml");
        }
    }
}
