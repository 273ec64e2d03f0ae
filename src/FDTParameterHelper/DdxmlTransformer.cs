/*
 * Loads a DDXML file on demand and turns its single CANopen communication entity into a
 * bus-information XML string, exposed to COM callers. LoadDdxmlFromFile must come first: it stores
 * the path and drops any cached parse, so the DdxmlObject property re-reads the file on its next
 * use. GetBusInformationElement gathers every profile body in the parsed tree, keeps the CANopen
 * entities, and hands exactly one to UserDefinedBusGenerator. Failures are reported as strings
 * built by ErrorValue.SpecificString. GetDefaultBusInformationElement does not use the loaded
 * file.
 */
using System;
using System.Collections.Generic;

namespace JaldeMex.Fdt.ParameterHelper
{
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DdxmlTransformer : IDdxml, IDdxmlDtmParameter
	{
		private string ddxmlFilePath;

		/// <summary>
		/// Parses the file only on first access after a load, so later calls reuse one parsed
		/// object.
		/// </summary>
		private DDXML_V35.DDXML_Object DdxmlObject
		{
			get
			{
				if (this.privateDdxmlObject == null)
				{
					this.privateDdxmlObject = new DDXML_V35.DDXML_Object(this.ddxmlFilePath);
				}
				return this.privateDdxmlObject;
			}
		}

		private DDXML_V35.DDXML_Object privateDdxmlObject;

		public string LoadDdxmlFromFile(string ddxmlFilePath)
		{
			ErrorValue returnValue = null;
			// If the file is missing, the previous path and cached object stay in place.
			if (System.IO.File.Exists(ddxmlFilePath))
			{
				this.ddxmlFilePath = ddxmlFilePath;
				// Clearing the cache makes the next access parse the new file instead of serving
				// the old tree.
				this.privateDdxmlObject = null;
			}
			else
			{
				returnValue = new ErrorValue((int)FdtParameterHelperErrorCode.TheDdxmlFilePathDoesNotExist, "FdtParameterHelperErrorCode", ddxmlFilePath);
			}
			return ErrorValue.SpecificString(returnValue);
		}

		public string GetBusInformationElement(out string userDefinedBusElement, byte nodeId, bool generateComments)
		{
			ErrorValue returnValue = null;
			userDefinedBusElement = null;
			try
			{
				// Profile bodies come from nested trees as well as the root.
				List<DDXML_V35.ProfileBody> listOfProfileBodies = GetProfileBodies(this.DdxmlObject.ObjectTree);
				List<DDXML_V35.CANopen> listOfCanopens = new List<DDXML_V35.CANopen>();
				foreach (DDXML_V35.ProfileBody aProfileBody in listOfProfileBodies)
				{
					listOfCanopens.AddRange(DdxmlTransformer.GetCanopenFromProfileBody(aProfileBody));
				}
				{
					UserDefinedBusGenerator userDefinedBusGenerator;
					// Exactly one CANopen entity is accepted; zero or several yield distinct error
					// codes.
					if (listOfCanopens.Count == 1)
					{
						userDefinedBusGenerator = new UserDefinedBusGenerator(listOfCanopens[0], nodeId, generateComments);
						returnValue = userDefinedBusGenerator.GetUserDefinedBusElement(out userDefinedBusElement);
					}
					else if (listOfCanopens.Count == 0)
					{
						returnValue = new ErrorValue(FdtParameterHelperErrorCode.NoCanopenCommunicationEntityFound);
					}
					else
					{
						returnValue = new ErrorValue(FdtParameterHelperErrorCode.MoreThanOneCanopenCommunicationEntityFound);
					}
				}
			}
			catch(NullReferenceException nullRefException)
			{
				returnValue = new GeneralErrorValue(nullRefException.ToString());
			}
			return ErrorValue.SpecificString(returnValue);
		}

		public string GetDefaultBusInformationElement(out string busInformationElement, byte nodeId)
		{
			// Fixed template. For example, nodeId 5 gives canNodeID="5", and the baud rate is
			// always autobaud.
			busInformationElement = "<BusInformation xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + Environment.NewLine +
						"  <UserDefinedBus>" + Environment.NewLine +
						UserDefinedBusGenerator.CanopenInlineSchema +
						"    <cop:DeviceList xmlns:cop=\"x-schema:#FDTCANopenParameterSchema\">" + Environment.NewLine +
						"    <cop:NetworkManagement canNodeID=\"" + nodeId.ToString() + "\">" + Environment.NewLine +
						"        <cop:SupportedBaudRates>" + Environment.NewLine +
						"          <cop:BaudRate baudRateValue=\"autobaudRate\"/>" + Environment.NewLine +
						"        </cop:SupportedBaudRates>" + Environment.NewLine +
						"      </cop:NetworkManagement>" + Environment.NewLine +
						"      <cop:Device/>" + Environment.NewLine +
						"    </cop:DeviceList>" + Environment.NewLine +
						"  </UserDefinedBus>" + Environment.NewLine +
						"</BusInformation>";
			return null;
		}

		private static List<DDXML_V35.CANopen> GetCanopenFromProfileBody(DDXML_V35.ProfileBody body)
		{
			List<DDXML_V35.CANopen> listOfCanopens = new List<DDXML_V35.CANopen>();
			// A body without a DeviceManager contributes nothing, and only entities whose Item is
			// CANopen are kept.
			DDXML_V35.DeviceManager dm = body.DeviceManager;
			if (dm != null)
			{
				foreach (DDXML_V35.communicationEntity aCommunicationEntity in dm.communicationEntity)
				{
					DDXML_V35.CANopen aCanOpen = aCommunicationEntity.Item as DDXML_V35.CANopen;
					if (aCanOpen != null)
					{
						listOfCanopens.Add(aCanOpen);
					}
				}
			}
			return listOfCanopens;
		}

		/// <summary>
		/// Collects bodies from the Assembly, Communication, Extension and IoBase child trees,
		/// recursing through the list overload, before this tree's own.
		/// </summary>
		private static List<DDXML_V35.ProfileBody> GetProfileBodies(DDXML_V35.DdxmlTree ddxmlTree)
		{
			List<DDXML_V35.ProfileBody> listOfProfileBodies = new List<DDXML_V35.ProfileBody>();

			listOfProfileBodies.AddRange(GetProfileBodies(ddxmlTree.Assembly));
			listOfProfileBodies.AddRange(GetProfileBodies(ddxmlTree.Communication));
			listOfProfileBodies.AddRange(GetProfileBodies(ddxmlTree.Extension));
			listOfProfileBodies.AddRange(GetProfileBodies(ddxmlTree.IoBase));

			if (ddxmlTree != null)
			{
				// The root item is either one ProfileBody, taken directly, or a ProfilesBody
				// container whose bodies are all added.
				DDXML_V35.ISO15745Profile iso15745Profile = ddxmlTree.ddxml;
				DDXML_V35.ProfilesBody profilesBody = iso15745Profile.Item as DDXML_V35.ProfilesBody;
				DDXML_V35.ProfileBody profileBody = iso15745Profile.Item as DDXML_V35.ProfileBody;
				if (profileBody != null)
				{
					listOfProfileBodies.Add(profileBody);
				}
				else
				{
					foreach (DDXML_V35.ProfileBody aProfileBody in profilesBody.ProfileBody)
					{
						listOfProfileBodies.Add(aProfileBody);
					}
				}
			}
			return listOfProfileBodies;
		}

		private static List<DDXML_V35.ProfileBody> GetProfileBodies(IEnumerable<DDXML_V35.DdxmlTree> ddxmlTrees)
		{
			List<DDXML_V35.ProfileBody> listOfProfileBodies = new List<DDXML_V35.ProfileBody>();
			// A null collection yields an empty list.
			if (ddxmlTrees != null)
			{
				foreach (DDXML_V35.DdxmlTree aDdxmlTree in ddxmlTrees)
				{
					listOfProfileBodies.AddRange(GetProfileBodies(aDdxmlTree));
				}
			}
			return listOfProfileBodies;
		}
	}
}
