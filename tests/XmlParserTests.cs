/*
 * Checks that XmlParser turns a layout into record rules, revisions, field rules, value
 * descriptions and index maps, first for the shipped Inf.xml and then for small layouts that Parse
 * writes.
 */
using System.IO;
using File = System.IO.File;
using MeldeNex.InfFiles.XmlParsing;
using Xunit;
using static MeldeNex.InfWorkshop.Tests.SampleFiles;

namespace MeldeNex.InfWorkshop.Tests
{
	public class XmlParserTests
	{
		[Fact]
		public void ReadsTheShippedLayout()
		{
			XmlParser aParser = Parser();
			ParseRecordRules aRules = aParser.ParseRecordRules;

			Assert.Equal(4, aRules.Count);
			// Rules can be reached by position or by their Id string; an Id that is not in the
			// layout gives null.
			Assert.Same(aRules[3], aRules["14"]);
			Assert.Null(aRules["99"]);
			Assert.Same(aRules["14"], aParser.HdrParseRule);
			Assert.True(aRules["10"].HasRecordDefinedFields());
			Assert.False(aRules["1"].HasRecordDefinedFields());

			RecordRevision aFirst = (RecordRevision)aRules["1"].Revisions[0];
			RecordRevision aSecond = (RecordRevision)aRules["1"].Revisions[1];
			// Record 1 has two revisions: 33 bytes over 5 fields, and 36 bytes over 2 fields with
			// Offset first.
			Assert.Equal(new[] { 33, 5, 36, 2 }, new[] { aFirst.Length, aFirst.Count, aSecond.Length, aSecond.Count });
			Assert.Equal("Offset", aSecond[0].Name);
			Assert.Equal("Signed baseline offset", aParser.GetParseDescription("1", 5));
			Assert.Equal("Sample information", aParser.GetParseDescription("1", -1));
			// Index -1 gives the record's own description, and an index past the last field gives
			// an empty string.
			Assert.Equal("", aParser.GetParseDescription("1", 7));

			// Each field keeps its own values and dimensions after the parser's clears.
			Assert.Equal("Calibration", ((PossibleValue)aFirst[2].ValueDescriptions["1"]).Description);
			// The first revision's descriptions are looked up by the key "1", the second's by
			// position 2.
			Assert.Equal("Bubble", ((PossibleValue)aSecond[1].ValueDescriptions[2]).Description);
			RecordRevision aHistogram = (RecordRevision)aRules["2"].Revisions[0];
			// Capacities 8, 4 and 2 match the 8 shorts, 4 labels and 2 floats that
			// SampleFiles.Histogram writes.
			Assert.Equal(new[] { 8, 4, 2 }, new[] { aHistogram[0].GetDimensionCapacity(0), aHistogram[1].GetDimensionCapacity(0), aHistogram[2].GetDimensionCapacity(0) });

			HashMap aMap = ((RecordRevision)aRules["14"].Revisions[0])[5].HashMap;
			Assert.Equal("WBC", aMap.GetDescriptionFromKey("DATA_TYPE#", "1"));
			Assert.Equal("Hematology", aMap.GetDescriptionFromKey("UNIT_TYPE#", "1"));
			Assert.Equal("", aMap.GetDescriptionFromKey("UNIT_TYPE#", "2"));
			Assert.Equal("", aMap.GetDescriptionFromKey("SPARE#", "1"));
		}

		[Fact]
		public void ReadsRecordAttributesAndDimensionsOfAWrittenLayout()
		{
			// Record 5 mixes a two-dimensional field, a field with a FieldIndex and a field with a
			// typed Value; records 6 and 7 both set HdrInfo.
			XmlParser aParser = Parse(
				"<Record Id='5' CrcCheck='false'><Revision Version='1' MaximumLength='18'>" +
				"<Field Name='Grid' Format='short' Size='12'><Dimension Number='1' Capacity='3'/><Dimension Number='2' Capacity='2'/></Field>" +
				"<Field Name='Pairs' Format='short' Size='2'><FieldIndex FieldIndexType='DATA_TYPE#'><Value Value='1' Description='WBC'/></FieldIndex></Field>" +
				"<Field Name='Kind' Format='byte' Size='1'><Value Value='0' Description='Short values' Type='short'/></Field>" +
				"</Revision></Record>" +
				"<Record Id='6' HdrInfo='true'></Record><Record Id='7' HdrInfo='true'></Record>");

			ParseFieldRule aGrid = ((RecordRevision)aParser.ParseRecordRules["5"].Revisions[0])[0];
			// Grid has 2 dimensions of 3 and 2, and 3 * 2 shorts of 2 bytes each make its Size of
			// 12.
			Assert.Equal(new[] { 2, 3, 2 }, new[] { aGrid.Dimensions, aGrid.GetDimensionCapacity(0), aGrid.GetDimensionCapacity(1) });
			// A Value after a field with a FieldIndex keeps its own Type.
			Assert.Equal("short", ((PossibleValue)((RecordRevision)aParser.ParseRecordRules["5"].Revisions[0])[2].ValueDescriptions["0"]).Type);
			Assert.False(aParser.ParseRecordRules["5"].CRCCheck);
			// Record 6 has no CrcCheck attribute, so the check is on by default.
			Assert.True(aParser.ParseRecordRules["6"].CRCCheck);
			Assert.Empty(aParser.ParseRecordRules["6"].Revisions);
			// With two HdrInfo records, the first one, 6, becomes the HDR rule; a layout without
			// any gives null.
			Assert.Equal("6", aParser.HdrParseRule.Id);
			Assert.Null(Parse("<Record Id='5'></Record>").HdrParseRule);
		}

		private static XmlParser Parse(string theRecords)
		{
			string aPath = Path.Combine(NewFolder(), "Layout.xml");
			File.WriteAllText(aPath, "<InfLayout>" + theRecords + "</InfLayout>");
			return new XmlParser(aPath);
		}
	}
}
