using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Xunit;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>
    /// The translation of a ribbon file of the earlier add-in (Connect.GetCustomUI): ids aligned, then the rules
    /// applied in order, through the add-in's own XMLDiffRuleApplier (internal, reached by reflection).
    /// </summary>
    public class XMLDiffRuleApplierTests
    {
        const string Ribbon =
            "<customUI xmlns='http://schemas.microsoft.com/office/2006/01/customui' onLoad='Old'>" +
            "<ribbon><tabs><tab id='oldTab'><group id='g'><button id='a'/><button id='c'/></group></tab></tabs></ribbon></customUI>";

        static XmlDocument Translate(string rules, string fileName = "WordInvolvedMode16UI.xml",
            string alignments = "<idAlignment oldId='oldTab' newId='Jaldenex.WorkSiteTab'/>")
        {
            var translations = new XmlDocument();
            translations.LoadXml(
                "<translations xmlns='urn:t' placeholderXmlNamespaceAlias='p'>" +
                "<file fileName='WordInvolvedMode16UI.xml'><idAlignments>" + alignments + "</idAlignments>" +
                "<rules>" + rules + "</rules></file></translations>");
            Type applierType = typeof(Com.weldaVo.WorkSiteOfficeAddins.Connect).Assembly.GetType("Com.weldaVo.WorkSiteOfficeAddins.XMLDiffRuleApplier", true);
            object applier = Activator.CreateInstance(applierType, translations);
            var input = new XmlDocument();
            input.LoadXml(Ribbon);
            try
            {
                return (XmlDocument)applierType.GetMethod("Translate").Invoke(applier, new object[] { input, fileName });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        static XmlNamespaceManager Ns(XmlDocument doc)
        {
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("c", "http://schemas.microsoft.com/office/2006/01/customui");
            return ns;
        }

        [Fact]
        public void Translate_AlignsIdsThenAppliesTheRulesAgainstTheNewIds()
        {
            XmlDocument result = Translate(
                "<addAttribute elementXpath=\"//p:tab[@id='Jaldenex.WorkSiteTab']\" newName='label' newValue='WorkSite'/>" +
                "<addElement parentElementXpath=\"//p:group[@id='g']\" elementXpath=\"//p:button[@id='b']\" newName='button'" +
                " uniqueIdentifierAttributeName='id' uniqueIdentifierAttributeValue='b'" +
                " previousSiblingElementName='button' previousSiblingUniqueAttributeName='id' previousSiblingUniqueAttributeValue='a'/>");

            XmlElement tab = (XmlElement)result.SelectSingleNode("//c:tab", Ns(result));
            Assert.Equal("Jaldenex.WorkSiteTab", tab.GetAttribute("id"));
            Assert.Equal("WorkSite", tab.GetAttribute("label"));
            XmlNodeList buttons = result.SelectNodes("//c:group/c:button", Ns(result));
            Assert.Equal(new[] { "a", "b", "c" }, new[] { ((XmlElement)buttons[0]).GetAttribute("id"), ((XmlElement)buttons[1]).GetAttribute("id"), ((XmlElement)buttons[2]).GetAttribute("id") });
        }

        [Fact]
        public void Translate_ChangesAnAttributeOnlyFromItsExpectedValueAndNeverOverwritesOnAdd()
        {
            XmlDocument result = Translate(
                "<modifyAttribute elementXpath='/p:customUI' attributeName='onLoad' oldValue='NotThere' newValue='X'/>" +
                "<addAttribute elementXpath='/p:customUI' newName='onLoad' newValue='Y'/>" +
                "<deleteAttribute elementXpath=\"//p:button[@id='c']\" attributeName='id' oldValue='c'/>");

            Assert.Equal("Old", result.DocumentElement.GetAttribute("onLoad"));
            Assert.Equal(1, result.SelectNodes("//c:button[@id]", Ns(result)).Count);
        }

        [Fact]
        public void Translate_AlignsIdsWhenTheAlignmentsHoldAComment()
        {
            XmlDocument result = Translate("", alignments: "<!-- the tab --><idAlignment oldId='oldTab' newId='Jaldenex.WorkSiteTab'/>");

            Assert.Equal("Jaldenex.WorkSiteTab", ((XmlElement)result.SelectSingleNode("//c:tab", Ns(result))).GetAttribute("id"));
        }

        [Fact]
        public void Translate_FileWithoutRulesSectionFails()
        {
            Assert.Throws<NullReferenceException>(() => Translate("", "ExcelInvolvedMode16UI.xml"));
        }

        [Fact]
        public void ShippedTranslationRules_GiveALegacyRibbonTheAddinsCallbacks()
        {
            Assembly addin = typeof(Com.weldaVo.WorkSiteOfficeAddins.Connect).Assembly;
            var translations = new XmlDocument();
            using (Stream s = addin.GetManifestResourceStream("Com.weldaVo.WorkSiteOfficeAddins.RibbonConfigTranslation16.xml"))
                translations.Load(s);
            Type applierType = addin.GetType("Com.weldaVo.WorkSiteOfficeAddins.XMLDiffRuleApplier", true);
            object applier = Activator.CreateInstance(applierType, translations);
            var input = new XmlDocument();
            input.LoadXml("<customUI xmlns='http://schemas.microsoft.com/office/2006/01/customui'><ribbon/></customUI>");

            var result = (XmlDocument)applierType.GetMethod("Translate").Invoke(applier, new object[] { input, "WordInvolvedCorporateMode16UI.xml" });

            Assert.Equal("OnRibbonLoaded", result.DocumentElement.GetAttribute("onLoad"));
            Assert.Equal("getImages", result.DocumentElement.GetAttribute("loadImage"));
        }
    }
}
