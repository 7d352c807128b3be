using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;


namespace Jaldenex.Worksite.Common.OLELink
{
	// Interface declaration and GUID.
	/// <summary>
	///		Public COM interface IWSCompoundDocument
	/// </summary>
	[Guid("D3799885-DD5E-440f-A78E-0ED3837B0AA1")]
	[ComVisible(true)]
	public interface IWSCompoundDocument
	{
		IWSLinks WorkSiteLinks{ get; }

		bool OpenXMLPackage { get; }

		FileFormat FileFormat { get; }

		void Open(string path, bool readWriteMode);

		void Close();
	}

	// Interface declaration and GUID.
	/// <summary>
	///		Public COM interface IWSLink
	/// </summary>
	[Guid("221BF794-A058-4b31-AA6E-0040438953F4")]
	[ComVisible(true)]
	public interface IWSLink
	{
		string Location { get; set; }
		string ID { get; set; }
		bool Version { get; set; }
	}

	// Interface declaration and GUID.
	/// <summary>
	///		Public COM interface IWSLinkStream
	/// </summary>
	[Guid("8E2A5468-5EDC-40e7-87E7-0FEACC64EF1B")]
	[ComVisible(true)]
	public interface IWSLinkStream
	{
		string Stream { get; set; }
	}

	// Interface declaration and GUID.
	/// <summary>
	///		Public COM interface IWSLinks
	/// </summary>
	[Guid("C1B1A951-40D3-4064-ACE7-5C4EE6AD23E0")]
	[ComVisible(true)]
	public interface IWSLinks
	{
		IWSLink Add(string location, string id, bool version);
		int Count{ get; }
		void Clear();
		IWSLink ItemByIndex(int index);
		void RemoveAt(int index);
		System.Collections.IEnumerator GetEnumerator();
	}

	// Enum declaration and GUID.
	/// <summary>
	///		Enumeration of possible types of compound documents
	/// </summary>
	[Guid("E1F7DD22-B3F0-407d-9045-FDEA8026FB6E")]
	[ComVisible(true)]
	public enum FileFormat
	{
		Unknown,
		Excel,
		Word,
		PPT
	}

