/*
 * Maps an ISO 15745 profile file onto classes for XmlSerializer. The root holds either one
 * ProfileBody or a ProfilesBody with several, plus lists of further file names that DdxmlTree
 * loads as child trees. Each profile body leads through DeviceManager to communication entities. A
 * CANopen entity carries its general features, its supported baud rates and an object list whose
 * objects may hold sub-objects.
 */
using System.Xml.Serialization;

namespace DDXML_V35
{
	[XmlRoot("ISO15745Profile")]
	public class ISO15745Profile
	{
		/// <summary>
		/// The element name picks the type, so Item is a ProfileBody or a ProfilesBody; it stays
		/// null when neither element is present.
		/// </summary>
		[XmlElement("ProfileBody", typeof(ProfileBody))]
		[XmlElement("ProfilesBody", typeof(ProfilesBody))]
		public object Item;

		/// <summary>
		/// Each entry is a file name that DdxmlTree trims and resolves against the folder of this
		/// file.
		/// </summary>
		[XmlElement("Assembly")]
		public string[] Assembly;

		[XmlElement("Communication")]
		public string[] Communication;

		[XmlElement("Extension")]
		public string[] Extension;

		[XmlElement("IoBase")]
		public string[] IoBase;
	}

	public class ProfilesBody
	{
		[XmlElement("ProfileBody")]
		public ProfileBody[] ProfileBody;
	}

	public class ProfileBody
	{
		public DeviceManager DeviceManager;
	}

	public class DeviceManager
	{
		[XmlElement("communicationEntity")]
		public communicationEntity[] communicationEntity;
	}

	public class communicationEntity
	{
		/// <summary>
		/// Only a CANopen child is mapped, so an entity without one keeps Item null.
		/// </summary>
		[XmlElement("CANopen", typeof(CANopen))]
		public object Item;
	}

	public class CANopen
	{
		public CANopenFeatures CANopenFeatures;

		public CANopenObjectList CANopenObjectList;
	}

	public class CANopenFeatures
	{
		public CANopenFeaturesCANopenGeneralFeatures CANopenGeneralFeatures;

		public CANopenFeaturesBaudRate baudRate;
	}

	public class CANopenFeaturesCANopenGeneralFeatures
	{
		[XmlAttribute]
		public bool bootUpSlave;

		[XmlAttribute]
		public byte dynamicChannels;

		[XmlAttribute]
		public bool groupMessaging;

		[XmlAttribute]
		public bool layerSettingServiceSlave;

		[XmlAttribute]
		public bool SDORequestingDevice;

		[XmlAttribute]
		public bool selfStartingDevice;
	}

	public class CANopenFeaturesBaudRate
	{
		[XmlElement("supportedBaudRate")]
		public CANopenFeaturesBaudRateSupportedBaudRate[] supportedBaudRate;
	}

	public class CANopenFeaturesBaudRateSupportedBaudRate
	{
		[XmlAttribute]
		public CANopenFeaturesBaudRateSupportedBaudRateValue value;
	}

	public enum CANopenFeaturesBaudRateSupportedBaudRateValue
	{
		/// <summary>
		/// XmlEnum maps the spaced text of the file, for example "125 Kbps", onto a member name
		/// that cannot hold spaces.
		/// </summary>
		[XmlEnum("10 Kbps")]
		Item10Kbps,
		[XmlEnum("20 Kbps")]
		Item20Kbps,
		[XmlEnum("50 Kbps")]
		Item50Kbps,
		[XmlEnum("100 Kbps")]
		Item100Kbps,
		[XmlEnum("125 Kbps")]
		Item125Kbps,
		[XmlEnum("250 Kbps")]
		Item250Kbps,
		[XmlEnum("500 Kbps")]
		Item500Kbps,
		[XmlEnum("800 Kbps")]
		Item800Kbps,
		[XmlEnum("1000 Kbps")]
		Item1000Kbps,
		[XmlEnum("auto-baudRate")]
		autobaudRate
	}

	public class CANopenObjectList
	{
		[XmlElement("CANopenObject")]
		public CANopenObjectListCANopenObject[] CANopenObject;
	}

	public class CANopenObjectListCANopenObject
	{
		[XmlElement("CANopenSubObject")]
		public CANopenObjectListCANopenObjectCANopenSubObject[] CANopenSubObject;

		/// <summary>
		/// hexBinary reads the digits as bytes in the order written, so "1000" becomes the two
		/// bytes 0x10, 0x00, which is 4096 when read as a number.
		/// </summary>
		[XmlAttribute(DataType = "hexBinary")]
		public byte[] index;

		[XmlAttribute]
		public string name;

		[XmlAttribute(DataType = "hexBinary")]
		public byte[] dataType;

		[XmlAttribute]
		public CANopenObjectListCANopenObjectAccessType accessType;

		/// <summary>
		/// This is kept as text because it may hold an expression such as "$NODEID+0x600" rather
		/// than a plain number.
		/// </summary>
		[XmlAttribute]
		public string defaultValue;
	}

	public class CANopenObjectListCANopenObjectCANopenSubObject
	{
		[XmlAttribute(DataType = "hexBinary")]
		public byte[] subIndex;

		[XmlAttribute]
		public string name;

		[XmlAttribute(DataType = "hexBinary")]
		public byte[] dataType;

		[XmlAttribute]
		public CANopenObjectListCANopenObjectCANopenSubObjectAccessType accessType;

		[XmlAttribute]
		public string defaultValue;
	}

	public enum CANopenObjectListCANopenObjectAccessType
	{
		@const,
		ro,
		wo,
		/// <summary>
		/// XmlEnum lets the member _rw read and write the text "rw".
		/// </summary>
		[XmlEnum("rw")]
		_rw
	}

	public enum CANopenObjectListCANopenObjectCANopenSubObjectAccessType
	{
		@const,
		ro,
		wo,
		[XmlEnum("rw")]
		_rw
	}
}
