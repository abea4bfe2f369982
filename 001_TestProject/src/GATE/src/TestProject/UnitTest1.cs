/*
 * Tests that the translator turns each /Screen/Object in the definition file into a /Script/Step,
 * keeping the same order, name, type and text. It loads both input files, saves the result to
 * XML/1.xml, reloads it and compares flattened strings.
 */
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
            // Relative paths resolve against the test run's working directory.
            DefDoc.Load("XML/ObjectDefinition.xml");
            XmlDocument TmpDoc = new XmlDocument();
            TmpDoc.Load("XML/Template.xml");
            XmlDocument OutputDoc = BRARANIX.Plugins.Performance.Script.Translator.getInstance().ObjDefinitionToXml(DefDoc.OuterXml, TmpDoc.OuterXml);
            OutputDoc.Save("XML/1.xml");

            XmlDocument SavedDoc = new XmlDocument();
            // Reloading checks what reached disk, not only the in-memory document.
            SavedDoc.Load("XML/1.xml");
            // Each element adds "name|type|text;". For example, one object Btn/button/OK gives
            // "Btn|button|OK;", so count, order and values must all match. A missing attribute
            // contributes an empty string.
            string expected = "", actual = "";
            foreach (XmlElement obj in DefDoc.SelectNodes("/Screen/Object"))
                expected += obj.GetAttribute("name") + "|" + obj.GetAttribute("type") + "|" + obj.GetAttribute("text") + ";";
            foreach (XmlElement step in SavedDoc.SelectNodes("/Script/Step"))
                actual += step.GetAttribute("object") + "|" + step.GetAttribute("type") + "|" + step.GetAttribute("text") + ";";
            Assert.AreEqual(expected, actual);
        }
    }
}