	[Guid("7FAC8A14-A81C-4b76-A8E3-B6EB06CBAE63")]
	[ProgId("Jaldenex.Worksite.Common.OLELink.CompoundDocument.1")]
	[Serializable]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class WSCompoundDocument : IWSCompoundDocument, IWSLinkStream
	{
		/// <!--CONSTANTS-->
		private const string WORKSITELINKS_REL_ID = "Com.Jaldenex.Worksite.OLELink.WorksiteLinks";
		private const string PREFIX = "im";
		private const string NAMESPACE = "http://www.links.example/WorkSite";
		/// <!--MEMBERS / FIELDS-->
		private WSLinks mLinks = null;
		private FileFormat mFormat;
		private OpenXmlPart mOpenXmlMainPart = null;
		private OpenXmlPackage mOpenXmlPackage = null;
		private bool mReadWriteMode = false;
		private string mLinkStream = null;

		/// <!--PROPERTIES-->
		public IWSLinks WorkSiteLinks
		{
			get
			{
				if (mLinks == null)
				{
					// The collection is created on first access, so links can be added before or
					// without Open.
					mLinks = new WSLinks();
				}

				return mLinks;
			}
		}

		/// <!--***MUST BE CALLED AFTER OPEN COMMAND, O.W. WILL STILL BE UNKNOWN***-->
		public bool OpenXMLPackage
		{
			get
			{
				// This stays false until Open has succeeded with one of the three document types.
				return (FileFormat != FileFormat.Unknown);
			}
		}

		/// <!--***MUST BE CALLED AFTER OPEN COMMAND, O.W. WILL STILL BE UNKNOWN***-->
		public FileFormat FileFormat
		{
			get
			{
				return mFormat;
			}
		}

		/// <!--FUNCTIONS-->
		public void Open(string path, bool readWriteMode)
		{
			//save r/w status
			mReadWriteMode = readWriteMode;

			WordprocessingDocument wp = null;
			PresentationDocument ppt = null;
			SpreadsheetDocument xls = null;

			//determine file type and extract links stream
			//word
			try
			{
				// Word, Excel and PowerPoint are tried in that order, and the first SDK type that
				// opens the file wins. If all three fail, the format stays Unknown, no main part
				// is set, and Initialize reads nothing.
				wp = WordprocessingDocument.Open(path, readWriteMode);
				if (wp != null)
				{
					mFormat = FileFormat.Word;
					mOpenXmlMainPart = wp.MainDocumentPart;
					mOpenXmlPackage = wp;
				}
			}
			catch{ mFormat = FileFormat.Unknown; }


			//excel
			if (mFormat == FileFormat.Unknown)
			{
				try
				{
					xls = SpreadsheetDocument.Open(path, readWriteMode);
					if (xls != null)
					{
						mFormat = FileFormat.Excel;
						mOpenXmlMainPart = xls.WorkbookPart;
						mOpenXmlPackage = xls;
					}
				}
				catch{ mFormat = FileFormat.Unknown; }
			}


			//powerpoint
			if (mFormat == FileFormat.Unknown)
			{
				try
				{
					ppt = PresentationDocument.Open(path, readWriteMode);
					if (ppt != null)
					{
						mFormat = FileFormat.PPT;
						mOpenXmlMainPart = ppt.PresentationPart;
						mOpenXmlPackage = ppt;
					}
				}
				catch{ mFormat = FileFormat.Unknown; }
			}


			//initialize from part (no support for non-OpenFormat)
			Initialize();
		}

		/// <!--***MUST BE CALLED, O.W. CHANGES WILL NOT BE SAVED***-->
		public void Close()
		{
			//save links as custom XML part
			if ( (mReadWriteMode) && (mOpenXmlMainPart != null) )
			{
				//remove the existing part if exists (just in case the custom xml structure changes)
				try
				{
					//remove any other custom xml parts holding links
					CleanUpOrphanedWorkSiteCustomXMLParts(mOpenXmlMainPart);

					//delete speicified part
					mOpenXmlMainPart.DeletePart(WORKSITELINKS_REL_ID);
				}
				catch(ArgumentOutOfRangeException) {}

				// A custom XML part is written only when there is at least one link or a non-empty
				// link stream; otherwise the cleanup above leaves the file with no links part at
				// all.
				if ( ((mLinks != null) && (mLinks.Count > 0)) || ((mLinkStream != null) && (mLinkStream.Length > 0)) )
				{
					//add a custom xml part
					CustomXmlPart wsCustomXml = mOpenXmlMainPart.AddNewPart<CustomXmlPart>("application/xml", WORKSITELINKS_REL_ID);

					using (System.IO.Stream stream = wsCustomXml.GetStream())
					{
						using (XmlTextWriter xw = new XmlTextWriter(stream, null))
						{
							xw.WriteStartElement(WSCompoundDocument.PREFIX, "links", WSCompoundDocument.NAMESPACE);

							if ( (mLinkStream != null) && (mLinkStream.Length > 0) )
							{
								xw.WriteElementString(WSCompoundDocument.PREFIX, "linkstream", WSCompoundDocument.NAMESPACE, mLinkStream);
							}

							if (mLinks.Count > 0)
							{
								//write the value
								xw.WriteRaw(mLinks.ToString());
							}
							xw.WriteEndElement();
						}
					}
				}
			}

			//finally... close the package
			if (mOpenXmlPackage != null)
			{
				// For a read-write package, closing it is what writes the new or deleted parts
				// back to the file.
				mOpenXmlPackage.Close();
			}

			//release resources
			mOpenXmlMainPart = null;
			// Clearing these fields means a second Close neither writes again nor closes the
			// package twice.
			mOpenXmlPackage = null;
		}

		/// <!--PROPERTIES-->
		public string Stream
		{
			get
			{
				return mLinkStream;
			}

			set
			{
                mLinkStream = value;
			}
		}

		/// <!private methods-->
		/// <summary>Read in the WorkSite links</summary>
		private void Initialize()
		{
			if (mOpenXmlMainPart != null)
			{
				//container for workSite links and setup xml doc for reading
				if (mLinks == null)
				{
					mLinks = new WSLinks();
				}
				// Clearing first means a second Open on the same instance does not append to the
				// links read from an earlier file.
				mLinks.Clear();
				XmlDocument xd = null;

				OpenXmlPart links = null;
				try
				{
					// GetPartById throws ArgumentOutOfRangeException when no part has this
					// relationship id; that exception is treated as "no links stored".
					links = mOpenXmlMainPart.GetPartById(WORKSITELINKS_REL_ID);
				}
				catch(ArgumentOutOfRangeException) {}

				if (links != null)
				{
					try
					{
						xd = new XmlDocument();
						// With no resolver, external DTDs and entities in the part are not fetched
						// while it loads.
						xd.XmlResolver = null;
						xd.Load(links.GetStream());
						
						//setup namespace manager
						XmlNamespaceManager xnm = new XmlNamespaceManager(xd.NameTable);
						xnm.AddNamespace(PREFIX, NAMESPACE);
					
						//get the worksite links
						foreach(XmlNode n in xd.SelectNodes(@"/im:links/link | /links/link", xnm))
						{
							bool version = true;
			
							// Only the exact value "N" means false. Any other value, including
							// "n", gives true.
							if (n.Attributes["version"].Value.CompareTo("N") == 0)
							{
								version = false;
							}

							mLinks.Add(n.Attributes["location"].Value, n.Attributes["id"].Value, version);
						}

						//link stream
						string lookup = @"/im:links/im:linkstream";
						XmlNode lookupNode = xd.SelectSingleNode(lookup, xnm);
						if (lookupNode != null)
						{
							// InnerText drops any markup inside the element and keeps only its
							// text.
							mLinkStream = lookupNode.InnerText;
						}
						else
						{
							lookupNode = xd.SelectSingleNode(@"/links/linkstream");
							if (lookupNode != null)
							{
								mLinkStream = lookupNode.InnerText;
							}
						}
					}
					catch(XmlException) {}

				}
			}
		}

		private void CleanUpOrphanedWorkSiteCustomXMLParts(OpenXmlPart openXmlPart)
		{
			if (openXmlPart == null) return;

			//setup namespace manager
			XmlDocument xd = new XmlDocument();
			xd.XmlResolver = null;
			XmlNamespaceManager xnm = new XmlNamespaceManager(xd.NameTable);
			xnm.AddNamespace(WSCompoundDocument.PREFIX, WSCompoundDocument.NAMESPACE);
			
			List<CustomXmlPart> xmlPartsForDelete = new List<CustomXmlPart>();

			//loop through all custom xml parts on this openXmlPart, see if match worksite links proto
			foreach(CustomXmlPart p in openXmlPart.GetPartsOfType<CustomXmlPart>())
			{
				try
				{
					// Each Load replaces the previous content of the shared XmlDocument, so one
					// document and namespace manager serve every part.
					xd.Load(p.GetStream());
					XmlNodeList xnl = xd.SelectNodes(@"/im:links", xnm);

					if (xnl != null && xnl.Count > 0)
					{
						//add it for delete
						xmlPartsForDelete.Add(p);
					}
					else
					{
						//look at no namespace
						try
						{
							xnl = xd.SelectNodes(@"/links");
						}
						catch
						{
							//not a big deal
							break;
						}
						if (xnl != null && xnl.Count > 0)
						{
							//add it for delete
							xmlPartsForDelete.Add(p);
						}
					}

				}
				catch {} //not a big deal, don't worry about it
			}

			//delete all matching parts
			openXmlPart.DeleteParts<CustomXmlPart>(xmlPartsForDelete);
		}
	}

