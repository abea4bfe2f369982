using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace BRARANIX.Plugins.Performance.Script
{
    public class Translator
    {
        private static Translator objInstance = null;

        public static Translator getInstance()
        {
            if (objInstance == null)
                objInstance = new Translator();
            return objInstance;
        }

        //用模板(XSLT)把对象定义转换为脚本
        public XmlDocument ObjDefinitionToXml(string objectDefinitionXml, string templateXml)
        {
            XslCompiledTransform xslt = new XslCompiledTransform();
            xslt.Load(XmlReader.Create(new StringReader(templateXml)));

            XmlDocument outputDoc = new XmlDocument();
            using (XmlWriter output = outputDoc.CreateNavigator().AppendChild())
                xslt.Transform(XmlReader.Create(new StringReader(objectDefinitionXml)), output);
            return outputDoc;
        }
    }
}
