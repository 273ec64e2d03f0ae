/*
 * xUnit tests for DdxmlTransformer used through its IDdxml and IDdxmlDtmParameter interfaces. Each
 * test writes small profile files into its own temporary folder, loads them, parses the returned
 * XML and checks elements in the Cop namespace. Error results are strings made of a hex code, an
 * error namespace and a text, and null means success. The transformer keeps the last loaded file,
 * so GetBusInformationElement only answers after LoadDdxmlFromFile.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace JaldeMex.Fdt.ParameterHelper.Tests
{
	public class DdxmlTransformerTests : IDisposable
	{
		/// <summary>
		/// The values are chosen so that the output attributes can be checked:
		/// layerSettingServiceSlave true gives lssSupported 1, and groupMessaging false gives 0.
		/// Two baud rates are listed.
		/// </summary>
		private const string Features =
			"<CANopenFeatures><CANopenGeneralFeatures bootUpSlave=\"true\" dynamicChannels=\"3\" groupMessaging=\"false\" layerSettingServiceSlave=\"true\" SDORequestingDevice=\"false\" selfStartingDevice=\"true\" />" +
			"<baudRate><supportedBaudRate value=\"125 Kbps\" /><supportedBaudRate value=\"auto-baudRate\" /></baudRate></CANopenFeatures>";

		/// <summary>
		/// One object of each kind is given. 1000 is reported as unprocessed, 1014 carries a
		/// node-id expression, 1200 is an SDO, and 1800 is a PDO mapped by 1A00. 1801 is a PDO
		/// without a mapping, 2000 is a writable device parameter and 2001 a read-only one.
		/// </summary>
		private const string Objects =
			"<CANopenObject index=\"1000\" name=\"Device type\" dataType=\"07\" accessType=\"ro\" defaultValue=\"0x191\" />" +
			"<CANopenObject index=\"1014\" name=\"COB-ID EMCY\" dataType=\"07\" accessType=\"ro\" defaultValue=\"0x80+$NODEID\" />" +
			"<CANopenObject index=\"1200\" name=\"Server SDO\"><CANopenSubObject subIndex=\"01\" dataType=\"07\" accessType=\"ro\" defaultValue=\"$NODEID+0x600\" /><CANopenSubObject subIndex=\"02\" dataType=\"07\" accessType=\"ro\" defaultValue=\"$NODEID+0x580\" /></CANopenObject>" +
			"<CANopenObject index=\"1800\" name=\"TPDO1\"><CANopenSubObject subIndex=\"01\" dataType=\"07\" accessType=\"rw\" defaultValue=\"$NODEID+0x180\" /><CANopenSubObject subIndex=\"02\" dataType=\"05\" accessType=\"rw\" defaultValue=\"254\" /></CANopenObject>" +
			"<CANopenObject index=\"1801\" name=\"TPDO2\"><CANopenSubObject subIndex=\"01\" dataType=\"07\" accessType=\"rw\" defaultValue=\"$NODEID+0x280\" /></CANopenObject>" +
			"<CANopenObject index=\"1A00\" name=\"TPDO1 mapping\" accessType=\"rw\"><CANopenSubObject subIndex=\"00\" dataType=\"05\" accessType=\"rw\" defaultValue=\"1\" /><CANopenSubObject subIndex=\"01\" name=\"Speed\" dataType=\"07\" accessType=\"rw\" defaultValue=\"0x20000210\" /></CANopenObject>" +
			"<CANopenObject index=\"2000\" name=\"Speed\" dataType=\"06\" accessType=\"rw\" defaultValue=\"0x1234\" />" +
			"<CANopenObject index=\"2001\" name=\"Serial\" dataType=\"07\" accessType=\"ro\" defaultValue=\"7\" />";

		/// <summary>
		/// Every element of the output lies in this namespace, so each lookup must combine it with
		/// the local name.
		/// </summary>
		private static readonly XNamespace Cop = "x-schema:#FDTCANopenParameterSchema";

		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets a fresh folder and tests
		/// cannot see each other's files.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

		public DdxmlTransformerTests()
		{
			Directory.CreateDirectory(this.folder);
		}

		public void Dispose()
		{
			// The delete is recursive because the folder still holds the written files.
			Directory.Delete(this.folder, true);
		}

		/// <summary>
		/// Wraps the given objects in one communication entity that shares the same Features.
		/// </summary>
		private static string Entity(string objects)
		{
			return "<communicationEntity><CANopen>" + Features + "<CANopenObjectList>" + objects + "</CANopenObjectList></CANopen></communicationEntity>";
		}

		/// <summary>
		/// Returns the full path so that it can be passed straight to LoadDdxmlFromFile.
		/// </summary>
		private string Write(string name, string profileContent)
		{
			string path = Path.Combine(this.folder, name);
			File.WriteAllText(path, "<ISO15745Profile>" + profileContent + "</ISO15745Profile>");
			return path;
		}

		private string WriteDevice(string name, string entities)
		{
			return this.Write(name, "<ProfileBody><DeviceManager>" + entities + "</DeviceManager></ProfileBody>");
		}

		/// <summary>
		/// Loading must succeed (a null result), then the bus element is requested; the returned
		/// error string is null on success.
		/// </summary>
		private static string BusInformation(string path, byte nodeId, bool generateComments, out string xml)
		{
			DdxmlTransformer transformer = new DdxmlTransformer();
			Assert.Null(((IDdxml)transformer).LoadDdxmlFromFile(path));
			return ((IDdxmlDtmParameter)transformer).GetBusInformationElement(out xml, nodeId, generateComments);
		}

		/// <summary>
		/// Single throws when no element or several match, which also checks that the index is
		/// unique. Indexes appear in decimal, for example hex 1200 as "4608".
		/// </summary>
		private static XElement Element(XDocument document, string name, string index)
		{
			return document.Descendants(Cop + name).Single(e => (string)e.Attribute("index") == index);
		}

		[Fact]
		public void LoadDdxmlFromFileGivesNullForAnExistingFileAndAnErrorForAMissingOne()
		{
			IDdxml ddxml = new DdxmlTransformer();
			string missing = Path.Combine(this.folder, "missing.ddxml");
			Assert.Null(ddxml.LoadDdxmlFromFile(this.WriteDevice("device.ddxml", Entity(Objects))));
			// The missing file gives code 0xFFFFD8F2, which is -9998 as a 32-bit two's complement
			// value, followed by the path.
			Assert.Equal("ffffd8f2 FdtParameterHelperErrorCode " + missing, ddxml.LoadDdxmlFromFile(missing));
		}

		[Fact]
		public void GetBusInformationElementGivesTheBusInformationOfTheCanopenEntity()
		{
			string xml;
			Assert.Null(BusInformation(this.WriteDevice("device.ddxml", Entity(Objects)), 5, false, out xml));
			XDocument document = XDocument.Parse(xml);
			XElement networkManagement = document.Descendants(Cop + "NetworkManagement").Single();
			Assert.Equal("5", (string)networkManagement.Attribute("canNodeID"));
			Assert.Equal("3", (string)networkManagement.Attribute("dynamicChannels"));
			Assert.Equal("1", (string)networkManagement.Attribute("lssSupported"));
			Assert.Equal("0", (string)networkManagement.Attribute("groupMessaging"));
			Assert.Equal(new[] { "125Kbps", "autobaudRate" }, document.Descendants(Cop + "BaudRate").Select(e => (string)e.Attribute("baudRateValue")));
			XElement emcy = document.Descendants(Cop + "CobIdEMCY").Single().Element(Cop + "COBId");
			Assert.Equal("1", (string)emcy.Attribute("dependsOnNodeId"));
			// "0x80+$NODEID" with node 5 gives 128 + 5 = 133.
			Assert.Equal("133", (string)emcy.Element(Cop + "DataObject").Attribute("value"));
			XElement sdo = Element(document, "SDOParameter", "4608");
			// "$NODEID+0x600" gives 5 + 1536 = 1541, and the next line gives 5 + 0x580 = 1413.
			Assert.Equal("1541", (string)sdo.Element(Cop + "COBIdRx").Descendants(Cop + "DataObject").Single().Attribute("value"));
			Assert.Equal("1413", (string)sdo.Element(Cop + "COBIdTx").Descendants(Cop + "DataObject").Single().Attribute("value"));
			XElement pdo = Element(document, "PDOParameter", "6144");
			// 0x180 + 5 = 389; transmission type 254 is plain decimal and is kept as it is.
			Assert.Equal("389", (string)pdo.Element(Cop + "COBId").Element(Cop + "DataObject").Attribute("value"));
			Assert.Equal("254", (string)pdo.Element(Cop + "TransmissionType").Element(Cop + "DataObject").Attribute("value"));
			XElement mapping = Element(document, "PDOMapping", "6656");
			Assert.Equal("1", (string)mapping.Attribute("pdoMappingValueSubIndex0"));
			// 0x20000210 is 536870912 + 528 = 536871440.
			Assert.Equal("536871440", (string)mapping.Element(Cop + "MappingEntry").Attribute("applicationObject"));
			// Hex 2000 is index 8192, and its value appears as the digits of 0x1234 without the
			// prefix, not as decimal 4660.
			Assert.Equal("1234", (string)Element(document, "DeviceParam", "8192").Attribute("deviceParamValue"));
		}

		[Fact]
		public void GetBusInformationElementLeavesOutAPdoWithoutMappingAndAReadOnlyDeviceParameter()
		{
			string xml;
			Assert.Null(BusInformation(this.WriteDevice("device.ddxml", Entity(Objects)), 5, false, out xml));
			XDocument document = XDocument.Parse(xml);
			// 1801 is dropped because no mapping object 1A01 exists, and 2001 is dropped because
			// it is read-only.
			Assert.Equal(new[] { "6144" }, document.Descendants(Cop + "PDOParameter").Select(e => (string)e.Attribute("index")));
			Assert.Equal(new[] { "8192" }, document.Descendants(Cop + "DeviceParam").Select(e => (string)e.Attribute("index")));
		}

		[Fact]
		public void GetBusInformationElementTakesAMissingDefaultValueAsZeroAndEscapesNames()
		{
			// 1017 has no defaultValue, the 1800 name holds escaped XML characters, and 1A00 has
			// no name while its sub-object has a quoted one.
			string objects =
				"<CANopenObject index=\"1017\" name=\"Producer heartbeat time\" dataType=\"06\" accessType=\"rw\" />" +
				"<CANopenObject index=\"1800\" name=\"TPDO1 &amp; &lt;fast&gt;\"><CANopenSubObject subIndex=\"01\" dataType=\"07\" accessType=\"rw\" /></CANopenObject>" +
				"<CANopenObject index=\"1A00\" accessType=\"rw\"><CANopenSubObject subIndex=\"01\" name=\"&quot;Speed&quot;\" dataType=\"07\" accessType=\"rw\" defaultValue=\"0x20000210\" /></CANopenObject>";
			string xml;
			Assert.Null(BusInformation(this.WriteDevice("device.ddxml", Entity(objects)), 5, false, out xml));
			XDocument document = XDocument.Parse(xml);
			Assert.Equal("0", (string)document.Descendants(Cop + "ProducerHeartbeatTime").Single().Attribute("producerHeartbeatTime"));
			XElement pdo = Element(document, "PDOParameter", "6144");
			// Entities are decoded when the file is read and escaped again when the output is
			// written, so the parsed attribute has the plain text.
			Assert.Equal("TPDO1 & <fast>", (string)pdo.Attribute("name"));
			Assert.Equal("0", (string)pdo.Element(Cop + "COBId").Element(Cop + "DataObject").Attribute("value"));
			Assert.Equal("\"Speed\"", (string)Element(document, "PDOMapping", "6656").Element(Cop + "MappingEntry").Attribute("name"));
		}

		[Fact]
		public void GetBusInformationElementWritesCommentsOnlyWhenAsked()
		{
			string path = this.WriteDevice("device.ddxml", Entity(Objects));
			string withComments;
			string withoutComments;
			Assert.Null(BusInformation(path, 5, true, out withComments));
			Assert.Null(BusInformation(path, 5, false, out withoutComments));
			// Parsing proves that the added comments still leave well-formed XML.
			XDocument.Parse(withComments);
			// The comment pairs the decimal value with its eight-digit hex form, 1541 = 0x605.
			Assert.Contains("<!-- 1541 = 0x00000605 -->", withComments);
			// Object 1000 is not turned into an element, so it shows up only as a comment giving
			// its index in decimal and hex.
			Assert.Contains("<!-- Unprocessed CANopen object! Index= \"4096\" hex(\"1000\") -->", withComments);
			Assert.DoesNotContain("<!--", withoutComments);
		}

		[Fact]
		public void GetBusInformationElementFindsAnEntityInAnAssemblyFile()
		{
			this.WriteDevice("part.ddxml", Entity(Objects));
			// The root file has an empty ProfileBody, so the only CANopen entity comes from the
			// child file it names.
			string path = this.Write("device.ddxml", "<ProfileBody /><Assembly>part.ddxml</Assembly>");
			string xml;
			Assert.Null(BusInformation(path, 9, false, out xml));
			Assert.Equal("9", (string)XDocument.Parse(xml).Descendants(Cop + "NetworkManagement").Single().Attribute("canNodeID"));
		}

		/// <summary>
		/// The three cases are an entity without CANopen, two profile bodies that each hold an
		/// entity, and an assembly file that does not exist. In the last case loading still reports
		/// success (BusInformation asserts null), and the failure only appears when the element is
		/// built.
		/// </summary>
		[Theory]
		[InlineData("<ProfileBody><DeviceManager><communicationEntity /></DeviceManager></ProfileBody>", "ffffd8f3 FdtParameterHelperErrorCode NoCanopenCommunicationEntityFound")]
		[InlineData("<ProfilesBody><ProfileBody><DeviceManager>ENTITY</DeviceManager></ProfileBody><ProfileBody><DeviceManager>ENTITY</DeviceManager></ProfileBody></ProfilesBody>", "ffffd8f4 FdtParameterHelperErrorCode MoreThanOneCanopenCommunicationEntityFound")]
		[InlineData("<ProfileBody /><Assembly>missing.ddxml</Assembly>", "ffffd8f1 FdtParameterHelperErrorCode System.NullReferenceException")]
		public void GetBusInformationElementGivesAnErrorForAFileWithoutExactlyOneReadableEntity(string profileContent, string expectedError)
		{
			string xml;
			// ENTITY is replaced by a full CANopen entity, so the two-body case really holds two
			// of them.
			string error = BusInformation(this.Write("device.ddxml", profileContent.Replace("ENTITY", Entity(Objects))), 5, false, out xml);
			Assert.StartsWith(expectedError, error);
			// On error the out parameter is null.
			Assert.Null(xml);
		}

		[Fact]
		public void GetBusInformationElementGivesAnErrorForAFileThatIsNoDdxml()
		{
			string path = Path.Combine(this.folder, "device.ddxml");
			File.WriteAllText(path, "no xml");
			string xml;
			// Only the code and namespace prefix are checked, because the text depends on the
			// parser's message.
			Assert.StartsWith("ffffd8f1 FdtParameterHelperErrorCode ", BusInformation(path, 5, false, out xml));
		}

		[Fact]
		public void GetBusInformationElementAnswersForTheFileLoadedLast()
		{
			// The class methods are called directly here; the same instance is loaded twice.
			DdxmlTransformer transformer = new DdxmlTransformer();
			string xml;
			Assert.Null(transformer.LoadDdxmlFromFile(this.WriteDevice("first.ddxml", Entity(Objects))));
			Assert.Null(transformer.GetBusInformationElement(out xml, 5, false));
			// The second file holds only 1017, so the missing SDOParameter shows that the data of
			// the first file has been replaced, not merged.
			Assert.Null(transformer.LoadDdxmlFromFile(this.WriteDevice("second.ddxml", Entity("<CANopenObject index=\"1017\" accessType=\"rw\" defaultValue=\"100\" />"))));
			Assert.Null(transformer.GetBusInformationElement(out xml, 5, false));
			Assert.Empty(XDocument.Parse(xml).Descendants(Cop + "SDOParameter"));
		}

		[Fact]
		public void GetDefaultBusInformationElementGivesTheDefaultElementForTheNodeId()
		{
			string xml;
			// No file is loaded; the default element depends only on the node id.
			Assert.Null(((IDdxmlDtmParameter)new DdxmlTransformer()).GetDefaultBusInformationElement(out xml, 7));
			XDocument document = XDocument.Parse(xml);
			Assert.Equal("7", (string)document.Descendants(Cop + "NetworkManagement").Single().Attribute("canNodeID"));
			Assert.Equal("autobaudRate", (string)document.Descendants(Cop + "BaudRate").Single().Attribute("baudRateValue"));
		}

		[Fact]
		public void ErrorValueDecodesAReturnedErrorStringAndMarksABadlyFormedOne()
		{
			// ErrorValue splits a returned error string back into its code, namespace and text.
			ErrorValue errorValue = new ErrorValue(new DdxmlTransformer().LoadDdxmlFromFile(Path.Combine(this.folder, "missing.ddxml")));
			Assert.Equal(-9998, errorValue.ErrorCode);
			Assert.Equal("FdtParameterHelperErrorCode", errorValue.ErrorNamespace);
			Assert.EndsWith("missing.ddxml", errorValue.ErrorText);
			// A string without the expected form is marked with code -1 and its own namespace, not
			// with an exception.
			ErrorValue badlyFormed = new ErrorValue("not an error string");
			Assert.Equal(-1, badlyFormed.ErrorCode);
			Assert.Equal("InternalErrorStringCode", badlyFormed.ErrorNamespace);
		}
	}
}
