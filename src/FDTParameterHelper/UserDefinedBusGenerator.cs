/*
 * Turns a CANopen device description object model into an XML BusInformation/UserDefinedBus
 * fragment: an inline schema built once in the static constructor, followed by a DeviceList with
 * network-management attributes, supported baud rates and one Device element.
 * GetUserDefinedBusElement calls GenerateUserDefinedBus, which walks the object list by 16-bit
 * index, sends fixed indices to one formatter each and index ranges to the SDO, PDO-parameter,
 * PDO-mapping and device-parameter formatters, then writes the collected snippets in a fixed
 * section order. Numbers pass through the UInt*String helpers, which, when comments are on, also
 * buffer an XML comment with the hex form in commentElement; AddComment flushes that buffer into
 * the section being built. Default values are parsed by UInt32FromString, which also resolves
 * $NODEID expressions against the node ID given to the constructor.
 */
using DDXML_V35;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using System.Text;
namespace JaldeMex.Fdt.ParameterHelper
{
	/// <summary>
	/// Every instance keeps pending comment text in commentElement between calls, so two element
	/// builds running at once on one instance would mix their buffered comments.
	/// </summary>
	internal class UserDefinedBusGenerator
	{
		/// <summary>
		/// Built once by the static constructor from the schema lines, joined with
		/// Environment.NewLine and ending with one; every generated element embeds this same text
		/// right after the opening UserDefinedBus tag.
		/// </summary>
		private static string canopenInlineSchema;
		/// <summary>
		/// Pending XML comment text: each non-hex UInt*String call appends to it when comments are
		/// on, and AddComment writes it out and replaces it with a fresh builder. Because it
		/// survives between calls, text buffered by a formatter that is not followed by AddComment
		/// is written by the next AddComment, in whichever section that happens to be.
		/// </summary>
		private StringBuilder commentElement = new StringBuilder();
		/// <summary>
		/// When false, the UInt*String helpers buffer nothing, AddComment writes nothing and
		/// unprocessed objects are not listed, so the output holds only elements.
		/// </summary>
		private bool generateComments;
		/// <summary>
		/// Written as canNodeID and added to the offset of any $NODEID default value; for example
		/// node 5 and default "$NODEID+0x180" give 5 + 384 = 389.
		/// </summary>
		private byte nodeId;
		/// <summary>
		/// Source device description; it is read during generation, and SDO sub-objects with no
		/// default are also written to (see SDOParameterList).
		/// </summary>
		private CANopen canOpen;
		/// <summary>
		/// Returns the schema text built by the static constructor; it is the same string
		/// GetUserDefinedBusElement places inside UserDefinedBus.
		/// </summary>
		internal static string CanopenInlineSchema
		{
			get
			{
				return UserDefinedBusGenerator.canopenInlineSchema;
			}
		}
		/// <summary>
		/// Only stores its arguments; nothing is built until GetUserDefinedBusElement is called,
		/// and that call reads canOpen as it is at that time.
		/// </summary>
		internal UserDefinedBusGenerator(CANopen canOpen, byte nodeId, bool generateComments)
		{
			this.canOpen = canOpen;
			this.nodeId = nodeId;
			this.generateComments = generateComments;
		}
		/// <summary>
		/// Builds the whole BusInformation element into the out parameter. The out value is set to
		/// null first and is filled only when GenerateUserDefinedBus returns null; exceptions from
		/// parsing or from AssertNoSubIndex propagate out of this method.
		/// </summary>
		internal ErrorValue GetUserDefinedBusElement(out string userDefinedBusElement)
		{
			userDefinedBusElement = null;
			StringBuilder stringBuilder = new StringBuilder();
			ErrorValue result;
			// The device list goes into a separate builder first because it must follow the schema
			// text, which is appended only once the generator reports success.
			if ((result = this.GenerateUserDefinedBus(stringBuilder, this.canOpen)) == null)
			{
				// The fdt prefix declared here is the one the fdt:writeAccess attributes and the
				// schema's fdt:ChannelReferences reference rely on.
				StringBuilder busInformation = new StringBuilder("<BusInformation xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + Environment.NewLine + "  <UserDefinedBus>" + Environment.NewLine);
				busInformation.Append(UserDefinedBusGenerator.canopenInlineSchema);
				busInformation.Append(stringBuilder.ToString());
				busInformation.Append("  </UserDefinedBus>" + Environment.NewLine + "</BusInformation>" + Environment.NewLine);
				userDefinedBusElement = busInformation.ToString();
			}
			return result;
		}
		/// <summary>
		/// Writes the DeviceList: one NetworkManagement element from the general features and
		/// baud-rate list, then one Device element whose children come from the object list.
		/// Objects are read once into an index list and a dictionary, then routed by index;
		/// singleton objects each fill one string variable, while range objects append to
		/// per-section builders. Sections are written only at the end, in the order the schema's
		/// Device element lists them, so input object order does not change section order.
		/// </summary>
		private ErrorValue GenerateUserDefinedBus(StringBuilder sb, CANopen canOpen)
		{
			ErrorValue result = null;
			sb.AppendLine("<cop:DeviceList xmlns:cop=\"x-schema:#FDTCANopenParameterSchema\">");
			CANopenFeaturesCANopenGeneralFeatures generalFeatures = canOpen.CANopenFeatures.CANopenGeneralFeatures;
			// Attribute values come back already quoted from UInt8String and BoolString, which is
			// why no quotes are written here; UInt8String also buffers a comment for the node ID
			// when comments are on.
			sb.Append("  <cop:NetworkManagement canNodeID=" + this.UInt8String(this.nodeId));
			sb.Append(" bootUpSlave=" + this.BoolString(generalFeatures.bootUpSlave));
			sb.Append(" dynamicChannels=" + this.UInt8String(generalFeatures.dynamicChannels));
			sb.Append(" groupMessaging=" + this.BoolString(generalFeatures.groupMessaging));
			sb.Append(" lssSupported=" + this.BoolString(generalFeatures.layerSettingServiceSlave));
			sb.Append(" sdoRequestingDevice=" + this.BoolString(generalFeatures.SDORequestingDevice));
			sb.Append(" selfStartingDevice=" + this.BoolString(generalFeatures.selfStartingDevice));
			sb.AppendLine(" >");
			sb.AppendLine("    <cop:SupportedBaudRates>");
			foreach (CANopenFeaturesBaudRateSupportedBaudRate supportedBaudRate in canOpen.CANopenFeatures.baudRate.supportedBaudRate)
			{
				// Removes every "Item" from the enum member name, so a member named Item125Kbps
				// would be written as 125Kbps, matching the baudRateValue enumeration in the
				// schema.
				sb.AppendLine("      <cop:BaudRate baudRateValue=\"" + supportedBaudRate.value.ToString().Replace("Item", "") + "\" />");
			}
			sb.AppendLine("    </cop:SupportedBaudRates>");
			sb.AppendLine("  </cop:NetworkManagement>");
			sb.AppendLine("  <cop:Device>");
			// indices keeps input order for the routing loop, while objects lets the PDO branch
			// look up a related object by a computed index.
			List<ushort> indices = new List<ushort>();
			Dictionary<ushort, CANopenObjectListCANopenObject> objects = new Dictionary<ushort, CANopenObjectListCANopenObject>();
			foreach (CANopenObjectListCANopenObject canopenObject in canOpen.CANopenObjectList.CANopenObject)
			{
				// Index bytes are read big-endian, e.g. {0x10, 0x05} gives 4101.
				ushort objectIndex = UserDefinedBusGenerator.UInt16FromBytes(canopenObject.index);
				indices.Add(objectIndex);
				// Dictionary.Add throws ArgumentException when two objects share an index, so a
				// duplicate index stops generation.
				objects.Add(objectIndex, canopenObject);
			}
			// Each singleton holds the snippet for one fixed index, stays null when that object is
			// absent, and is written by AddIfSet after the loop.
			string cobIdSyncMessage = null;
			string communicationCyclePeriod = null;
			string synchronousWindowLength = null;
			string guardTime = null;
			string lifeTimeFactor = null;
			string cobIdTimeStampObject = null;
			string cobIdEmcy = null;
			string inhibitTimeEmcy = null;
			string consumerHeartbeatTimeList = null;
			string producerHeartbeatTime = null;
			string synchronousCounterOverflowValue = null;
			string emergencyConsumerObject = null;
			string errorBehaviorObject = null;
			StringBuilder sdoParameters = new StringBuilder();
			StringBuilder pdoParameters = new StringBuilder();
			StringBuilder pdoMappings = new StringBuilder();
			// Collected as plain text, then sorted and written as XML comments at the end of the
			// Device element.
			List<string> unprocessedComments = new List<string>();
			StringBuilder deviceParams = new StringBuilder();
			foreach (ushort index in indices)
			{
				CANopenObjectListCANopenObject canopenObject = objects[index];
				// A continue inside the switch moves on to the next object; cases ending in break,
				// and any index not listed, go on to the range checks below.
				switch (index)
				{
				// 4101 (0x1005) through 4137 (0x1029): each listed index maps to exactly one
				// singleton formatter.
				case 4101:
					cobIdSyncMessage = this.CobIdSyncMessage(canopenObject);
					continue;
				case 4102:
					communicationCyclePeriod = this.CommunicationCyclePeriod(canopenObject);
					continue;
				case 4103:
					synchronousWindowLength = this.SynchronousWindowLength(canopenObject);
					continue;
				case 4108:
					guardTime = this.GuardTime(canopenObject);
					continue;
				case 4109:
					lifeTimeFactor = this.LifeTimeFactor(canopenObject);
					continue;
				case 4114:
					cobIdTimeStampObject = this.CobIdTimeStampObject(canopenObject);
					continue;
				case 4116:
					cobIdEmcy = this.CobIdEMCY(canopenObject);
					continue;
				case 4117:
					inhibitTimeEmcy = this.InhibitTimeEMCY(canopenObject);
					continue;
				case 4118:
					consumerHeartbeatTimeList = this.ConsumerHeartbeatTimeList(canopenObject);
					continue;
				case 4119:
					producerHeartbeatTime = this.ProducerHeartbeatTime(canopenObject);
					continue;
				case 4121:
					synchronousCounterOverflowValue = this.SynchronousCounterOverflowValue(canopenObject);
					continue;
				case 4136:
					emergencyConsumerObject = this.EmergencyConsumerObject(canopenObject);
					continue;
				case 4137:
					errorBehaviorObject = this.ErrorBehaviorObject(canopenObject);
					continue;
				// These indices skip the singleton handling; all of them are below 4608, so the
				// range checks send them to the unprocessed list.
				case 4104:
				case 4105:
				case 4106:
				case 4107:
				case 4110:
				case 4111:
				case 4112:
				case 4113:
				case 4115:
					break;
				// 4120 is dropped with no element and no unprocessed comment.
				case 4120:
					continue;
				}
				// 4608 to 4735 (0x1200 to 0x127F): SDO parameter objects, written straight into
				// sdoParameters; AddComment then appends any buffered comments after the element.
				if (index >= 4608 && index < 4736)
				{
					this.SDOParameterList(sdoParameters, canopenObject, index);
					this.AddComment(sdoParameters);
				}
				else
				{
					// 5120 to 5631 (0x1400 to 0x15FF) and 6144 to 6655 (0x1800 to 0x19FF) are PDO
					// parameter objects. Each is paired with the object 512 higher, e.g. 0x1400
					// with 0x1600 and 0x1800 with 0x1A00, and is written only when that object
					// exists and has at least one sub-object with sub-index above 0; otherwise it
					// is left out with no comment.
					if ((index >= 5120 && index < 5632) || (index >= 6144 && index < 6656))
					{
						bool hasMapping = false;
						ushort mappingIndex = (ushort)(index + 512);
						if (objects.ContainsKey(mappingIndex))
						{
							CANopenObjectListCANopenObject mappingObject = objects[mappingIndex];
							if (UserDefinedBusGenerator.ObjectHasChildren(mappingObject))
							{
								foreach (CANopenObjectListCANopenObjectCANopenSubObject subObject in mappingObject.CANopenSubObject)
								{
									byte subIndex = UserDefinedBusGenerator.UInt8FromBytes(subObject.subIndex);
									if (subIndex > 0)
									{
										hasMapping = true;
										break;
									}
								}
							}
						}
						if (hasMapping)
						{
							pdoParameters.Append(this.PDOParameterList(canopenObject, index));
							this.AddComment(pdoParameters);
						}
					}
					else
					{
						// 5632 to 6143 and 6656 to 7167 are the mapping objects the PDO branch
						// looks up; each is formatted here on its own pass through the loop,
						// whether or not its parameter object was written.
						if ((index >= 5632 && index < 6144) || (index >= 6656 && index < 7168))
						{
							pdoMappings.Append(this.PDOMappingList(canopenObject, index));
							this.AddComment(pdoMappings);
						}
						else
						{
							if (index >= 8096 && index < 8143)
							{
								this.ObjectScannerList(canopenObject, index);
							}
							else
							{
								if (index >= 8144 && index < 8191)
								{
									this.ObjectDispatchingList(canopenObject, index);
								}
								else
								{
									// Every index from 8192 (0x2000) upward is treated as a device
									// parameter.
									if (index >= 8192)
									{
										deviceParams.Append(this.DeviceParamList(canopenObject, index));
										this.AddComment(deviceParams);
									}
									else
									{
										// Any index not matched above, such as one below 4608 that
										// the switch passed on, or one from 7168 to 8095, ends up
										// here.
										if (this.generateComments)
										{
											// For index 4104 this gives Index= "4104" hex("1008").
											// The plain UInt16String call also buffers a comment
											// for the index, which the next AddComment call writes
											// into a later section.
											unprocessedComments.Add("Unprocessed CANopen object! Index= " + this.UInt16String(index) + " hex(" + this.UInt16String(index, true) + ")");
										}
									}
								}
							}
						}
					}
				}
			}
			// Singletons are written in this fixed sequence whatever the input order; null ones
			// are skipped.
			this.AddIfSet(sb, cobIdSyncMessage);
			this.AddIfSet(sb, communicationCyclePeriod);
			this.AddIfSet(sb, synchronousWindowLength);
			this.AddIfSet(sb, guardTime);
			this.AddIfSet(sb, lifeTimeFactor);
			this.AddIfSet(sb, cobIdTimeStampObject);
			this.AddIfSet(sb, cobIdEmcy);
			this.AddIfSet(sb, inhibitTimeEmcy);
			this.AddIfSet(sb, consumerHeartbeatTimeList);
			this.AddIfSet(sb, producerHeartbeatTime);
			this.AddIfSet(sb, synchronousCounterOverflowValue);
			this.AddIfSet(sb, emergencyConsumerObject);
			this.AddIfSet(sb, errorBehaviorObject);
			// Each list wrapper is written only when at least one child was produced, as the
			// schema requires at least one child in each list.
			if (sdoParameters.Length > 0)
			{
				sb.AppendLine("    <cop:SDOParameterList>");
				sb.Append(sdoParameters.ToString());
				sb.AppendLine("    </cop:SDOParameterList>");
			}
			if (pdoParameters.Length > 0)
			{
				sb.AppendLine("    <cop:PDOParameterList>");
				sb.Append(pdoParameters.ToString());
				sb.AppendLine("    </cop:PDOParameterList>");
			}
			if (pdoMappings.Length > 0)
			{
				sb.AppendLine("    <cop:PDOMappingList>");
				sb.Append(pdoMappings.ToString());
				sb.AppendLine("    </cop:PDOMappingList>");
			}
			if (deviceParams.Length > 0)
			{
				sb.AppendLine("    <cop:DeviceParamList>");
				sb.Append(deviceParams.ToString());
				sb.AppendLine("    </cop:DeviceParamList>");
			}
			if (unprocessedComments.Count > 0)
			{
				// Sorted as text, not by index value.
				unprocessedComments.Sort();
				foreach (string comment in unprocessedComments)
				{
					sb.AppendLine("  <!-- " + comment + " -->");
				}
			}
			sb.AppendLine("  </cop:Device>");
			sb.AppendLine("</cop:DeviceList>");
			// Nothing in this method assigns result, so it returns null unless an exception ends
			// the call.
			return result;
		}
		/// <summary>
		/// Singleton formatters such as this one share one pattern: parse the object's default
		/// value, wrap it in the element, and call AssertNoSubIndex last, so an object with
		/// sub-objects throws after its text is built and that text is lost with the exception.
		/// This one also keeps whether the default referred to $NODEID, which becomes the COBId's
		/// dependsOnNodeId attribute.
		/// </summary>
		private string CobIdSyncMessage(CANopenObjectListCANopenObject coo)
		{
			bool dependsOnNodeId;
			uint value = this.UInt32FromString(coo.defaultValue, out dependsOnNodeId);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("    <cop:CobIdSyncMessage>");
			this.AppendCOBId(coo.accessType, dependsOnNodeId, value, stringBuilder);
			stringBuilder.AppendLine("    </cop:CobIdSyncMessage>");
			this.AssertNoSubIndex(coo);
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Writes a COBId holding one DataObject with the decimal value; the writeAccess attribute
		/// appears only for read-write objects.
		/// </summary>
		private void AppendCOBId(CANopenObjectListCANopenObjectAccessType accessType, bool dependsOnNodeId, uint value, StringBuilder sb)
		{
			sb.AppendLine("      <cop:COBId dependsOnNodeId=" + this.BoolString(dependsOnNodeId) + ">");
			sb.AppendLine("        <cop:DataObject value=" + this.UInt32String(value) + UserDefinedBusGenerator.AccessString(accessType) + " />");
			sb.AppendLine("      </cop:COBId>");
		}
		/// <summary>
		/// Same output as the object overload, for sub-object access types.
		/// </summary>
		private void AppendCOBId(CANopenObjectListCANopenObjectCANopenSubObjectAccessType accessType, bool dependsOnNodeId, uint value, StringBuilder sb)
		{
			sb.AppendLine("      <cop:COBId dependsOnNodeId=" + this.BoolString(dependsOnNodeId) + ">");
			sb.AppendLine("        <cop:DataObject value=" + this.UInt32String(value) + this.AccessString(accessType) + " />");
			sb.AppendLine("      </cop:COBId>");
		}
		/// <summary>
		/// Byte variant: the value goes through UInt8String, so any buffered comment shows two hex
		/// digits.
		/// </summary>
		private void AppendCOBId(CANopenObjectListCANopenObjectCANopenSubObjectAccessType accessType, bool dependsOnNodeId, byte value, StringBuilder sb)
		{
			sb.AppendLine("      <cop:COBId dependsOnNodeId=" + this.BoolString(dependsOnNodeId) + ">");
			sb.AppendLine("        <cop:DataObject value=" + this.UInt8String(value) + this.AccessString(accessType) + " />");
			sb.AppendLine("      </cop:COBId>");
		}
		/// <summary>
		/// Wraps a one-byte value in a DataObject; the schema requires one TransmissionType in each
		/// PDOParameter.
		/// </summary>
		private void AppendTransmissionType(CANopenObjectListCANopenObjectCANopenSubObjectAccessType accessType, byte value, StringBuilder sb)
		{
			sb.AppendLine("      <cop:TransmissionType>");
			sb.AppendLine("        <cop:DataObject value=" + this.UInt8String(value) + this.AccessString(accessType) + " />");
			sb.AppendLine("      </cop:TransmissionType>");
		}
		/// <summary>
		/// Uses the overload that drops the $NODEID flag, so a $NODEID default still parses but no
		/// dependency is recorded.
		/// </summary>
		private string CommunicationCyclePeriod(CANopenObjectListCANopenObject coo)
		{
			uint value = this.UInt32FromString(coo.defaultValue);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("    <cop:CommunicationCyclePeriod>");
			stringBuilder.AppendLine("        <cop:DataObject value=" + this.UInt32String(value) + UserDefinedBusGenerator.AccessString(coo.accessType) + " />");
			stringBuilder.AppendLine("    </cop:CommunicationCyclePeriod>");
			this.AssertNoSubIndex(coo);
			return stringBuilder.ToString();
		}
		private string SynchronousWindowLength(CANopenObjectListCANopenObject coo)
		{
			uint value = this.UInt32FromString(coo.defaultValue);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("    <cop:SynchronousWindowLength>");
			stringBuilder.AppendLine("      <cop:DataObject value=" + this.UInt32String(value) + UserDefinedBusGenerator.AccessString(coo.accessType) + " />");
			stringBuilder.AppendLine("    </cop:SynchronousWindowLength>");
			this.AssertNoSubIndex(coo);
			return stringBuilder.ToString();
		}
		/// <summary>
		/// The parsed value is cast to ushort, keeping only the low 16 bits; 70000 would be written
		/// as 4464.
		/// </summary>
		private string GuardTime(CANopenObjectListCANopenObject coo)
		{
			uint value = this.UInt32FromString(coo.defaultValue);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("    <cop:GuardTime guardTime=" + this.UInt16String((ushort)value) + UserDefinedBusGenerator.AccessString(coo.accessType) + " />");
			this.AssertNoSubIndex(coo);
			return stringBuilder.ToString();
		}
		/// <summary>
		/// The cast to byte keeps the low 8 bits, e.g. 300 becomes 44.
		/// </summary>
		private string LifeTimeFactor(CANopenObjectListCANopenObject coo)
		{
			uint value = this.UInt32FromString(coo.defaultValue);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("    <cop:LifeTimeFactor lifeTimeFactor=" + this.UInt8String((byte)value) + UserDefinedBusGenerator.AccessString(coo.accessType) + " />");
			this.AssertNoSubIndex(coo);
			return stringBuilder.ToString();
		}
		private string CobIdTimeStampObject(CANopenObjectListCANopenObject coo)
		{
			bool dependsOnNodeId;
			uint value = this.UInt32FromString(coo.defaultValue, out dependsOnNodeId);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("    <cop:CobIdTimeStampObject>");
			this.AppendCOBId(coo.accessType, dependsOnNodeId, value, stringBuilder);
			stringBuilder.AppendLine("    </cop:CobIdTimeStampObject>");
			this.AssertNoSubIndex(coo);
			return stringBuilder.ToString();
		}
		private string CobIdEMCY(CANopenObjectListCANopenObject coo)
		{
			bool dependsOnNodeId;
			uint value = this.UInt32FromString(coo.defaultValue, out dependsOnNodeId);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("    <cop:CobIdEMCY>");
			this.AppendCOBId(coo.accessType, dependsOnNodeId, value, stringBuilder);
			stringBuilder.AppendLine("    </cop:CobIdEMCY>");
			this.AssertNoSubIndex(coo);
			return stringBuilder.ToString();
		}
		/// <summary>
		/// No cast is applied here, so the full parsed 32-bit value is written.
		/// </summary>
		private string InhibitTimeEMCY(CANopenObjectListCANopenObject coo)
		{
			uint value = this.UInt32FromString(coo.defaultValue);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("    <cop:InhibitTimeEMCY inhibitTimeEMCY=" + this.UInt32String(value) + UserDefinedBusGenerator.AccessString(coo.accessType) + " />");
			this.AssertNoSubIndex(coo);
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Writes one ConsumerHeartbeatTime per sub-object with sub-index above 0, skipping
		/// sub-index 0; the loop expects CANopenSubObject to be non-null, and these entries carry
		/// no writeAccess attribute.
		/// </summary>
		private string ConsumerHeartbeatTimeList(CANopenObjectListCANopenObject coo)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("    <cop:ConsumerHeartbeatTimeList>");
			foreach (CANopenObjectListCANopenObjectCANopenSubObject subObject in coo.CANopenSubObject)
			{
				byte subIndex = UserDefinedBusGenerator.UInt8FromBytes(subObject.subIndex);
				if (subIndex > 0)
				{
					uint value = this.UInt32FromString(subObject.defaultValue);
					stringBuilder.AppendLine("      <cop:ConsumerHeartbeatTime consumerHeartbeatTime=" + this.UInt32String(value) + " />");
				}
			}
			stringBuilder.AppendLine("    </cop:ConsumerHeartbeatTimeList>");
			return stringBuilder.ToString();
		}
		/// <summary>
		/// The cast to ushort keeps the low 16 bits, as in GuardTime.
		/// </summary>
		private string ProducerHeartbeatTime(CANopenObjectListCANopenObject coo)
		{
			uint value = this.UInt32FromString(coo.defaultValue);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("    <cop:ProducerHeartbeatTime producerHeartbeatTime=" + this.UInt16String((ushort)value) + UserDefinedBusGenerator.AccessString(coo.accessType) + " />");
			this.AssertNoSubIndex(coo);
			return stringBuilder.ToString();
		}
		private string SynchronousCounterOverflowValue(CANopenObjectListCANopenObject coo)
		{
			uint value = this.UInt32FromString(coo.defaultValue);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("    <cop:SynchronousCounterOverflowValue synchronousCounterOverflowValue=" + this.UInt32String(value) + UserDefinedBusGenerator.AccessString(coo.accessType) + " />");
			this.AssertNoSubIndex(coo);
			return stringBuilder.ToString();
		}
		private string EmergencyConsumerObject(CANopenObjectListCANopenObject coo)
		{
			bool dependsOnNodeId;
			uint value = this.UInt32FromString(coo.defaultValue, out dependsOnNodeId);
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("    <cop:EmergencyConsumerObject>");
			this.AppendCOBId(coo.accessType, dependsOnNodeId, value, stringBuilder);
			stringBuilder.AppendLine("    </cop:EmergencyConsumerObject>");
			this.AssertNoSubIndex(coo);
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Sub-index 1 becomes the CanOpenCommunicationError and every higher sub-index a
		/// SpecificError, in input order; sub-index 0 writes nothing. Each default is parsed before
		/// the sub-index is checked, so an unparsable sub-index 0 default still throws. With no
		/// sub-objects, the object's own default is used as the communication error.
		/// </summary>
		private string ErrorBehaviorObject(CANopenObjectListCANopenObject coo)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("    <cop:ErrorBehaviorObject>");
			if (UserDefinedBusGenerator.ObjectHasChildren(coo))
			{
				foreach (CANopenObjectListCANopenObjectCANopenSubObject subObject in coo.CANopenSubObject)
				{
					uint value = this.UInt32FromString(subObject.defaultValue);
					byte subIndex = UserDefinedBusGenerator.UInt8FromBytes(subObject.subIndex);
					if (subIndex == 1)
					{
						// Values are cast to byte, keeping the low 8 bits.
						stringBuilder.AppendLine("      <cop:CanOpenCommunicationError communicationError=" + this.UInt8String((byte)value) + this.AccessString(subObject.accessType) + " />");
					}
					else
					{
						if (subIndex > 1)
						{
							stringBuilder.AppendLine("      <cop:SpecificError specificError=" + this.UInt8String((byte)value) + this.AccessString(subObject.accessType) + " />");
						}
					}
				}
			}
			else
			{
				uint value = this.UInt32FromString(coo.defaultValue);
				stringBuilder.AppendLine("      <cop:CanOpenCommunicationError communicationError=" + this.UInt8String((byte)value) + UserDefinedBusGenerator.AccessString(coo.accessType) + " />");
			}
			stringBuilder.AppendLine("    </cop:ErrorBehaviorObject>");
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Writes one SDOParameter from this object's sub-objects: sub-index 1 becomes COBIdRx,
		/// sub-index 2 COBIdTx, and sub-index 0 is skipped; any other sub-index makes the returned
		/// value a GeneralErrorValue, while the element is still written.
		/// </summary>
		private ErrorValue SDOParameterList(StringBuilder sb, CANopenObjectListCANopenObject coo, ushort index)
		{
			ErrorValue result = null;
			sb.AppendLine("      <cop:SDOParameter canNodeID=" + this.UInt8String(this.nodeId) + " index=" + this.UInt16String(index) + ">");
			foreach (CANopenObjectListCANopenObjectCANopenSubObject subObject in coo.CANopenSubObject)
			{
				// A missing default is replaced with "0" on the input object itself, so it stays
				// "0" for any later reader of the same CANopen instance.
				if (subObject.defaultValue == null)
				{
					subObject.defaultValue = "0";
				}
				byte subIndex = UserDefinedBusGenerator.UInt8FromBytes(subObject.subIndex);
				if (subIndex == 1)
				{
					bool dependsOnNodeId;
					uint value = this.UInt32FromString(subObject.defaultValue, out dependsOnNodeId);
					sb.AppendLine("        <cop:COBIdRx>");
					this.AppendCOBId(subObject.accessType, dependsOnNodeId, value, sb);
					sb.AppendLine("        </cop:COBIdRx>");
				}
				else
				{
					if (subIndex == 2)
					{
						bool dependsOnNodeId;
						uint value = this.UInt32FromString(subObject.defaultValue, out dependsOnNodeId);
						sb.AppendLine("        <cop:COBIdTx>");
						this.AppendCOBId(subObject.accessType, dependsOnNodeId, value, sb);
						sb.AppendLine("        </cop:COBIdTx>");
					}
					else
					{
						if (subIndex != 0)
						{
							result = new GeneralErrorValue("Unexpected SubIndex for SDOParameter= " + index.ToString() + ". subIndex=" + subIndex.ToString());
						}
					}
				}
			}
			sb.AppendLine("      </cop:SDOParameter>");
			return result;
		}
		/// <summary>
		/// Writes one PDOParameter: sub-index 1 gives the COBId, sub-index 2 the TransmissionType
		/// (low 8 bits of the default), and all other sub-indices are ignored. The name passes
		/// through SecurityElement.Escape, so characters such as &amp; and &lt; become entity
		/// references inside the attribute.
		/// </summary>
		private string PDOParameterList(CANopenObjectListCANopenObject coo, ushort index)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("      <cop:PDOParameter index=" + this.UInt16String(index) + " name=\"" + SecurityElement.Escape(coo.name) + "\">");
			foreach (CANopenObjectListCANopenObjectCANopenSubObject subObject in coo.CANopenSubObject)
			{
				byte subIndex = UserDefinedBusGenerator.UInt8FromBytes(subObject.subIndex);
				if (subIndex == 1)
				{
					bool dependsOnNodeId;
					uint value = this.UInt32FromString(subObject.defaultValue, out dependsOnNodeId);
					this.AppendCOBId(subObject.accessType, dependsOnNodeId, value, stringBuilder);
				}
				else
				{
					if (subIndex == 2)
					{
						byte value = (byte)this.UInt32FromString(subObject.defaultValue);
						this.AppendTransmissionType(subObject.accessType, value, stringBuilder);
					}
				}
			}
			stringBuilder.AppendLine("      </cop:PDOParameter>");
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Counts mapping entries while writing them, then inserts the opening PDOMapping tag at
		/// position 0, because pdoMappingValueSubIndex0 needs the final count. For example
		/// sub-indices 0, 1 and 2 give two MappingEntry elements and a count of 2. An object with
		/// no sub-objects, or with only sub-index 0, yields an empty string, which the caller
		/// appends as nothing.
		/// </summary>
		private string PDOMappingList(CANopenObjectListCANopenObject coo, ushort index)
		{
			StringBuilder stringBuilder = new StringBuilder();
			byte mappingCount = 0;
			if (UserDefinedBusGenerator.ObjectHasChildren(coo))
			{
				foreach (CANopenObjectListCANopenObjectCANopenSubObject subObject in coo.CANopenSubObject)
				{
					byte subIndex = UserDefinedBusGenerator.UInt8FromBytes(subObject.subIndex);
					if (subIndex > 0)
					{
						mappingCount += 1;
						uint value = this.UInt32FromString(subObject.defaultValue);
						stringBuilder.AppendLine("        <cop:MappingEntry applicationObject=" + this.UInt32String(value) + this.AccessString(subObject.accessType) + " name=\"" + SecurityElement.Escape(subObject.name) + "\"/>");
					}
				}
				if (mappingCount > 0)
				{
					// The UInt16String and UInt8String calls for this header run after the
					// entries, so their buffered comments come after the entry comments in
					// commentElement.
					stringBuilder.Insert(0, "      <cop:PDOMapping index=" + this.UInt16String(index) + " pdoMappingValueSubIndex0=" + this.UInt8String(mappingCount) + UserDefinedBusGenerator.AccessString(coo.accessType) + ">" + Environment.NewLine);
					stringBuilder.AppendLine("      </cop:PDOMapping>");
				}
			}
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Writes one DeviceParam per writable value: each sub-object with sub-index above 0, or
		/// the object itself as sub-index 0 when it has no sub-objects. Const and read-only entries
		/// and entries without a default are skipped. The value is written in hex with a width set
		/// by the first byte of dataType: 5 gives two digits, 6 four and 7 eight; any other type
		/// code writes nothing.
		/// </summary>
		private string DeviceParamList(CANopenObjectListCANopenObject coo, ushort index)
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (UserDefinedBusGenerator.ObjectHasChildren(coo))
			{
				foreach (CANopenObjectListCANopenObjectCANopenSubObject subObject in coo.CANopenSubObject)
				{
					byte subIndex = UserDefinedBusGenerator.UInt8FromBytes(subObject.subIndex);
					if (subIndex > 0)
					{
						if (subObject.accessType == CANopenObjectListCANopenObjectCANopenSubObjectAccessType.@const || subObject.accessType == CANopenObjectListCANopenObjectCANopenSubObjectAccessType.ro || subObject.defaultValue == null)
						{
							continue;
						}
						// Example: dataType[0] of 6 and default "0x1234" give
						// deviceParamValue="1234"; forceHex keeps the value out of the comment
						// buffer, but index and subIndex still buffer theirs.
						uint value = this.UInt32FromString(subObject.defaultValue);
						if (subObject.dataType[0] == 5)
						{
							stringBuilder.AppendLine("      <cop:DeviceParam index=" + this.UInt16String(index) + " subIndex=" + this.UInt8String(subIndex) + " deviceParamValue=" + this.UInt8String((byte)value, true) + " />");
						}
						else
						{
							if (subObject.dataType[0] == 6)
							{
								stringBuilder.AppendLine("      <cop:DeviceParam index=" + this.UInt16String(index) + " subIndex=" + this.UInt8String(subIndex) + " deviceParamValue=" + this.UInt16String((ushort)value, true) + " />");
							}
							else
							{
								if (subObject.dataType[0] == 7)
								{
									stringBuilder.AppendLine("      <cop:DeviceParam index=" + this.UInt16String(index) + " subIndex=" + this.UInt8String(subIndex) + " deviceParamValue=" + this.UInt32String(value, true) + " />");
								}
							}
						}
					}
					// Called for every sub-object, skipped ones included, so comments are flushed
					// after each entry.
					this.AddComment(stringBuilder);
				}
			}
			else
			{
				// Starts true and is cleared by a const or read-only access type or by a missing
				// default.
				bool hasWritableDefault = true;
				if (coo.accessType == CANopenObjectListCANopenObjectAccessType.@const || coo.accessType == CANopenObjectListCANopenObjectAccessType.ro)
				{
					hasWritableDefault = false;
				}
				if (coo.defaultValue == null)
				{
					hasWritableDefault = false;
				}
				if (hasWritableDefault)
				{
					// An object without sub-objects is written with sub-index 0.
					byte subIndex = 0;
					uint value = this.UInt32FromString(coo.defaultValue);
					if (coo.dataType[0] == 5)
					{
						stringBuilder.AppendLine("      <cop:DeviceParam index=" + this.UInt16String(index) + " subIndex=" + this.UInt8String(subIndex) + " deviceParamValue=" + this.UInt8String((byte)value, true) + " />");
					}
					else
					{
						if (coo.dataType[0] == 6)
						{
							stringBuilder.AppendLine("      <cop:DeviceParam index=" + this.UInt16String(index) + " subIndex=" + this.UInt8String(subIndex) + " deviceParamValue=" + this.UInt16String((ushort)value, true) + " />");
						}
						else
						{
							if (coo.dataType[0] == 7)
							{
								stringBuilder.AppendLine("      <cop:DeviceParam index=" + this.UInt16String(index) + " subIndex=" + this.UInt8String(subIndex) + " deviceParamValue=" + this.UInt32String(value, true) + " />");
							}
						}
					}
					this.AddComment(stringBuilder);
				}
			}
			return stringBuilder.ToString();
		}
		/// <summary>
		/// The invariant culture keeps numbers and hex digits the same whatever the thread culture
		/// is.
		/// </summary>
		private static string FormatInvariant(string format, params object[] args)
		{
			return string.Format(CultureInfo.InvariantCulture, format, args);
		}
		/// <summary>
		/// Writes the buffered comments as one line and starts a new buffer; with comments off the
		/// buffer stays empty, so nothing is written.
		/// </summary>
		private void AddComment(StringBuilder sb)
		{
			if (this.generateComments && this.commentElement.Length > 0)
			{
				sb.AppendLine(this.commentElement.ToString());
				this.commentElement = new StringBuilder();
			}
		}
		/// <summary>
		/// Throws, through ThrowException, when the object has any sub-object, with the object
		/// index in decimal in the message; otherwise it returns null, and callers do not use the
		/// result.
		/// </summary>
		private ErrorValue AssertNoSubIndex(CANopenObjectListCANopenObject coo)
		{
			ErrorValue result = null;
			if (UserDefinedBusGenerator.ObjectHasChildren(coo))
			{
				this.ThrowException("CANopen object has unexpected SubIndex: " + UserDefinedBusGenerator.UInt16FromBytes(coo.index).ToString());
			}
			return result;
		}
		private void ThrowException(string message)
		{
			throw new Exception(message);
		}
		/// <summary>
		/// True only for a non-null, non-empty sub-object array.
		/// </summary>
		private static bool ObjectHasChildren(CANopenObjectListCANopenObject coo)
		{
			return coo.CANopenSubObject != null && coo.CANopenSubObject.Length > 0;
		}
		private void AddIfSet(StringBuilder sb, string xmlSnippet)
		{
			if (xmlSnippet != null)
			{
				sb.Append(xmlSnippet);
			}
		}
		private string ObjectDispatchingList(CANopenObjectListCANopenObject coo, ushort index)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		private string ObjectScannerList(CANopenObjectListCANopenObject coo, ushort index)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// Overload that discards the $NODEID flag.
		/// </summary>
		private uint UInt32FromString(string text)
		{
			bool dependsOnNodeId;
			return this.UInt32FromString(text, out dependsOnNodeId);
		}
		/// <summary>
		/// Parses a default-value string. Null counts as "0", and the text is lower-cased and
		/// trimmed first, so "0X1F" and "$NODEID" match. Text with $ must be exactly two
		/// +-separated parts, one of them $nodeid, in either order: "$NODEID+0x180" and
		/// "0x180+$NODEID" both give nodeId + 384 and set dependsOnNodeId; other dynamic text
		/// throws. Text starting 0x is parsed as hex and anything else as a decimal uint, so "0x"
		/// alone or a negative number makes uint.Parse throw.
		/// </summary>
		private uint UInt32FromString(string text, out bool dependsOnNodeId)
		{
			uint result = 0u;
			dependsOnNodeId = false;
			text = (text ?? "0").ToLower().Trim();
			if (text.Contains("$"))
			{
				dependsOnNodeId = true;
				string[] parts = text.Split('+');
				if (parts.Length == 2)
				{
					string variable = parts[0].Trim();
					string offset = parts[1].Trim();
					if (!variable.StartsWith("$"))
					{
						string swap = variable;
						variable = offset;
						offset = swap;
					}
					if (variable == "$nodeid")
					{
						// The offset is parsed recursively, so it may itself be hex or decimal.
						result = this.nodeId + this.UInt32FromString(offset);
					}
					else
					{
						this.ThrowException("Dynamic variable unexpected: " + offset);
					}
				}
				else
				{
					this.ThrowException("value unexpected!");
				}
			}
			else
			{
				if (text.StartsWith("0x"))
				{
					if (text.Length > 1)
					{
						if (text[1] == 'x')
						{
							// The 0x prefix is dropped because NumberStyles.HexNumber does not
							// accept it.
							text = text.Substring(2);
						}
						result = uint.Parse(text, NumberStyles.HexNumber);
					}
					else
					{
						result = 0u;
					}
				}
				else
				{
					result = uint.Parse(text);
				}
			}
			return result;
		}
		private string UInt32String(uint value)
		{
			return this.UInt32String(value, false);
		}
		/// <summary>
		/// With forceHex the value is written as eight lowercase hex digits and nothing is
		/// buffered; otherwise it is written in decimal and, when comments are on, a matching
		/// comment is buffered, e.g. 128 gives "128" plus &lt;!-- 128 = 0x00000080 --&gt;.
		/// </summary>
		private string UInt32String(uint value, bool forceHex)
		{
			if (forceHex)
			{
				return UserDefinedBusGenerator.FormatInvariant("\"{0:x8}\"", value);
			}
			if (this.generateComments)
			{
				this.commentElement.Append(UserDefinedBusGenerator.FormatInvariant("<!-- {0} = 0x{0:x8} -->", value));
			}
			return UserDefinedBusGenerator.FormatInvariant("\"{0}\"", value);
		}
		private string UInt16String(ushort value)
		{
			return this.UInt16String(value, false);
		}
		/// <summary>
		/// Same scheme with four hex digits: 4101 gives "4101" and buffers &lt;!-- 4101 = 0x1005
		/// --&gt;; forced hex gives "1005".
		/// </summary>
		private string UInt16String(ushort value, bool forceHex)
		{
			if (forceHex)
			{
				return UserDefinedBusGenerator.FormatInvariant("\"{0:x4}\"", value);
			}
			if (this.generateComments)
			{
				this.commentElement.Append(UserDefinedBusGenerator.FormatInvariant("<!-- {0} = 0x{0:x4} -->", value));
			}
			return UserDefinedBusGenerator.FormatInvariant("\"{0}\"", value);
		}
		private string UInt8String(byte value)
		{
			return this.UInt8String(value, false);
		}
		/// <summary>
		/// Same scheme with two hex digits: 5 gives "5" and buffers &lt;!-- 5 = 0x05 --&gt;; forced
		/// hex gives "05".
		/// </summary>
		private string UInt8String(byte value, bool forceHex)
		{
			if (forceHex)
			{
				return UserDefinedBusGenerator.FormatInvariant("\"{0:x2}\"", value);
			}
			if (this.generateComments)
			{
				this.commentElement.Append(UserDefinedBusGenerator.FormatInvariant("<!-- {0} = 0x{0:x2} -->", value));
			}
			return UserDefinedBusGenerator.FormatInvariant("\"{0}\"", value);
		}
		/// <summary>
		/// Writes booleans as a quoted 1 or 0, ready to follow an attribute name's equals sign.
		/// </summary>
		private string BoolString(bool value)
		{
			if (value)
			{
				return "\"1\"";
			}
			return "\"0\"";
		}
		/// <summary>
		/// Only _rw adds fdt:writeAccess="1"; every other access type returns an empty string, so
		/// the attribute is left out rather than written as 0.
		/// </summary>
		private static string AccessString(CANopenObjectListCANopenObjectAccessType accessType)
		{
			bool writable = false;
			if (accessType == CANopenObjectListCANopenObjectAccessType._rw)
			{
				writable = true;
			}
			StringBuilder stringBuilder = new StringBuilder();
			if (writable)
			{
				stringBuilder.Append(" fdt:writeAccess=\"1\"");
			}
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Sub-object counterpart with the same rule.
		/// </summary>
		private string AccessString(CANopenObjectListCANopenObjectCANopenSubObjectAccessType accessType)
		{
			bool writable = false;
			if (accessType == CANopenObjectListCANopenObjectCANopenSubObjectAccessType._rw)
			{
				writable = true;
			}
			StringBuilder stringBuilder = new StringBuilder();
			if (writable)
			{
				stringBuilder.Append(" fdt:writeAccess=\"1\"");
			}
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Folds bytes big-endian into 16 bits: {0x10, 0x05} gives 0x1005 (4101). The shift
		/// truncates to ushort, so only the last two bytes of a longer array count, and an empty
		/// array gives 0.
		/// </summary>
		private static ushort UInt16FromBytes(byte[] bytes)
		{
			ushort value = 0;
			foreach (byte b in bytes)
			{
				value = (ushort)(value << 8);
				value += b;
			}
			return value;
		}
		/// <summary>
		/// Reads only the first byte; an empty array throws IndexOutOfRangeException.
		/// </summary>
		private static byte UInt8FromBytes(byte[] bytes)
		{
			return bytes[0];
		}
		/// <summary>
		/// Runs once before the class is first used; the lines are joined with Environment.NewLine
		/// and end with one, so the schema sits on its own lines inside UserDefinedBus.
		/// </summary>
		static UserDefinedBusGenerator()
		{
			string[] schemaLines = new string[]
			{
				"<Schema name=\"FDTCANopenParameterSchema\" xmlns=\"urn:schemas-microsoft-com:xml-data\" xmlns:dt=\"urn:schemas-microsoft-com:datatypes\">",
				"  <AttributeType name=\"index\" dt:type=\"ui2\" />",
				"  <AttributeType name=\"subIndex\" dt:type=\"ui1\" />",
				"  <AttributeType name=\"baudRateValue\" dt:type=\"enumeration\" dt:values=\"10Kbps 20Kbps 50Kbps 100Kbps 125Kbps 250Kbps 500Kbps 800Kbps 1000Kbps autobaudRate\" />",
				"  <AttributeType name=\"canNodeID\" dt:type=\"ui1\" />",
				"  <AttributeType name=\"applicationObject\" dt:type=\"ui4\" />",
				"  <AttributeType name=\"scanObject\" dt:type=\"ui4\" />",
				"  <AttributeType name=\"dispatchObject\" dt:type=\"ui8\" />",
				"  <AttributeType name=\"minValue\" dt:type=\"ui4\" />",
				"  <AttributeType name=\"maxValue\" dt:type=\"ui4\" />",
				"  <AttributeType name=\"value\" dt:type=\"ui4\" />",
				"  <AttributeType name=\"default\" dt:type=\"ui4\" />",
				"  <AttributeType name=\"lssSupported\" dt:type=\"boolean\" />",
				"  <AttributeType name=\"guardTime\" dt:type=\"ui2\" />",
				"  <AttributeType name=\"lifeTimeFactor\" dt:type=\"ui1\" />",
				"  <AttributeType name=\"inhibitTimeEMCY\" dt:type=\"ui2\" />",
				"  <AttributeType name=\"synchronousCounterOverflowValue\" dt:type=\"ui1\" />",
				"  <AttributeType name=\"consumerHeartbeatTime\" dt:type=\"ui4\" />",
				"  <AttributeType name=\"producerHeartbeatTime\" dt:type=\"ui2\" />",
				"  <AttributeType name=\"communicationError\" dt:type=\"ui1\" />",
				"  <AttributeType name=\"specificError\" dt:type=\"ui1\" />",
				"  <AttributeType name=\"groupMessaging\" dt:type=\"boolean\" />",
				"  <AttributeType name=\"dynamicChannels\" dt:type=\"ui1\" />",
				"  <AttributeType name=\"selfStartingDevice\" dt:type=\"boolean\" />",
				"  <AttributeType name=\"bootUpSlave\" dt:type=\"boolean\" />",
				"  <AttributeType name=\"sdoRequestingDevice\" dt:type=\"boolean\" />",
				"  <AttributeType name=\"pdoMappingValueSubIndex0\" dt:type=\"ui1\" />",
				"  <AttributeType name=\"deviceParamValue\" dt:type=\"bin.hex\" />",
				"  <AttributeType name=\"name\" dt:type=\"string\" />",
				"  <AttributeType name=\"dependsOnNodeId\" dt:type=\"boolean\" default=\"0\"/>",
				"  <AttributeType name=\"offset\" dt:type=\"ui4\"/>",
				"  <ElementType name=\"DataObject\" content=\"empty\" model=\"closed\">",
				"    <attribute type=\"minValue\" required=\"no\" />",
				"    <attribute type=\"maxValue\" required=\"no\" />",
				"    <attribute type=\"value\" required=\"yes\" />",
				"    <attribute type=\"default\" required=\"no\" />",
				"    <attribute type=\"fdt:writeAccess\" required=\"no\" />",
				"  </ElementType>",
				"  <ElementType name=\"COBId\" content=\"eltOnly\" model=\"closed\">",
				"    <attribute type=\"dependsOnNodeId\" required=\"no\"/>",
				"    <attribute type=\"offset\" required=\"no\" />",
				"    <element type=\"DataObject\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"COBIdRx\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"COBId\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"COBIdTx\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"COBId\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"SDOParameter\" content=\"eltOnly\" model=\"closed\">",
				"    <attribute type=\"index\" required=\"yes\" />",
				"    <attribute type=\"canNodeID\" required=\"no\" />",
				"    <element type=\"COBIdRx\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"    <element type=\"COBIdTx\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"SDOParameterList\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"SDOParameter\" minOccurs=\"1\" maxOccurs=\"*\" />",
				"  </ElementType>",
				"  <ElementType name=\"CobIdSyncMessage\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"COBId\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"CobIdTimeStampObject\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"COBId\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"CobIdEMCY\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"COBId\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"ScanObjectEntry\" content=\"empty\" model=\"closed\">",
				"    <attribute type=\"scanObject\" required=\"yes\" />",
				"    <attribute type=\"fdt:writeAccess\" required=\"no\" />",
				"  </ElementType>",
				"  <ElementType name=\"ObjectScannerList\" content=\"eltOnly\" model=\"closed\">",
				"    <attribute type=\"index\" required=\"yes\" />",
				"    <attribute type=\"fdt:writeAccess\" required=\"no\" />",
				"    <element type=\"ScanObjectEntry\" minOccurs=\"1\" maxOccurs=\"*\" />",
				"  </ElementType>",
				"  <ElementType name=\"DispatchObjectEntry\" content=\"empty\" model=\"closed\">",
				"    <attribute type=\"dispatchObject\" required=\"yes\" />",
				"    <attribute type=\"fdt:writeAccess\" required=\"no\" />",
				"  </ElementType>",
				"  <ElementType name=\"ObjectDispatchingList\" content=\"eltOnly\" model=\"closed\">",
				"    <attribute type=\"index\" required=\"yes\" />",
				"    <attribute type=\"fdt:writeAccess\" required=\"no\" />",
				"    <element type=\"DispatchObjectEntry\" minOccurs=\"1\" maxOccurs=\"*\" />",
				"  </ElementType>",
				"  <ElementType name=\"DeviceParam\" content=\"empty\" model=\"closed\">",
				"    <attribute type=\"index\" required=\"yes\"/>",
				"    <attribute type=\"subIndex\" required=\"no\"/>",
				"    <attribute type=\"deviceParamValue\" required=\"yes\"/>",
				"  </ElementType>",
				"  <ElementType name=\"DeviceParamList\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"DeviceParam\" minOccurs=\"1\" maxOccurs=\"*\"/>",
				"  </ElementType>",
				"  <ElementType name=\"BaudRate\" content=\"empty\" model=\"closed\">",
				"    <attribute type=\"baudRateValue\" required=\"yes\" />",
				"  </ElementType>",
				"  <ElementType name=\"SupportedBaudRates\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"BaudRate\" minOccurs=\"1\" maxOccurs=\"*\" />",
				"  </ElementType>",
				"  <ElementType name=\"SynchronousWindowLength\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"DataObject\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"InhibitTime\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"DataObject\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"TransmissionType\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"DataObject\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"CompatibilityEntry\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"DataObject\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"EventTimer\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"DataObject\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"SyncStartValue\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"DataObject\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"PDOParameter\" content=\"eltOnly\" model=\"closed\">",
				"    <attribute type=\"index\" required=\"yes\" />",
				"    <attribute type=\"name\" required=\"yes\"/>",
				"    <element type=\"COBId\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"    <element type=\"TransmissionType\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"    <element type=\"InhibitTime\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"CompatibilityEntry\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"EventTimer\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"SyncStartValue\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"PDOParameterList\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"PDOParameter\" minOccurs=\"1\" maxOccurs=\"*\" />",
				"  </ElementType>",
				"  <ElementType name=\"MappingEntry\" content=\"eltOnly\" model=\"closed\">",
				"    <attribute type=\"applicationObject\" required=\"yes\" />",
				"    <attribute type=\"name\" required=\"yes\"/>",
				"    <attribute type=\"fdt:writeAccess\" required=\"no\" />",
				"    <element type=\"fdt:ChannelReferences\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"PDOMapping\" content=\"eltOnly\" model=\"closed\">",
				"    <attribute type=\"index\" required=\"yes\" />",
				"    <attribute type=\"fdt:writeAccess\" required=\"no\" />",
				"    <attribute type=\"pdoMappingValueSubIndex0\" required=\"yes\" />",
				"    <element type=\"MappingEntry\" minOccurs=\"1\" maxOccurs=\"*\" />",
				"  </ElementType>",
				"  <ElementType name=\"PDOMappingList\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"PDOMapping\" minOccurs=\"1\" maxOccurs=\"*\" />",
				"  </ElementType>",
				"  <ElementType name=\"GuardTime\" content=\"empty\" model=\"closed\">",
				"    <attribute type=\"guardTime\" required=\"yes\" />",
				"    <attribute type=\"fdt:writeAccess\" required=\"no\" />",
				"  </ElementType>",
				"  <ElementType name=\"LifeTimeFactor\" content=\"empty\" model=\"closed\">",
				"    <attribute type=\"lifeTimeFactor\" required=\"yes\" />",
				"    <attribute type=\"fdt:writeAccess\" required=\"no\" />",
				"  </ElementType>",
				"  <ElementType name=\"InhibitTimeEMCY\" content=\"empty\" model=\"closed\">",
				"    <attribute type=\"inhibitTimeEMCY\" required=\"yes\" />",
				"    <attribute type=\"fdt:writeAccess\" required=\"no\" />",
				"  </ElementType>",
				"  <ElementType name=\"EmergencyConsumerObject\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"COBId\" minOccurs=\"1\" maxOccurs=\"*\" />",
				"  </ElementType>",
				"  <ElementType name=\"CommunicationCyclePeriod\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"DataObject\" minOccurs=\"1\" maxOccurs=\"1\"/>",
				"  </ElementType>",
				"  <ElementType name=\"SynchronousCounterOverflowValue\" content=\"empty\" model=\"closed\">",
				"    <attribute type=\"synchronousCounterOverflowValue\" required=\"yes\" />",
				"    <attribute type=\"fdt:writeAccess\" required=\"no\" />",
				"  </ElementType>",
				"  <ElementType name=\"ConsumerHeartbeatTime\" content=\"empty\" model=\"closed\">",
				"    <attribute type=\"consumerHeartbeatTime\" required=\"yes\" />",
				"  </ElementType>",
				"  <ElementType name=\"ConsumerHeartbeatTimeList\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"ConsumerHeartbeatTime\" minOccurs=\"1\" maxOccurs=\"*\" />",
				"  </ElementType>",
				"  <ElementType name=\"ProducerHeartbeatTime\" content=\"empty\" model=\"closed\">",
				"    <attribute type=\"producerHeartbeatTime\" required=\"yes\" />",
				"    <attribute type=\"fdt:writeAccess\" required=\"no\" />",
				"  </ElementType>",
				"  <ElementType name=\"CanOpenCommunicationError\" content=\"empty\" model=\"closed\">",
				"    <attribute type=\"communicationError\" required=\"yes\" />",
				"    <attribute type=\"fdt:writeAccess\" required=\"no\" />",
				"  </ElementType>",
				"  <ElementType name=\"SpecificError\" content=\"empty\" model=\"closed\">",
				"    <attribute type=\"specificError\" required=\"yes\" />",
				"    <attribute type=\"fdt:writeAccess\" required=\"no\" />",
				"  </ElementType>",
				"  <ElementType name=\"ErrorBehaviorObject\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"CanOpenCommunicationError\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"    <element type=\"SpecificError\" minOccurs=\"0\" maxOccurs=\"*\" />",
				"  </ElementType>",
				"  <ElementType name=\"Device\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"CobIdSyncMessage\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"CommunicationCyclePeriod\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"SynchronousWindowLength\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"GuardTime\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"LifeTimeFactor\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"CobIdTimeStampObject\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"CobIdEMCY\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"InhibitTimeEMCY\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"ConsumerHeartbeatTimeList\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"ProducerHeartbeatTime\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"SynchronousCounterOverflowValue\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"EmergencyConsumerObject\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"ErrorBehaviorObject\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"SDOParameterList\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"PDOParameterList\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"PDOMappingList\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"ObjectScannerList\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"ObjectDispatchingList\" minOccurs=\"0\" maxOccurs=\"1\" />",
				"    <element type=\"DeviceParamList\" minOccurs=\"0\" maxOccurs=\"1\"/>",
				"  </ElementType>",
				"  <ElementType name=\"NetworkManagement\" content=\"eltOnly\" model=\"closed\">",
				"    <attribute type=\"canNodeID\" required=\"yes\" />",
				"    <attribute type=\"lssSupported\" required=\"no\" />",
				"    <attribute type=\"groupMessaging\" required=\"no\" />",
				"    <attribute type=\"dynamicChannels\" required=\"no\" />",
				"    <attribute type=\"selfStartingDevice\" required=\"no\" />",
				"    <attribute type=\"bootUpSlave\" required=\"no\" />",
				"    <attribute type=\"sdoRequestingDevice\" required=\"no\" />",
				"    <element type=\"SupportedBaudRates\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"  </ElementType>",
				"  <ElementType name=\"DeviceList\" content=\"eltOnly\" model=\"closed\">",
				"    <element type=\"NetworkManagement\" minOccurs=\"1\" maxOccurs=\"1\" />",
				"    <element type=\"Device\" minOccurs=\"1\" maxOccurs=\"*\" />",
				"  </ElementType>",
				"</Schema>"
			};
			// The Schema name in the first line is what the #FDTCANopenParameterSchema reference
			// in the DeviceList namespace declaration points to.
			UserDefinedBusGenerator.canopenInlineSchema = string.Join(Environment.NewLine, schemaLines) + Environment.NewLine;
		}
	}
}
