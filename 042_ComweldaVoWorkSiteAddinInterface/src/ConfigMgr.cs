/*
 * Loads an add-in's XML configuration into four cached collections (product information, options,
 * command groups with their buttons, and events) and hands them out through the IWSConfigMgr
 * getters. RetrieveConfigInformation loads the document from ConfigFileName unless XmlConfigFile
 * was assigned, then runs the four private readers in a fixed order. Each reader fills its field
 * once and returns at once on later calls. Command groups and buttons whose applicationName
 * attribute does not match ApplicationName are left out, so ApplicationName must be set before
 * loading. A missing section leaves its getter returning null, and an exception thrown while
 * parsing is shown in an error message box, not rethrown.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

using iManExt.WorkSite.Interop;
using iManExtManagedUtil;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
	/// <summary>
	/// Configuration Information Management
	/// </summary>
	[ComVisible(true)]
	[Guid("C6A49D47-57B5-458a-A6DC-1A18278E2873")]
	[ProgId("Com.weldaVo.WorkSiteAddinInterfaces.ConfigMgr")]
	[ClassInterface(ClassInterfaceType.None)]
	[Serializable]
	public class ConfigMgr : IWSConfigMgr
	{
		private string					_configfilename = null;
		private XmlDocument				_doc = null;	
		private WSProductInfo			_wsProductInfo = null;
		private WSOptions				_wsOptions = null;
		private WSCommandGroups			_wsGroups = null;
		private WSEvents				_wsEvents = null;
		private string					_applicationName = null;
		/// <summary>
		/// Looked up when a group or button gives an id but no label or tooltip; the resource key
		/// is the id with dots replaced by underscores.
		/// </summary>
		private System.Resources.ResourceManager	rm = WorkSiteAddinInterfaces.Properties.Resources.ResourceManager;

		#region * Property
		/// <summary>
		/// The name of the Application using the Addin.
		/// </summary>
		/// <value>The name of the Application using the Addin.</value>
		public string ApplicationName
		{
			set
			{
				_applicationName = value;
			}
			get
			{
				return _applicationName;
			}
		}


		/// <summary>
		/// The name of the Addin's Configuration File.
		/// </summary>
		/// <value>The name of the Addin's Configuration File.</value>
		public string ConfigFileName
		{
			set
			{
				_configfilename = value;
			}
			get
			{
				return _configfilename;
			}
		}

		/// <summary>
		/// Specific the Addin Configurartion File within the Manager.
		/// </summary>
		/// <value> Specific the Addin Configurartion File within the Manager.</value>
		public XmlDocument XmlConfigFile
		{
			set
			{
				// Assigning a document here makes RetrieveConfigInformation use it and skip
				// ConfigFileName and the file check altogether.
				_doc = value;
			}
			get
			{
				return _doc;
			}
		}
		#endregion

		/// <summary>
		///Retrieves the configuration information from the file.
		/// </summary>
		public void RetrieveConfigInformation()
		{
			// With no document set, a null, empty or nonexistent file name returns silently, so
			// every getter keeps returning null.
			if (_doc == null)
			{
				if (ConfigFileName == null || ConfigFileName.Length == 0 || System.IO.File.Exists(ConfigFileName) == false)
				{
					return;
				}
			}

			try
			{				
				if (_doc == null)
				{
					_doc = new XmlDocument();
					_doc.Load(ConfigFileName);
				}

				// The readers skip any section whose field is already set, so a second call, even
				// after a new file name or document, does not reparse those sections.
				GetProductConfigInfo();
				GetOptionSettings();
				GetCommandMenuSettings();
				GetEventsSettings();
			}
			catch (Exception exc)
			{
                // An exception in one reader skips the readers after it, so later sections stay
                // null while earlier ones keep what they loaded.
                System.Windows.Forms.MessageBox.Show(exc.ToString(), WorkSiteAddinInterfaces.Properties.Resources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		///Retrieves the product information from the Configuration File.
		/// </summary>
		private void GetProductConfigInfo()
		{
			if (_wsProductInfo != null)
				return;

			string appString = "configuration/productInfo";
			XmlElement docElement = null;
			try
			{
				// An exception from the query leaves docElement null, so the section counts as
				// absent; the same pattern is used by every reader.
				docElement = (XmlElement)_doc.SelectSingleNode(appString);
			}
			catch (Exception){}
			if (docElement != null)
			{
				_wsProductInfo = new WSProductInfo();

				XmlAttributeCollection attrCol = docElement.Attributes;

				// Attribute names match case-insensitively; names not listed here are ignored, and
				// a repeated name would leave the last value.
				for (int i=0; i<attrCol.Count; i++)
				{
					XmlAttribute attr = attrCol[i];
					if (string.Compare(attr.Name, "company", true) == 0)
					{
						_wsProductInfo.CompanyName = attr.Value;
					}
					if (string.Compare(attr.Name, "suitename", true) == 0)
					{
						_wsProductInfo.SuiteName = attr.Value;
					}
					if (string.Compare(attr.Name, "suiteVersion", true) == 0)
					{
						_wsProductInfo.SuiteVersion = attr.Value;
					}
					if (string.Compare(attr.Name, "productName", true) == 0 )
					{
						_wsProductInfo.ProductName= attr.Value;
					}
					if (string.Compare(attr.Name, "productVersion", true) == 0)
					{
						_wsProductInfo.ProductVersion = attr.Value;
					}
				}
			}
		}
		/// <summary>
		/// Retrieve the product information
		/// </summary>
		/// <returns>the product information</returns>
		public IWSProductInfo GetProductInfo()
		{
			return _wsProductInfo;
		}

		/// <summary>
		///Retrieves the options from the Configuration File.
		/// </summary>
		private void GetOptionSettings()
		{
			if (_wsOptions != null)
				return;

			string appString = "configuration/ws_options";
			XmlElement docElement = null;
			try
			{
				docElement = (XmlElement)_doc.SelectSingleNode(appString);
			}
			catch (Exception){}
            if (docElement != null)
            {

                _wsOptions = new WSOptions();

                appString += "/ws_option";
                // The path is evaluated from the document root, so ws_option elements under every
                // configuration/ws_options element are collected, not only under the one found
                // above.
                XmlNodeList wsOptionNodeList = _doc.SelectNodes(appString);

                if (wsOptionNodeList != null && wsOptionNodeList.Count > 0)
                {
                    for (int j = 0; j < wsOptionNodeList.Count; j++)
                    {
                        WSOption option = new WSOption();

                        XmlNode tmpNode = wsOptionNodeList.Item(j);
                        if (tmpNode != null)
                        {
                            XmlAttributeCollection attrCol = tmpNode.Attributes;
                            for (int k = 0; k < attrCol.Count; k++)
                            {
                                XmlAttribute attr = attrCol[k];
                                if (string.Compare(attr.Name, "Name", true) == 0)
                                {
                                    option.Name = attr.Value;
                                }
                                if (string.Compare(attr.Name, "applyToAll", true) == 0)
                                {
                                    // Only a case-insensitive "true" gives true; any other text,
                                    // such as "1" or "yes", gives false.
                                    option.ApplyToAll = string.Compare(attr.Value, "true", true) == 0 ? true : false;
                                }
                            }

                            // ChildNodes also returns text and comment nodes; their Attributes
                            // property is null, so the check below skips them and only elements
                            // become name/value items.
                            XmlNodeList nameValueList = tmpNode.ChildNodes;

                            if (nameValueList != null && nameValueList.Count > 0)
                            {
                                WSOptionKeys options = new WSOptionKeys();
                                for (int i = 0; i < nameValueList.Count; i++)
                                {
                                    XmlNode childNode = nameValueList.Item(i);
                                    if (childNode == null)
                                        break;
                                    XmlAttributeCollection childAttributes = childNode.Attributes;
                                    if (childAttributes != null)
                                    {
                                        // An element child with neither name nor value still adds
                                        // an item, with both left unset.
                                        WSItem optionItem = new WSItem();
                                        for (int l = 0; l < childAttributes.Count; l++)
                                        {
                                            if (string.Compare(childAttributes[l].Name, "name", true) == 0)
                                            {
                                                optionItem.Name = childAttributes[l].Value;
                                            }
                                            if (string.Compare(childAttributes[l].Name, "value", true) == 0)
                                            {
                                                optionItem.Object = childAttributes[l].Value;
                                            }

                                        }
                                        options.Add(optionItem);
                                    }

                                }
                                // An option with no child nodes keeps its
                                // OptionNameValueCollection unset; it is still added to
                                // _wsOptions.
                                option.OptionNameValueCollection = options;
                            }
                            _wsOptions.Add(option);
                        }
                    }
                }
            }

		}

		/// <summary>
		/// Retives the Addin Configuration File defined options
		/// </summary>
		/// <returns>Addin Configuration File defined options</returns>
		public IWSOptions GetWSOptions()
		{
			return _wsOptions;
		}


		/// <summary>
		///Retrieves the command buttons information from the Configuration File.
		/// </summary>
		private void GetCommandMenuSettings()
		{
			if (_wsGroups != null)
				return;

			string appString = "configuration/ws_commandbar_buttons";
			XmlElement docElement = null;
			try
			{
				docElement = (XmlElement)_doc.SelectSingleNode(appString);
			}
			catch (Exception){}
			if (docElement != null)
			{
				_wsGroups = new WSCommandGroups();
				appString += "/ws_group";
				// Only top-level groups are read here; nested ws_group elements are read by
				// GetCommandGroupInfo through GetWSGroups, which calls GetCommandGroupInfo again,
				// so nesting of any depth is followed.
				XmlNodeList wsGroupsNode = _doc.SelectNodes(appString);
				if (wsGroupsNode != null && wsGroupsNode.Count > 0)
				{
					for (int j = 0; j < wsGroupsNode.Count; j++)
					{
						XmlNode tmpNode = wsGroupsNode.Item(j);
						// A null result means the group's applicationName did not match, so the
						// group and everything inside it are left out.
						WSCommandGroup wsGroup = GetCommandGroupInfo(tmpNode);
						if (wsGroup != null)
						{
							_wsGroups.Add(wsGroup);
						}
					}
				}
			}
		}
		/// <summary>
		/// Builds the subgroup collection for one parent group; it repeats the loop in
		/// GetCommandMenuSettings for a node list that is already selected.
		/// </summary>
		private WSCommandGroups GetWSGroups(XmlNodeList wsGroupsNode)
		{
			
			WSCommandGroups wsGroups = new WSCommandGroups();
			for (int i =0; i<wsGroupsNode.Count; i++)
			{
				XmlNode tmpNode = wsGroupsNode.Item(i);
				WSCommandGroup wsGroup = GetCommandGroupInfo(tmpNode);
				if (wsGroup != null)
				{
					wsGroups.Add(wsGroup);
				}
			}
			return wsGroups;
		
		}
		/// <summary>
		/// Fills one group from its attributes, leaving out empty attribute values, then resolves
		/// its label, reads nested groups and reads its buttons. Returns null when applicationName
		/// names no matching application.
		/// </summary>
		private WSCommandGroup GetCommandGroupInfo(XmlNode wsGroupNode)
		{

			WSCommandGroup wsGroup = new WSCommandGroup();

			XmlAttributeCollection attrCol = wsGroupNode.Attributes;
			for (int k = 0; k < attrCol.Count; k++)
			{
				XmlAttribute attr = attrCol[k];
				if (string.Compare(attr.Name, "assemblyName", true) == 0)
				{
					if (attr.Value != "")
					{ 
							wsGroup.AssemblyName = attr.Value;
					}
				}
				if (string.Compare(attr.Name, "commandbarId", true) == 0)
				{
					if (attr.Value != "")
						wsGroup.CommandbarId = attr.Value;
				}
				if (string.Compare(attr.Name, "idMso", true) == 0)
				{
					if (attr.Value != "")
						wsGroup.IdMso = attr.Value;
				}
				if (string.Compare(attr.Name, "id", true) == 0)
				{
					if (attr.Value != "")
						wsGroup.Id = attr.Value;
				}
				if (string.Compare(attr.Name, "label", true) == 0)
				{
					if (attr.Value != "")
						wsGroup.Label = attr.Value;
				}
				if (string.Compare(attr.Name, "insertAfterIdMso", true) == 0)
				{
					if (attr.Value != "")
						wsGroup.InsertAfterIdMso = attr.Value;
				}
				if (string.Compare(attr.Name, "insertBeforeIdMso", true) == 0)
				{
					if (attr.Value != "")
						wsGroup.InsertBeforeIdMso = attr.Value;
				}
				if (string.Compare(attr.Name, "defaultIndex", true) == 0)
				{
					if (attr.Value != "")
						wsGroup.DefaultIndex = (int)Convert.ChangeType(attr.Value, typeof(int));
				}
				if (string.Compare(attr.Name, "beginGroup", true) == 0)
				{
					if (attr.Value != "")
						wsGroup.BeginGroup = (bool)Convert.ChangeType(attr.Value, typeof(bool));
				}
				if (string.Compare(attr.Name, "applicationName", true) == 0)
				{
					if (attr.Value != "")
					{
						// The value may list several names split by "|" or ","; see
						// ApplicationExists. Returning here stops reading the rest of the
						// attributes as well.
						if (!ApplicationExists(attr.Value)) //now it may contain "|" or ","
						{
							return null;
						}
						wsGroup.ApplicationName = attr.Value;
					}
				}
			}

			try
			{
				// Label lookup only happens for custom groups; a group with idMso keeps whatever
				// label the file gives. A missing resource or lookup failure is swallowed and the
				// id fallback below applies.
				if (wsGroup.Id != null && wsGroup.IdMso == null)
				{
					if (wsGroup.Label == null || wsGroup.Label.Length == 0)
					{
						wsGroup.Label = rm.GetString(wsGroup.Id.Replace(".", "_"));
					}
				}
			}
			catch {}
			// For example, id "cmd.open" with no label and no resource "cmd_open" gets the label
			// "cmd.open".
			if (wsGroup.Id != null && wsGroup.IdMso == null && wsGroup.Label == null)
			{
				wsGroup.Label = wsGroup.Id;
			}

			//get subgroup collection
			XmlNodeList wsGroupsNode = wsGroupNode.SelectNodes("ws_group");
			// Only direct ws_group children are selected; deeper levels are handled by the
			// recursion through GetWSGroups.
			if (wsGroupsNode != null && wsGroupsNode.Count > 0)
			{
				WSCommandGroups wsGroups = GetWSGroups(wsGroupsNode);
				wsGroup.WSCommandGroups = wsGroups;
			}
			//get buttons collection
			XmlNodeList wsButtonsNode = wsGroupNode.SelectNodes("ws_button");
			if (wsButtonsNode != null && wsButtonsNode.Count > 0)
			{
				WSCommandButtons wsCommandButtons = new WSCommandButtons();
				for (int j = 0; j < wsButtonsNode.Count; j++)
				{
					WSCommandButton wsCommandButton = new WSCommandButton();
					bool  bContinue = true;

					XmlNode tmpButtonNode = wsButtonsNode.Item(j);
					XmlAttributeCollection buttonAttrCol = tmpButtonNode.Attributes;
					// The else-if chain means each attribute sets at most one property; names
					// match case-insensitively.
					for (int k = 0; k < buttonAttrCol.Count; k++)
					{
						XmlAttribute attr = buttonAttrCol[k];
						if (string.Compare(attr.Name, "assemblyName", true) == 0)
						{
							if (attr.Value != "")
							{
								wsCommandButton.AssemblyName = attr.Value;
							}
						}						
						else if (string.Compare(attr.Name, "onAction", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.OnAction = attr.Value;
						}
						else if (string.Compare(attr.Name, "idMso", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.IdMso = attr.Value;
						}
						else if (string.Compare(attr.Name, "id", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.Id = attr.Value;
						}
						else if (string.Compare(attr.Name, "label", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.Label = attr.Value;
						}
						else if (string.Compare(attr.Name, "tooltipText", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.TooltipText = attr.Value;
						}
						else if (string.Compare(attr.Name, "imageWs", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.ImageWs = attr.Value;
						}
						else if (string.Compare(attr.Name, "maskWs", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.MaskWs = attr.Value;
						}
						else if (string.Compare(attr.Name, "image", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.Image = attr.Value;
						}
						else if (string.Compare(attr.Name, "mask", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.Mask = attr.Value;
						}
						else if (string.Compare(attr.Name, "faceId", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.FaceId = (int)Convert.ChangeType(attr.Value, typeof(int));
						}
						else if (string.Compare(attr.Name, "insertAfterIdMso", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.InsertAfterIdMso = attr.Value;
						}
						else if (string.Compare(attr.Name, "insertBeforeIdMso", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.InsertBeforeIdMso = attr.Value;
						}
						else if (string.Compare(attr.Name, "defaultIndex", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.DefaultIndex = (int)Convert.ChangeType(attr.Value, typeof(int));
						}
						else if (string.Compare(attr.Name, "enabled", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.Enabled = (bool)Convert.ChangeType(attr.Value, typeof(bool));
						}
						else if (string.Compare(attr.Name, "visible", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.Visible = (bool)Convert.ChangeType(attr.Value, typeof(bool));
						}
						else if (string.Compare(attr.Name, "beginGroup", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.BeginGroup = (bool)Convert.ChangeType(attr.Value, typeof(bool));
						}
						else if (string.Compare(attr.Name, "shortcut", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.Shortcut = attr.Value;
						}
						else if (string.Compare(attr.Name, "helpFile", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.HelpFile = attr.Value;
						}
						else if (string.Compare(attr.Name, "helpID", true) == 0)
						{
							if (attr.Value != "")
								wsCommandButton.HelpID = (int)Convert.ChangeType(attr.Value, typeof(int));
						}
						else if (string.Compare(attr.Name, "applicationName", true) == 0)
						{
							if (attr.Value != "")
							{
								// A mismatch stops the attribute loop and the continue below skips
								// this button only; the group and its other buttons are kept.
								if (!ApplicationExists(attr.Value))
								{
									bContinue = false;
									break;
								}
								wsCommandButton.ApplicationName = attr.Value;
							}
						}
					}
					if (bContinue == false)
						continue;

					//when the name in resource file is same as id, set the default label.
					if (wsCommandButton.Id != null && wsCommandButton.IdMso == null)
					{
						try
						{
							if (wsCommandButton.Label == null || wsCommandButton.Label.Length == 0 )
							{
								// The label and the tooltip use the same resource key, so when
								// both are missing they get the same text.
								wsCommandButton.Label = rm.GetString(wsCommandButton.Id.Replace(".", "_"));
							}
						}
						catch {}
						// Covers both a missing resource and a failed lookup, so a custom button
						// always ends with a non-null label.
						if (wsCommandButton.Label == null)
						{
							wsCommandButton.Label = wsCommandButton.Id;
						}
						try
						{
							if (wsCommandButton.TooltipText == null || wsCommandButton.TooltipText.Length == 0 )
							{
								wsCommandButton.TooltipText = rm.GetString(wsCommandButton.Id.Replace(".", "_") ); 
							}
						}
						catch {}
						// As with the label, the id is the final fallback, so a custom button
						// always has a non-null tooltip.
						if (wsCommandButton.TooltipText == null)
						{
							wsCommandButton.TooltipText = wsCommandButton.Id;
						}
					}

					wsCommandButtons.Add(wsCommandButton);
				}
				// Set only when at least one ws_button element exists; a group whose buttons are
				// all filtered out gets an empty collection, not null.
				wsGroup.WSCommandButtons = wsCommandButtons;
			}

			return wsGroup;
		}
		/// <summary>
		/// Null or empty means no restriction and returns true. Otherwise a list passes when any
		/// entry matches; for example "Word|Excel" passes for either application.
		/// </summary>
		bool ApplicationExists(string sAppName)
		{
			if (sAppName == null || sAppName.Length == 0)
				return true;

			//if it has "," or "|" seperator in it, then any of app can be true
			string[] apps = null;
			// The separator must come after position 0; "|Word" is not split and is compared as
			// one name, which fails. "|" is checked first, so a value holding both splits on "|"
			// only.
			if (sAppName.IndexOf("|") > 0)
			{
				apps = sAppName.Split('|');
			}
			else if (sAppName.IndexOf(",") > 0)
			{
				apps = sAppName.Split(',');
			}
			if (apps != null && apps.Length > 0)
			{
				bool bfound = false;
				for (int i = 0; i < apps.Length; i++)
				{ 
					if (IsValidApplication(apps[i]))
					{
						bfound = true;
						break;
					}
				}
				if (bfound == false)
				{
					return false;
				}
			}
			else
			{
				if (IsValidApplication(sAppName) == false)
				{
					return false;
				}
			}
			return true;

		}
		/// <summary>
		/// Compares one configured name with ApplicationName; _applicationName must be non-null
		/// here, or Replace throws a NullReferenceException.
		/// </summary>
		bool IsValidApplication(string sAppName)
		{
			if (sAppName == null || sAppName.Length == 0)
				return false;

			sAppName = sAppName.Trim();

			// Replace is case-sensitive, so "Microsoft Word" becomes "Word" but "microsoft Word"
			// keeps its prefix and then fails the Word check.
			string sProductName = _applicationName.Replace("Microsoft","");
			sProductName = sProductName.Trim();
			if (string.Compare(sProductName, "Word", true) == 0)
			{
				// "Winword" is accepted as another name for Word, and likewise "PPT" for
				// PowerPoint and "MSProject" for Project below.
				if (string.Compare(sAppName, "Word", true) == 0 || string.Compare(sAppName, "Winword", true) == 0)
				{
					return true;
				}
			}
			if (string.Compare(sProductName, "PowerPoint", true) == 0)
			{
				if (string.Compare(sAppName, "PPT", true) == 0  || string.Compare(sAppName, "PowerPoint", true) == 0)
				{
					return true;
				}
			}
			if (string.Compare(sProductName, "Project", true) == 0 || string.Compare(sProductName, "MSProject", true) == 0)
			{
				if (string.Compare(sAppName, "Project", true) == 0  || string.Compare(sAppName, "MSProject", true) == 0)
				{
					return true;
				}
			}
			if (string.Compare(sProductName, sAppName, true) == 0)
			{
				return true;
			}
			// For example, ApplicationName "Adobe Acrobat" becomes "Acrobat" here, so a configured
			// "Acrobat" matches.
			sProductName = sProductName.Replace("Adobe","");
			sProductName = sProductName.Trim();
			if (string.Compare(sProductName, sAppName, true) == 0)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Retrieves the command groups available within the Addin Configuration file
		/// </summary>
		public IWSCommandGroups GetWSCommandGroups()
		{
			return _wsGroups;
		}

		/// <summary>
		///Retrieves the Events from the Configuration File.
		/// </summary>
		private void GetEventsSettings()
		{
			if (_wsEvents != null)
				return;

			string appString = "configuration/ws_commands";
			XmlElement docElement = null;
			try
			{
				docElement = (XmlElement)_doc.SelectSingleNode(appString);
			}
			catch (Exception){}
			if (docElement != null)
			{
				XmlAttributeCollection attrCol = docElement.Attributes;
				string assemblyName = null;
				for (int i=0; i<attrCol.Count; i++)
				{
					XmlAttribute attr = attrCol[i];
					if (string.Compare(attr.Name, "assemblyName", true) == 0)
					{
						// Assembly.Load throws when the assembly cannot be found; that exception
						// leaves this method, so no events are read and RetrieveConfigInformation
						// shows the error.
						if (Assembly.Load(attr.Value) != null)
						{
							assemblyName = attr.Value;
						}
					}
				}

				// Created whenever the section exists, so GetWSEvents returns an empty collection,
				// not null, when no ws_command element passes.
				_wsEvents = new WSEvents();

				appString += "/ws_command";
				XmlNodeList wsCommandNodeList = _doc.SelectNodes(appString);

				if (wsCommandNodeList != null && wsCommandNodeList.Count > 0)
				{
					bool blnFound = false;
					for (int j=0; j<wsCommandNodeList.Count; j++)
					{
						// Reset for every command so that one command's failed check does not
						// carry over to the next.
						blnFound = true;
						WSEvent wsEvent = new WSEvent();

						XmlNode tmpNode = wsCommandNodeList.Item(j);
						XmlAttributeCollection wsCommandNodeAttrColl = tmpNode.Attributes;
						for (int k=0; k<wsCommandNodeAttrColl.Count; k++)
						{
							XmlAttribute attr = wsCommandNodeAttrColl[k];
							if (string.Compare(attr.Name, "idWs", true) == 0)
							{
								if (attr.Value != "")
									wsEvent.EventId = attr.Value;
							}
							else if  (string.Compare(attr.Name, "onAction", true) == 0)
							{
								if (attr.Value != "")
									wsEvent.OnAction = attr.Value;
							}
							else if (string.Compare(attr.Name, "assemblyName", true) == 0)
							{
								if (attr.Value != "")
								{
									if (Assembly.Load(attr.Value) == null)
									{
										blnFound = false;
									}
									wsEvent.AssemblyName = attr.Value;
								}
							}
						}
						// Commands without an idWs are dropped; those without their own
						// assemblyName take the section-level one read above.
						if (wsEvent.EventId != null)
						{
							if (blnFound)
							{
								if (wsEvent.AssemblyName == null)
								{
									wsEvent.AssemblyName = assemblyName;
								}
								_wsEvents.Add(wsEvent);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Retrieves the Events that are available within the Addin Comfiguration File
		/// </summary>
		/// <returns>A collection of WSEvents</returns>
		public IWSEvents GetWSEvents()
		{
			return _wsEvents;
		}
	}
}
