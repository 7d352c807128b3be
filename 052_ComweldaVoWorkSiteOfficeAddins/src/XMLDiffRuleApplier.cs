/*
 * Translates an XML document using a separate translation document that holds, for each file name,
 * a table of id remappings and an ordered list of edit rules. The constructor reads the
 * translation document once: it builds the per-file oldId-to-newId tables and reads the namespace
 * prefix that rule XPaths use. Translate first rewrites every "id" attribute of the input through
 * that file's table, if it has one. It then fetches the file's rules element and applies each
 * addAttribute, modifyAttribute, deleteAttribute and addElement rule in document order, editing
 * the input document in place and returning it. Each rule is read by a Parse method that rejects
 * it when a required attribute is missing, and it changes nothing when its target isn't found or
 * its guard doesn't hold.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
	/// <summary>
	/// Holds no per-call state beyond the translation data read in the constructor, so one instance
	/// can translate several input documents in turn.
	/// </summary>
	class XMLDiffRuleApplier
	{
		/// <summary>
		/// Carries the optional placement hints of an addElement rule; a null property means that
		/// hint was not given.
		/// </summary>
		private class SiblingInformation
		{
			/// <summary>
			/// The constructor overwrites every field, possibly with null, so these empty-string
			/// defaults are never observed by AppendChildElementPositionally.
			/// </summary>
			string previousSiblingElementName = "";
			string previousSiblingUniqueAttributeName = "";
			string previousSiblingUniqueAttributeValue = "";
			string nextSiblingElementName = "";
			string nextSiblingUniqueAttributeName = "";
			string nextSiblingUniqueAttributeValue = "";

			public SiblingInformation(
				string previousSiblingElementName_,
				string previousSiblingUniqueAttributeName_,
				string previousSiblingUniqueAttributeValue_,
				string nextSiblingElementName_,
				string nextSiblingUniqueAttributeName_,
				string nextSiblingUniqueAttributeValue_)
			{
				previousSiblingElementName = previousSiblingElementName_;
				previousSiblingUniqueAttributeName = previousSiblingUniqueAttributeName_;
				previousSiblingUniqueAttributeValue = previousSiblingUniqueAttributeValue_;
				nextSiblingElementName = nextSiblingElementName_;
				nextSiblingUniqueAttributeName = nextSiblingUniqueAttributeName_;
				nextSiblingUniqueAttributeValue = nextSiblingUniqueAttributeValue_;
			}

			// readonly properties
			public string PreviousSiblingElementName
			{
				get { return previousSiblingElementName; }
			}

			public string PreviousSiblingUniqueAttributeName
			{
				get { return previousSiblingUniqueAttributeName; }
			}

			public string PreviousSiblingUniqueAttributeValue
			{
				get { return previousSiblingUniqueAttributeValue; }
			}

			public string NextSiblingElementName
			{
				get { return nextSiblingElementName; }
			}

			public string NextSiblingUniqueAttributeName
			{
				get { return nextSiblingUniqueAttributeName; }
			}

			public string NextSiblingUniqueAttributeValue
			{
				get { return nextSiblingUniqueAttributeValue; }
			}
		}

		/// <summary>
		/// Keyed by the fileName attribute of each file element; the inner map sends an old id
		/// value to its new id value.
		/// </summary>
		Dictionary<string, Dictionary<string, string>> idTranslations;
		XmlDocument translationDocument;

		const string FILE_ELEMENTNAME = "file";
		const string FILENAME_ATTRIBUTENAME = "fileName";
		const string IDALIGNMENTS_ELEMENTNAME = "idAlignments";
		const string OLDID_ATTRIBUTENAME = "oldId";
		const string NEWID_ATTRIBUTENAME = "newId";

		const string MODIFYATTRIBUTE_ELEMENTNAME = "modifyAttribute";
		const string DELETEATTRIBUTE_ELEMENTNAME = "deleteAttribute";
		const string ADDATTRIBUTE_ELEMENTNAME = "addAttribute";
		const string ADDELEMENT_ELEMENTNAME = "addElement";

		const string NEWNAME_ATTRIBUTENAME = "newName";
		const string ATTRIBUTENAME_ATTRIBUTENAME = "attributeName";
		const string OLDVALUE_ATTRIBUTENAME = "oldValue";
		const string NEWVALUE_ATTRIBUTENAME = "newValue";
		const string ELEMENTXPATH_ATTRIBUTENAME = "elementXpath";
		const string PARENTELEMENTXPATH_ATTRIBUTENAME = "parentElementXpath";
		const string UNIQUEIDENTIFIERATTRIBUTENAME_ATTRIBUTENAME = "uniqueIdentifierAttributeName";
		const string UNIQUEIDENTIFIERATTRIBUTEVALUE_ATTRIBUTENAME = "uniqueIdentifierAttributeValue";

		const string PREVIOUSSIBLINGELEMENTNAME_ATTRIBUTENAME = "previousSiblingElementName";
		const string PREVIOUSSIBLINGUNIQUEATTRIBUTENAME_ATTRIBUTENAME = "previousSiblingUniqueAttributeName";
		const string PREVIOUSSIBLINGUNIQUEATTRIBUTEVALUE_ATTRIBUTENAME = "previousSiblingUniqueAttributeValue";
		const string NEXTSIBLINGELEMENTNAME_ATTRIBUTENAME = "nextSiblingElementName";
		const string NEXTSIBLINGUNIQUEATTRIBUTENAME_ATTRIBUTENAME = "nextSiblingUniqueAttributeName";
		const string NEXTSIBLINGUNIQUEATTRIBUTEVALUE_ATTRIBUTENAME = "nextSiblingUniqueAttributeValue";

		const string GENERIC_NAMESPACE_PREFIX = "ns";
		const string RULESXPATH_FORMAT = "/" + GENERIC_NAMESPACE_PREFIX + ":translations/" + GENERIC_NAMESPACE_PREFIX + ":file[@fileName='{0}']/" + GENERIC_NAMESPACE_PREFIX + ":rules";

		const string PLACEHOLDER_XML_NAMESPACE_ALIAS = "placeholderXmlNamespaceAlias";
		/// <summary>
		/// Read from the translation root's placeholderXmlNamespaceAlias attribute; ApplyRules
		/// binds this prefix to the input root's namespace so rule XPaths can address namespaced
		/// input elements.
		/// </summary>
		private string xpathPlaceholderInTranslations;

		public XMLDiffRuleApplier(XmlDocument translationDocument_)
		{
			translationDocument = translationDocument_;
			// The id tables are built eagerly here, so a malformed translation document fails at
			// construction rather than in Translate.
			idTranslations = CreateIDTranslations(translationDocument);
			// Null when the root lacks the attribute; ApplyRules then passes a null prefix to
			// AddNamespace, which throws, so the attribute is required for Translate to work.
			xpathPlaceholderInTranslations = SafeAttributeGet(translationDocument.DocumentElement, PLACEHOLDER_XML_NAMESPACE_ALIAS);
		}

		/// <summary>
		/// Walks the root's file children, then their idAlignments children, then each alignment
		/// entry, collecting one table per idAlignments element.
		/// </summary>
		private Dictionary<string, Dictionary<string, string>> CreateIDTranslations(XmlDocument translationDocument)
		{
			Dictionary<string, Dictionary<string, string>> idTranslations = new Dictionary<string, Dictionary<string, string>>();

			foreach (XmlNode topLevelNode in translationDocument.DocumentElement.ChildNodes)
			{
				XmlElement topLevelElement = topLevelNode as XmlElement;

				// Name comparison uses the qualified name, so file and idAlignments elements must
				// be unprefixed to be recognised.
				if (topLevelElement != null
					&& topLevelElement.Name.Equals(FILE_ELEMENTNAME))
				{
					// The file name becomes the dictionary key; a null key or a second
					// idAlignments table for the same file name makes the Add below throw.
					string fileName = SafeAttributeGet(topLevelElement, FILENAME_ATTRIBUTENAME);
					foreach (XmlNode idAlignmentsNode in topLevelElement)
					{
						XmlElement idAlignmentsElement = idAlignmentsNode as XmlElement;
						if (idAlignmentsElement != null
							&& idAlignmentsElement.Name.Equals(IDALIGNMENTS_ELEMENTNAME))
						{
							Dictionary<string, string> idAlignments = new Dictionary<string, string>();
							foreach (XmlNode idAlignmentNode in idAlignmentsElement)
							{
								// Non-element children such as comments become null here;
								// SafeAttributeGet then yields null for both ids, and entries
								// without an oldId are skipped.
								XmlElement idAlignmentElement = idAlignmentNode as XmlElement;

								string oldId = SafeAttributeGet(idAlignmentElement, OLDID_ATTRIBUTENAME);
								string newId = SafeAttributeGet(idAlignmentElement, NEWID_ATTRIBUTENAME);

								// Only the first entry for a given oldId is kept; later duplicates
								// are ignored. A present oldId with a missing newId is stored as
								// null, which AlignAttribute treats as no change.
								if (oldId != null && idAlignments.ContainsKey(oldId) == false)
								{
									idAlignments.Add(oldId, newId);
								}
							}

							idTranslations.Add(fileName, idAlignments);
						}
					}
				}
			}

			return idTranslations;
		}

		/// <summary>
		/// The input document itself is modified and returned; no copy is made.
		/// </summary>
		public XmlDocument Translate(XmlDocument inputDocument, string inputDocumentFileName)
		{
			// Ids are aligned before the rules run, so rule XPaths that test @id are evaluated
			// against the new id values.
			XmlDocument documentWithAlignedIds = AlignIds(inputDocument, inputDocumentFileName, "id");
			XmlNodeList rules = GetRules(translationDocument, inputDocumentFileName);
			// AlignIds changed inputDocument in place, so passing inputDocument here applies the
			// rules to the aligned document.
			return ApplyRules(inputDocument, rules);
		}

		/// <summary>
		/// A file name with no id table leaves the document untouched.
		/// </summary>
		private XmlDocument AlignIds(XmlDocument documentToAlign, string documentToAlignFileName, string attributeToAlign)
		{
			if (idTranslations.ContainsKey(documentToAlignFileName))
			{
				Dictionary<string, string> alignmentDictionary = idTranslations[documentToAlignFileName];

				AlignIdsRecursively(documentToAlign.DocumentElement, alignmentDictionary, attributeToAlign);
			}

			return documentToAlign;
		}

		/// <summary>
		/// Depth-first over the element tree; non-element nodes end the descent, and elements are
		/// only ever nested under elements, so every element is visited.
		/// </summary>
		private static void AlignIdsRecursively(XmlNode xmlNode, Dictionary<string, string> alignmentDictionary, string attributeToAlign)
		{
			if (xmlNode.NodeType == XmlNodeType.Element)
			{
				XmlElement xmlElement = (XmlElement)xmlNode;

				XmlAttribute xmlAttributeToTranslate = null;
				try
				{
					// The indexer matches by qualified name and yields null when the attribute is
					// absent.
					xmlAttributeToTranslate = xmlElement.Attributes[attributeToAlign];
				}
				catch
				{
					xmlAttributeToTranslate = null;
				}

				if (xmlAttributeToTranslate != null)
				{
					AlignAttribute(xmlAttributeToTranslate, alignmentDictionary);
				}

				foreach (XmlNode childNode in xmlNode.ChildNodes)
				{
					AlignIdsRecursively(childNode, alignmentDictionary, attributeToAlign);
				}
			}
		}

		/// <summary>
		/// Replaces the attribute value with its mapped value when one exists. For the table {"a1"
		/// to "b7"}, id="a1" becomes "b7" while id="c2" stays "c2".
		/// </summary>
		private static void AlignAttribute(XmlAttribute xmlAttributeToTranslate, Dictionary<string, string> alignmentDictionary)
		{
			string newValue = null;

			try
			{
				// An id absent from the table makes the indexer throw KeyNotFoundException, which
				// is caught and treated as no mapping.
				newValue = alignmentDictionary[xmlAttributeToTranslate.Value];
			}
			catch
			{
				newValue = null;
			}

			if (newValue != null)
			{
				xmlAttributeToTranslate.Value = newValue;
			}
		}

		/// <summary>
		/// Applies the rules in the order they appear, so a later rule sees the effects of earlier
		/// ones, for example an addAttribute aimed at an element that an earlier addElement
		/// created.
		/// </summary>
		private XmlDocument ApplyRules(XmlDocument documentToApplyRules, XmlNodeList rules)
		{
			XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(documentToApplyRules.NameTable);

			// Binds the translation document's placeholder prefix to the input root's namespace,
			// letting rule XPaths such as /p:root/p:item match elements in a default namespace.
			xmlNamespaceManager.AddNamespace(xpathPlaceholderInTranslations, documentToApplyRules.DocumentElement.NamespaceURI);

			// The list holds every child of the rules element; comments and whitespace are skipped
			// by the null check, and unknown rule names fall through all branches and are ignored.
			foreach (XmlNode ruleNode in rules)
			{
				XmlElement ruleElement = ruleNode as XmlElement;

				if (ruleElement != null)
				{
					if (ruleElement.Name.Equals(ADDATTRIBUTE_ELEMENTNAME))
					{
						ProcessAddAttributeRule(documentToApplyRules, ruleElement, xmlNamespaceManager);
					}
					else if (ruleElement.Name.Equals(MODIFYATTRIBUTE_ELEMENTNAME))
					{
						ProcessModifyAttributeRule(documentToApplyRules, ruleElement, xmlNamespaceManager);
					}
					else if (ruleElement.Name.Equals(DELETEATTRIBUTE_ELEMENTNAME))
					{
						ProcessDeleteAttributeRule(documentToApplyRules, ruleElement, xmlNamespaceManager);
					}
					else if (ruleElement.Name.Equals(ADDELEMENT_ELEMENTNAME))
					{
						ProcessAddElementRule(documentToApplyRules, ruleElement, xmlNamespaceManager);
					}
				}
			}

			return documentToApplyRules;
		}

		/// <summary>
		/// Adds an attribute to the first element the rule's XPath selects, only when that element
		/// does not already have an attribute of that name; an existing value is never overwritten.
		/// </summary>
		private void ProcessAddAttributeRule(XmlDocument documentToApplyRule, XmlElement addAttributeElement, XmlNamespaceManager xmlNamespaceManager)
		{
			string newName;
			string newValue;
			string elementXpath;

			if (ParseAddAttributeRule(addAttributeElement, out newName, out newValue, out elementXpath))
			{
				// SelectSingleNode takes the first match in document order; a match that is not an
				// element, such as an attribute node, is ignored.
				XmlNode selectedNode = documentToApplyRule.SelectSingleNode(elementXpath, xmlNamespaceManager);
				XmlElement selectedElement = selectedNode as XmlElement;

				if (selectedElement != null)
				{
					string preExistingValue = SafeAttributeGet(selectedElement, newName);
					if (preExistingValue == null)
					{
						// The attribute is created without a namespace even when the element has
						// one.
						XmlAttribute xmlAttributeToAdd = documentToApplyRule.CreateAttribute(newName);
						xmlAttributeToAdd.Value = newValue;
						selectedElement.Attributes.Append(xmlAttributeToAdd);
					}
				}
			}
		}

		/// <summary>
		/// All three of newName, newValue and elementXpath are required; if any is missing every
		/// out value is null and the rule is skipped.
		/// </summary>
		private bool ParseAddAttributeRule(XmlElement addAttributeElement, out string newName, out string newValue, out string elementXPath)
		{
			string newName_ = SafeAttributeGet(addAttributeElement, NEWNAME_ATTRIBUTENAME);
			string newValue_ = SafeAttributeGet(addAttributeElement, NEWVALUE_ATTRIBUTENAME);
			string elementXpath_ = SafeAttributeGet(addAttributeElement, ELEMENTXPATH_ATTRIBUTENAME);

			bool isValid = false;
			if (newName_ != null && newValue_ != null && elementXpath_ != null)
			{
				isValid = true;
				newName = newName_;
				newValue = newValue_;
				elementXPath = elementXpath_;
			}
			else
			{
				isValid = false;
				newName = null;
				newValue = null;
				elementXPath = null;
			}

			return isValid;
		}

		/// <summary>
		/// Changes an attribute's value only if it currently equals oldValue exactly, with an
		/// ordinal, case-sensitive comparison. With oldValue "10", a current value of "10" becomes
		/// newValue while "12" is left alone.
		/// </summary>
		private void ProcessModifyAttributeRule(XmlDocument documentToApplyRule, XmlElement modifyAttributeElement, XmlNamespaceManager xmlNamespaceManager)
		{
			string elementXpath;
			string attributeName;
			string oldValue;
			string newValue;

			if (ParseModifyAttributeRule(modifyAttributeElement, out elementXpath, out attributeName, out oldValue, out newValue))
			{
				XmlNode selectedNode = documentToApplyRule.SelectSingleNode(elementXpath, xmlNamespaceManager);
				XmlElement selectedElement = selectedNode as XmlElement;

				if (selectedElement != null)
				{
					XmlAttribute xmlAttributeToModify = null;

					try
					{
						xmlAttributeToModify = selectedElement.Attributes[attributeName];
					}
					catch
					{
						xmlAttributeToModify = null;
					}

					if (xmlAttributeToModify != null && xmlAttributeToModify.Value.Equals(oldValue))
					{
						xmlAttributeToModify.Value = newValue;
					}
				}
			}
		}

		/// <summary>
		/// Requires all four rule attributes; an empty string counts as present, only an absent
		/// attribute invalidates the rule.
		/// </summary>
		private bool ParseModifyAttributeRule(XmlElement modifyAttributeElement, out string elementXPath, out string attributeName, out string oldValue, out string newValue)
		{
			string elementXpath_ = SafeAttributeGet(modifyAttributeElement, ELEMENTXPATH_ATTRIBUTENAME);
			string attributeName_ = SafeAttributeGet(modifyAttributeElement, ATTRIBUTENAME_ATTRIBUTENAME);
			string oldValue_ = SafeAttributeGet(modifyAttributeElement, OLDVALUE_ATTRIBUTENAME);
			string newValue_ = SafeAttributeGet(modifyAttributeElement, NEWVALUE_ATTRIBUTENAME);

			bool isValid = false;
			if (elementXpath_ != null && attributeName_ != null && oldValue_ != null && newValue_ != null)
			{
				isValid = true;
				elementXPath = elementXpath_;
				attributeName = attributeName_;
				oldValue = oldValue_;
				newValue = newValue_;
			}
			else
			{
				isValid = false;
				elementXPath = null;
				attributeName = null;
				oldValue = null;
				newValue = null;
			}

			return isValid;
		}

		/// <summary>
		/// Removes the attribute only when its current value equals oldValue, so a value that has
		/// already diverged is kept.
		/// </summary>
		private void ProcessDeleteAttributeRule(XmlDocument documentToApplyRules, XmlElement deleteAttributeElement, XmlNamespaceManager xmlNamespaceManager)
		{
			string elementXpath;
			string attributeName;
			string oldValue;

			if (ParseDeleteAttributeRule(deleteAttributeElement, out elementXpath, out attributeName, out oldValue)
			)
			{
				XmlNode selectedNode = documentToApplyRules.SelectSingleNode(elementXpath, xmlNamespaceManager);
				XmlElement selectedElement = selectedNode as XmlElement;

				if (selectedElement != null)
				{
					XmlAttribute xmlAttribute = null;
					try
					{
						xmlAttribute = selectedElement.Attributes[attributeName];
					}
					catch
					{
						xmlAttribute = null;
					}

					if (xmlAttribute != null)
					{
						if (xmlAttribute.Value.Equals(oldValue))
						{
							selectedElement.Attributes.Remove(xmlAttribute);
						}
					}
				}
			}
		}

		/// <summary>
		/// elementXpath, attributeName and oldValue are all required for the rule to be applied.
		/// </summary>
		private bool ParseDeleteAttributeRule(XmlElement deleteAttributeElement, out string elementXPath, out string attributeName, out string oldValue)
		{
			string elementXpath_ = SafeAttributeGet(deleteAttributeElement, ELEMENTXPATH_ATTRIBUTENAME);
			string attributeName_ = SafeAttributeGet(deleteAttributeElement, ATTRIBUTENAME_ATTRIBUTENAME);
			string oldValue_ = SafeAttributeGet(deleteAttributeElement, OLDVALUE_ATTRIBUTENAME);

			bool isValid = false;

			if (elementXpath_ != null && attributeName_ != null && oldValue_ != null)
			{
				isValid = true;
				elementXPath = elementXpath_;
				attributeName = attributeName_;
				oldValue = oldValue_;
			}
			else
			{
				elementXPath = null;
				attributeName = null;
				oldValue = null;
				isValid = false;
			}

			return isValid;
		}

		/// <summary>
		/// Creates an element under the parent the rule selects, but only when elementXpath selects
		/// nothing, so applying the same rule to an already updated document adds no duplicate.
		/// </summary>
		private void ProcessAddElementRule(XmlDocument documentToApplyRules, XmlElement addElementElement, XmlNamespaceManager xmlNamespaceManager)
		{
			string parentElementXpath;
			string elementXpath;
			string newName;
			string uniqueIdentifierAttributeName;
			string uniqueIdentifierAttributeValue;
			SiblingInformation siblingInformation;

			if (ParseAddElementRule(addElementElement, out parentElementXpath, out elementXpath, out newName, out uniqueIdentifierAttributeName, out uniqueIdentifierAttributeValue, out siblingInformation))
			{
				// The parent must already exist; rules may therefore depend on an earlier
				// addElement having created it.
				XmlNode selectedNodeParent = documentToApplyRules.SelectSingleNode(parentElementXpath, xmlNamespaceManager);
				XmlElement selectedElementParent = selectedNodeParent as XmlElement;

				if (selectedElementParent != null)
				{
					XmlNode selectedNode = documentToApplyRules.SelectSingleNode(elementXpath, xmlNamespaceManager);
					XmlElement selectedElement = selectedNode as XmlElement;

					if (selectedElement == null)
					{
						// The new element takes the namespace of the document root, so
						// placeholder-prefixed XPaths in later rules can select it.
						XmlElement elementToAppend = documentToApplyRules.CreateElement(newName, selectedElementParent.OwnerDocument.DocumentElement.NamespaceURI);

						// The identifying attribute is added only when both its name and value are
						// given; either one alone is ignored.
						if ((uniqueIdentifierAttributeName != null) && (uniqueIdentifierAttributeValue != null))
						{
							XmlAttribute uniqueIdentifierAttribute = documentToApplyRules.CreateAttribute(uniqueIdentifierAttributeName);
							uniqueIdentifierAttribute.Value = uniqueIdentifierAttributeValue;
							elementToAppend.Attributes.Append(uniqueIdentifierAttribute);
						}

						// determines if a sibling was specified, and if so
						// it appends this node appropriately.  Otherwise, it
						// appends it in whatever order it pleases
						AppendChildElementPositionally(selectedElementParent, elementToAppend, siblingInformation);
					}
				}
			}
		}

		/// <summary>
		/// Only parentElementXpath, elementXpath and newName are required; the unique identifier
		/// and every sibling hint may be null and are passed through as such.
		/// </summary>
		private bool ParseAddElementRule(XmlElement addElementElement,
				out string parentElementXpath,
				out string elementXpath,
				out string newName,
				out string uniqueIdentifierAttributeName,
				out string uniqueIdentifierAttributeValue,
				out SiblingInformation siblingInformation)
		{
			string parentElementXpathTmp = SafeAttributeGet(addElementElement, PARENTELEMENTXPATH_ATTRIBUTENAME);
			string elementXpathTmp = SafeAttributeGet(addElementElement, ELEMENTXPATH_ATTRIBUTENAME);
			string newNameTmp = SafeAttributeGet(addElementElement, NEWNAME_ATTRIBUTENAME);
			string uniqueIdentifierAttributeNameTmp = SafeAttributeGet(addElementElement, UNIQUEIDENTIFIERATTRIBUTENAME_ATTRIBUTENAME);
			string uniqueIdentifierAttributeValueTmp = SafeAttributeGet(addElementElement, UNIQUEIDENTIFIERATTRIBUTEVALUE_ATTRIBUTENAME);

			// sibling specifications are completely optional
			string previousSiblingElementNameTmp = SafeAttributeGet(addElementElement, PREVIOUSSIBLINGELEMENTNAME_ATTRIBUTENAME);
			string previousSiblingUniqueAttributeNameTmp = SafeAttributeGet(addElementElement, PREVIOUSSIBLINGUNIQUEATTRIBUTENAME_ATTRIBUTENAME);
			string previousSiblingUniqueAttributeValueTmp = SafeAttributeGet(addElementElement, PREVIOUSSIBLINGUNIQUEATTRIBUTEVALUE_ATTRIBUTENAME);
			string nextSiblingElementNameTmp = SafeAttributeGet(addElementElement, NEXTSIBLINGELEMENTNAME_ATTRIBUTENAME);
			string nextSiblingUniqueAttributeNameTmp = SafeAttributeGet(addElementElement, NEXTSIBLINGUNIQUEATTRIBUTENAME_ATTRIBUTENAME);
			string nextSiblingUniqueAttributeValueTmp = SafeAttributeGet(addElementElement, NEXTSIBLINGUNIQUEATTRIBUTEVALUE_ATTRIBUTENAME);

			// Built before validation; when the rule is invalid this object is discarded and
			// siblingInformation is set to null.
			SiblingInformation siblingInformationTmp = new SiblingInformation(
				previousSiblingElementNameTmp,
				previousSiblingUniqueAttributeNameTmp,
				previousSiblingUniqueAttributeValueTmp,
				nextSiblingElementNameTmp,
				nextSiblingUniqueAttributeNameTmp,
				nextSiblingUniqueAttributeValueTmp);

			bool isValid = false;
			if (parentElementXpathTmp != null && elementXpathTmp != null && newNameTmp != null)
			{
				isValid = true;
				parentElementXpath = parentElementXpathTmp;
				elementXpath = elementXpathTmp;
				uniqueIdentifierAttributeName = uniqueIdentifierAttributeNameTmp;
				uniqueIdentifierAttributeValue = uniqueIdentifierAttributeValueTmp;
				siblingInformation = siblingInformationTmp;
				newName = newNameTmp;
			}
			else
			{
				isValid = false;
				parentElementXpath = null;
				elementXpath = null;
				uniqueIdentifierAttributeName = null;
				uniqueIdentifierAttributeValue = null;
				siblingInformation = null;
				newName = null;
			}

			return isValid;
		}

		/// <summary>
		/// Tries the previous-sibling hint, then the next-sibling hint, and otherwise makes the new
		/// element the first element child of the parent.
		/// </summary>
		private void AppendChildElementPositionally(XmlElement parentElement, XmlElement elementToAppend, SiblingInformation siblingInformation)
		{
			bool elementHasBeenAppended = false;

			if (siblingInformation != null)
			{
				// Finds the first child element with the hinted name; when a unique attribute name
				// and value are both given, same-named children whose value differs are passed
				// over until one matches.
				if (siblingInformation.PreviousSiblingElementName != null)
				{
					foreach (XmlNode childNode in parentElement.ChildNodes)
					{
						XmlElement childElement = childNode as XmlElement;

						if (childElement != null)
						{
							if (childElement.Name.Equals(siblingInformation.PreviousSiblingElementName))
							{
								// Without both unique attribute parts, the first child with the
								// hinted name is used.
								if (siblingInformation.PreviousSiblingUniqueAttributeName != null
									&& siblingInformation.PreviousSiblingUniqueAttributeValue != null
								) {
									string uniqueAttributeValue = SafeAttributeGet(childElement, siblingInformation.PreviousSiblingUniqueAttributeName);
									if ((uniqueAttributeValue != null) && (uniqueAttributeValue.Equals(siblingInformation.PreviousSiblingUniqueAttributeValue))) {
										parentElement.InsertAfter(elementToAppend, childElement);
										elementHasBeenAppended = true;
										break;
									}
								} else {
									parentElement.InsertAfter(elementToAppend, childElement);
									elementHasBeenAppended = true;
									break;
								}
							}
						}
					}
				}

				// Runs whether or not the previous-sibling search placed the element; InsertBefore
				// moves a node that is already in the tree, so a matching next sibling decides the
				// final position.
				if (siblingInformation.NextSiblingElementName != null)
				{
					foreach (XmlNode childNode in parentElement.ChildNodes)
					{
						XmlElement childElement = childNode as XmlElement;

						if (childElement != null)
						{
							if (childElement.Name.Equals(siblingInformation.NextSiblingElementName))
							{
								if (siblingInformation.NextSiblingUniqueAttributeName != null
									&& siblingInformation.NextSiblingUniqueAttributeValue != null
								) {
									string uniqueAttributeValue = SafeAttributeGet(childElement, siblingInformation.NextSiblingUniqueAttributeName);
									if ((uniqueAttributeValue != null) && (uniqueAttributeValue.Equals(siblingInformation.NextSiblingUniqueAttributeValue))) {
										parentElement.InsertBefore(elementToAppend, childElement);
										elementHasBeenAppended = true;
										break;
									}
								} else {
									parentElement.InsertBefore(elementToAppend, childElement);
									elementHasBeenAppended = true;
									break;
								}
							}
						}
					}
				}
			}

			// Fallback: the element goes before the first element child, after any leading text or
			// comment nodes. For <a><!--c--><b/></a> the result is <a><!--c--><new/><b/></a>.
			if (elementHasBeenAppended == false)
			{
				if (parentElement.HasChildNodes)
				{
					foreach (XmlNode childNode in parentElement.ChildNodes)
					{
						XmlElement childElement = childNode as XmlElement;

						if (childElement != null)
						{
							parentElement.InsertBefore(elementToAppend, childElement);
							elementHasBeenAppended = true;
							break;
						}
					}
				}

				// Reached when the parent has no element children at all, for example an empty
				// parent or one with only text.
				if (elementHasBeenAppended == false)
				{
					parentElement.AppendChild(elementToAppend);
				}
			}
		}

		/// <summary>
		/// Returns the live child list of the file's rules element, including non-element children,
		/// which ApplyRules filters out.
		/// </summary>
		private XmlNodeList GetRules(XmlDocument translationDocument, string inputFileName)
		{
			XmlElement translationRoot = translationDocument.DocumentElement;
			XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(translationDocument.NameTable);
			// Binds the ns prefix to the translation root's namespace, so the XPath works whether
			// or not the translation document uses a default namespace.
			xmlNamespaceManager.AddNamespace(GENERIC_NAMESPACE_PREFIX, translationRoot.NamespaceURI);

			// The file name is placed inside a single-quoted XPath literal, so a name containing
			// an apostrophe ends the literal early and yields an invalid expression.
			string rulesXPath = string.Format(RULESXPATH_FORMAT, inputFileName);

			XmlNode rulesNode = translationDocument.SelectSingleNode(rulesXPath, xmlNamespaceManager);
			// The translation document must contain a rules element for this file name; otherwise
			// rulesNode is null and this line throws.
			XmlNodeList rulesNodeList = rulesNode.ChildNodes;

			return rulesNodeList;
		}

		/// <summary>
		/// Returns the attribute's value, or null when the element is null or lacks the attribute;
		/// callers use null to mean "not specified".
		/// </summary>
		private string SafeAttributeGet(XmlElement elementFromWhichToGet, string attributeNameToGet)
		{
			string returnValue = null;

			try
			{
				// A missing attribute makes the indexer return null and reading Value throws; the
				// catch turns that, and a null element, into a null result.
				returnValue = elementFromWhichToGet.Attributes[attributeNameToGet].Value;
			}
			catch
			{
				returnValue = null;
			}
			return returnValue;
		}
	}
}