	internal class WSLinks : IWSLinks
	{
		List<IWSLink> _links = new List<IWSLink>();

		public override string ToString()
		{
			//make string
			string s = "";

			//format string
			string format = "<link location='{0}' id='{1}' version='{2}'/>";

			if (_links.Count == 0)
			{
				// With no links this returns the type name rather than markup. Close only calls
				// ToString when Count > 0.
				return base.ToString ();
			}

			foreach(IWSLink l in _links)
			{
				// For example, Location "A", ID "12" and Version true give <link location='A'
				// id='12' version='Y'/>. Values are escaped, so a quote, '&' or '<' in a path
				// still reads back.
				s += string.Format(format, System.Security.SecurityElement.Escape(l.Location), System.Security.SecurityElement.Escape(l.ID), l.Version ? "Y" : "N");
			}

			return s;
		}

		public IWSLink Add(string location, string id, bool version)
		{
			WSLink l = new WSLink(location, id, version);
			_links.Add(l);
			return l;
		}

		public int Count
		{
			get
			{
				return _links.Count;
			}
		}

		public void Clear()
		{
			_links.Clear();
		}

		public IWSLink ItemByIndex(int index)
		{
			// An index outside 0..Count-1 throws ArgumentOutOfRangeException from the list.
			return _links[index];
		}

		public void RemoveAt(int index)
		{
			_links.RemoveAt(index);
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return _links.GetEnumerator();
		}
	}

	internal class WSLink : IWSLink
	{
		private string mLocation;
		private string mId;
		private bool mVersion = true;

		public WSLink(string location, string id, bool version)
		{
			mLocation = location;
			mId = id;
			mVersion = version;
		}

		public string Location { get{ return mLocation; } set{ mLocation = value; } }
		public string ID { get{ return mId; } set{ mId = value; } }
		public bool Version { get{ return mVersion; } set{ mVersion = value; } }
	}
}
